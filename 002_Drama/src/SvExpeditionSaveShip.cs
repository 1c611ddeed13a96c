//遠征警報クエストセーブ船情報
public class SvExpeditionSaveShip
{
	/// <summary>
	/// Remaining facility HP per ship, basic and added options.
	/// </summary>
	public long	user_ship_id;				//貨物船ID
	public int[] basic_facility_hp;			//基礎施設の残りHP
	public int[] add_facility_hp;			//出撃オプションの残りHP
}
