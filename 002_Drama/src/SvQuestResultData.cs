//クエスト結果情報
public class SvQuestResultData
{
	//共通情報
	public int win_gold;							//GOLD増加量
	/// <summary>
	/// Rewards and losses from a quest result.
	/// </summary>
	public int win_food;							//食料増加量
	public int win_cp;								//CP増加量
	public int[] win_ship_list;						//獲得貨物船ID リスト
	public int win_landmark;						//獲得ランドマークID		ランドマーク出現条件用
	public int take_gold;							//奪われたGOLD
	public int take_food;							//奪われた食料
	public int awakening_personal_id;				//SP貨物船未エボルブ解放クエストの場合にもらえる変身後個人ID
	public SvItemData[] reward_list;				//初回報酬でもらえるアイテム
	public long[] crew_list;						//船員が新しく獲得した艦員のリスト
	/// <summary>
	/// Hard mode achievement result.
	/// </summary>
	public SvAchievement hardModeAchv;				//ハードモード結果情報
}
