//資源チケットマスター
public class SvItemResourceTicketData
{
	/// <summary>
	/// Ticket that grants resource_val resources.
	/// </summary>
	public int item_category;				//アイテムカテゴリ
	public int item_id;						//アイテムID
	public string name;						//アイテム名
	public string explanation;				//アイテム説明
	public int resource_val;				//振り分け資源値
}
