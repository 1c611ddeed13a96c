//貨物船データ
public class SvShipData
{
	/// <summary>
	/// Ship master with per level costs and resource caps.
	/// </summary>
	public int		id;					//貨物船ID
	public int		mass;				//貨物船重量　大きいほど重くて大きい（衝突時にほかの貨物船を吹き飛ばせる）
	public int		speed;				//貨物船移動速度
	public float	bounciness;			//跳ね返り度
	public string	ship_name;			//貨物船名称
	/// <summary>
	/// Default caps per ship; these are arrays of values.
	/// </summary>
	public int[]	level_max;			//デフォルトの最大ボーナス数
	public int[]	num_max;			//デフォルトの最大貨物船数
	public SvShipLevelData[]	level;	//貨物船レベル
	public int		color;				//貨物船陣営の色
};
public class SvShipLevelData
{
	public int		level_id;			//貨物船レベルのID
	public int		gold;				//レベルアップ費用
	public int		req_drawings;		//レベルアップに必要な設計書枚数
	public int		time;				//レベルアップ時間
	/// <summary>
	/// Each entry caps the size of the matching object list.
	/// </summary>
	public int[]	obj_list;			//オブジェクトリストの各配列の最大数
	public int		gold_max;			//獲得できるゴールド量の最大値
	public int		food_max;			//獲得できる食料量の最大値
	public int		plunder_gold_max;	//獲得できる略奪したゴールド量の最大値
	public int		plunder_food_max;	//獲得できる略奪した食料量の最大値
};
