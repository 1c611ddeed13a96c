/// <summary>
/// What a ranking counts (SvRankingData.ct_type, cast from the server's number). Values are given
/// explicitly because they come from server data; the order is the one RankingCell and RankingWindow
/// list them in.
/// </summary>
public enum RankingCountTypeDef
{
	PVP_POINT = 1,
	GOLD = 2,
	FOOD = 3,
	EXP = 4,
	WANTED_POSTER = 5,
}
