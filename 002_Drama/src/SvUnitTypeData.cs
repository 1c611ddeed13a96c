//部隊タイプデータ
public class SvUnitTypeData
{
	/// <summary>
	/// Movement, search and attack ranges for one unit type.
	/// </summary>
	public int			id;				//部隊ID
	public string		name;			//部隊名
	public int			speed;			//移動速度
	public float		mast_speed;		//衝突帆船の移動速度Ｘ
	public float		search_range;	//索敵範囲
	/// <summary>
	/// Search and attack ranges each come as a radius plus a low bound and a height.
	/// </summary>
	public float		search_low;		//索敵範囲(下)
	public float		search_height;	//索敵範囲(上)
	public float		attack_range;	//射程範囲
	public float		attack_low;		//射程範囲(下)
	public float		attack_height;	//射程範囲(上)
	public float		attack_time;	//待機時間
	public float		def_range;		//待機移動可能距離
	public float		rand_tgt_range;	//ターゲット設定をランダムにする際の目標決定範囲
};
