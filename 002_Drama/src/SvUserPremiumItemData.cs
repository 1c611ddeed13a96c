/// <summary>
/// One item of the premium shop line-up: what it is, its price and currency, and when it restocks.
/// </summary>
public class SvUserPremiumItemData
{
	public int lineup_id;
	public int item_type;
	public int item_id;
	public int item_num;
	public int point_type;
	public int price;
	public int shop_type;
	public long tm_restock;
}
