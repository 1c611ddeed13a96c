//特別クエストマスター管理クラス
public class SvQuestSpecial
{
	/// <summary>
	/// Special quest set started once the trigger quest is met.
	/// </summary>
	public int id;						//クエストリストID
	public string drama_name;			//特別クエスト開始時ドラマファイル名
	public int trigger_quest_id;		//条件となるクエストID
	public int[] quest_ids;				//特別クエストに含まれるクエストIDのリスト
}
