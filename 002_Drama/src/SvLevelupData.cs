/// <summary>
/// Player level-up details from a battle: the new level, and friend and stamina caps before and
/// after.
/// </summary>
public class SvLevelupData
{
	public int level;
	public int friend_max;
	public int stamina_max;
	public int friend_max_before;
	public int stamina_max_before;
}
