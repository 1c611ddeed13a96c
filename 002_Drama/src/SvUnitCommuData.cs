/// <summary>
/// Hero dialogue entry; progress and threshold decide when it fires.
/// </summary>
public class SvUnitCommuData
{
	public int id;							//貨物船IDと貨物船ID何回目ものが入っている
	public int serif_set_id;				//セリフセットID
	public int commu_type;					//会話の種類
	public int progress;					//進捗を計る時に使う
	public int threshold;					//会話発生条件
	public int text_id;						//貨物船セリフ
	public int item_category;				//報酬アイテムテーブル区分
	public int item_id;						//報酬アイテムID
	public int item_num;					//報酬アイテム数
}
