/// <summary>
/// The player's parameters: name, level, resources and their caps, stamina and PvP cost with their
/// recovery timing.
/// </summary>
public class SvUserParam
{
	public string name;
	public int gold;
	public int level;
	public int exp;
	public int food;
	public int deco_point;
	public int free_gacha_point;
	public int stamina;
	public int stamina_max;
	public long stamina_max_time;
	public int stamina_recovery_sec;
	public int pvp_cost;
	public int pvp_cost_max;
	public long pvp_cost_max_time;
	public int pvp_cost_recovery_sec;
	public int food_max;
	public int gold_max;
	public int hero_max;
	public int crew_max;
}
