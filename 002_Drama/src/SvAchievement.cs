/// <summary>
/// Achievement progress; next_val -1 means this is the last tier, and is_receivable 1 means the
/// reward can be claimed.
/// </summary>
public class SvAchievement
{
	public int 			achievement_id;	// 実績ID
	public long			val;			// 実績達成条件値		
	public long			next_val;		// 次の達成条件値		-1:次の条件が存在しない
	public int 			progress;		// 進捗値
	public int			progress_max;	// 進捗値の最大
	public int 			is_receivable;	// 報酬受け取り可能		0:未達成/受け取り済み 1:受け取り可能
	public SvItemData[]	reward_list;	// 報酬アイテムリスト
	public string		title_text;		// 実績タイトル
	public string		explain_text;	// 実績説明テキスト
	public string		gpgsid;
};
