/// <summary>
/// One player row of a ranking: rank, points, times, and the leader hero shown beside the name.
/// </summary>
public class SvRankingPlayer
{
	public int user_id;
	public string name;
	public int level;
	public int point;
	public long last_attack_time;
	public long time;
	public int rank;
	public int hero_id;
	public int hero_rarity;
	public int hero_level;
	public int hero_awakening;
}
