//ショップ商品データ
public class SvShopProduct
{
	/// <summary>
	/// Shop item priced in gems.
	/// </summary>
	public int product_id;							//商品ID
	public SvItemData item;							//商品アイテム
	public int req_gem;								//商品価格
}
