/// <summary>
/// One slot of the decoration point shop line-up: item, amount and price.
/// </summary>
public class SvUserDecoPointShopItem
{
	public int index;
	public int lineup_id;
	public int item_type;
	public int item_id;
	public int item_num;
	public int price;
}
