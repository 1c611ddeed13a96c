/// <summary>
/// One battle unit of a team: its id (the hero id) and its values.
/// </summary>
[System.Serializable]
public class BtlUnitOneData
{
	public int id;	// hero id
	public long user_hero_id;
	public int lv;
	public int hp;
	public int atk;
	public int cannon_skill;
	public int cannon_interval;
	public int rarity;
	public int ai_type;
	public bool is_hero;
}
