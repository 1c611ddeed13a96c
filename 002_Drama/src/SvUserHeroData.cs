/// <summary>
/// One hero the player owns: ids, ships it is placed on, rarity, level, stats, awakening and flags.
/// </summary>
public class SvUserHeroData
{
	public long user_hero_id;
	public long user_ship_id;
	public long defense_user_ship_id;
	public int rarity;
	public int evolve_count;
	public int level;
	public int exp;
	public int slot_num;
	public int hero_id;
	public int personal_id;
	public int hp;
	public int atk;
	public int cannon_skill;
	public int cannon_interval;
	public int is_drop;
	public int ai_type;
	public int crew_level_achieve;
	public int hero_level_achieve;
	public int hero_hp_achieve;
	public int hero_atk_achieve;
	public int is_locked;
	public int is_leader;
	public int awakening_type;
}
