//アイテムデータ
public class SvItemData
{
	/// <summary>
	/// Category 1 normal item, 2 hero, 3 crew; id and num are 0 when unused, and max must be at
	/// least 1.
	/// </summary>
	public int category;					//アイテムのカテゴリ　１：通常 ２：貨物船 ３：船員	
	public int id;							//アイテムのID。これはグローバルで ID選択の際はこの値。無ければ０
	public int num;							//１回で獲得できるアイテムの数 １基本 無ければ０
	public int max;							//１回で獲得できる貨物船の上限値 無ければ「１（null禁止）」
	public int total_num;					//取得出来た合計数
}
