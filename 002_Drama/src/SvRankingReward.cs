/// <summary>
/// Rewards for the ranks from start_rank to end_rank.
/// </summary>
public class SvRankingReward
{
	public int start_rank;
	public int end_rank;
	public SvItemData[] items;
}
