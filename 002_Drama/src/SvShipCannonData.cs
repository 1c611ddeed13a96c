//船大砲データ管理クラス
public class SvShipCannonData
{
	/// <summary>
	/// Cannon stats per level.
	/// </summary>
	public int		id;				//船大砲のID
	public string	cannon_name;	//船大砲名称
	public SvShipCannonLevelData[]	level;	//船大砲レベルデータ
};
public class SvShipCannonLevelData
{
	public int		level_id;			//船大砲のレベルID
	public int		atk;				//船大砲の攻撃力
	public int		ammo_init;			//弾数
	public float	reload_sec;			//リロード秒数
	/// <summary>
	/// The search area is a ring between inner and outer radius, with a start height and a height.
	/// </summary>
	public float	search_range_out;	//索敵範囲(外側半径)
	public float	search_range_in;	//索敵範囲(内側半径)
	public float	search_range_height;//索敵範囲(高さ)
	public float	search_range_low;	//索敵範囲(開始位置)
	public float	random_range;		//ターゲット変更時の範囲
	public int		attack_frame;		//攻撃モーションが何秒かかるか
};
