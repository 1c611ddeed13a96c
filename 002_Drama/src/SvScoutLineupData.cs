//偵察ラインナップデータ
public class SvScoutLineupData
{
	/// <summary>
	/// Scout lineup entry, keyed by category type.
	/// </summary>
	public int id;							//ID
	public int scout_category_type;			//カテゴリータイプ
	public int resource_type;				//リソースタイプ
	public int group_id;					//グループID
	public int price;						//金額
};
