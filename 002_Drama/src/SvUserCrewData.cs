/// <summary>
/// One crew member the player owns: ids, level, base and current stats, rarity, skills and look.
/// </summary>
public class SvUserCrewData
{
	public long user_crew_id;
	public long user_hero_id;
	public int level;
	public int crew_id;
	public int base_hp;
	public int hp;
	public int base_atk;
	public int atk;
	public int base_cannon_skill;
	public int cannon_skill;
	public int base_cannon_interval;
	public int cannon_interval;
	public string name;
	public int rarity;
	public int skill1_id;
	public int skill2_id;
	public int skill3_id;
	public int visual_id;
}
