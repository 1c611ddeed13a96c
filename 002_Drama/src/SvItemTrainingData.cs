//訓練アイテムマスター管理クラス
public class SvItemTrainingData
{
	/// <summary>
	/// Training item master with its icon names.
	/// </summary>
	public int item_category;				//アイテムカテゴリ
	public int item_id;						//アイテムID
	public string name;						//アイテム名
	public string explanation;				//アイテム説明
	public string flavor;					//アイテム風味（入手方法とかまとめで使う）
	public int rarity;						//アイテムレアリティ
	public int effect_val;					//効果値

	public string icon_s_name;				//Ｓアイコン画像名
	public string icon_ll_name;				//LLアイコン画像名
}
