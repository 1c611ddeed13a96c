//ショップ商品データ
public class SvInAppProductData
{
	/// <summary>
	/// In-app product; product_name may be empty.
	/// </summary>
	public string product_id;						//商品ID
	public string product_name;						//商品名称(なくてよし)
	public int cp;									//消費CP
	public int gold;								//ゴールド
	public int food;								//食料
}
