/// <summary>
/// What the last battle ended with; UIResult fills it from the end reply for the map and drama
/// scenes that follow.
/// </summary>
public class BtlResultData
{
	public bool is_win;
	public int point;					// score sent with the end request
	public SvQuestResultData result_data;	// quest and expedition rewards, null for PvP
	public SvLevelupData levelup;
	public SvPvPResultData pvp_result;	// null outside PvP
}
