//船オブジェクトデータ管理クラス
public class SvShipObjectData
{
	/// <summary>
	/// Fittings that add HP, attack and ammo per level.
	/// </summary>
	public int		id;				//船オブジェクトのID
	public string	obj_name;		//船オブジェクト名称
	/// <summary>
	/// Marks whether the object has an effect at all.
	/// </summary>
	public int		has_effect;		//効果が存在するかしないか
	public SvShipObjectLevelData[]	level;	//船オブジェクトレベルデータ
};
public class SvShipObjectLevelData
{
	public int		level_id;		//船オブジェクトのレベルID
	public int		gold;			//船オブジェクトの費用
	public int		time;			//船オブジェクトの時間
	public int		hp;				//船オブジェクトにより追加される船HP
	public int		atk;			//船オブジェクトにより追加される船攻撃力
	public int		add_ammo;		//追加弾数
	public float	pasivCoeff;		//効果比
	public float	spportCoeff;	//兵科倍率
};
