//課金商品情報
public class SvProductID
{
	/// <summary>
	/// Paid product granting paid and free CP plus item prizes.
	/// </summary>
	public string product_id;						// ProductID
	public string item_name;						// アイテム名
	public int add_cp;								// CP増加値
	public int cp_buy;								// 有償CP増加値
	public int cp_free;								// 無償CP増加値
	public string img_name;							// 画像名
	public SvCpShopItemLimited limited_item;		// 限定商品情報
	public SvCpPrizepackData[] prizes;				// アイテム報酬リスト
	public int prize_add_type;						// アイテム報酬格納場所
	/// <summary>
	/// 0 normal, 1 limited, 2 monthly Plus, 3 monthly CP; priority shows lower first.
	/// </summary>
	public int shopitem_type;						// 0:通常, 1:限定商品, 2:月額Plus, 3:月額CP
	public int priority;							// オススメ表示順（低い順に表示）
	public int group_id;							// グループID
}
public class SvCpShopItemLimited
{
	/// <summary>
	/// 1 means the product has a purchase limit.
	/// </summary>
	public int is_first_only;						// 限定判定フラグ　１の時は購入上限数があります
	public string message;							// 制限文言
}
public class SvCpPrizepackData
{
	public int prize_type;							// 報酬種別
	public int prize_id;							// アイテムID
	public int prize_num;							// アイテム数
	public string prize_name;						// アイテム名
}
