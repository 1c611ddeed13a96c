/// <summary>
/// One team of a ship: its hero and, when crew count as units (BtlDef.TEST_CREW_ON), its crew.
/// Barrack spawns the members one by one with NextSoldier until IsSpawnEnd.
/// </summary>
public class Team
{
	private int m_index;			// team index on the ship (= barrack index)
	private int m_ship_index;
	private BtlUnitOneData m_hero;
	private BtlUnitOneData[] m_member;	// the hero first
	private int m_spawn_count;
	private bool m_is_item_drop;

	public BtlUnitOneData Hero { get { return m_hero; } }
	public BtlUnitOneData[] Member { get { return m_member; } }
	public bool IsSpawnEnd { get { return m_member == null || m_spawn_count >= m_member.Length; } }
	public bool IsItemDrop { get { return m_is_item_drop; } }
	public int Index { get { return m_index; } }
	public int ShipIndex { get { return m_ship_index; } }
	public SvSoldierTeamObj TeamObj { get; private set; }

	public void Setup(int idx, int ship_idx, SvSoldierTeamObj team_obj)
	{
		m_index = idx;
		m_ship_index = ship_idx;
		TeamObj = team_obj;
		m_spawn_count = 0;

		SvUserHeroData hero = (team_obj != null) ? team_obj.hero : null;
		m_hero = CreateUnit(hero);
		m_is_item_drop = hero != null && hero.is_drop == 1;

		int crew_count = 0;
		if (BtlDef.TEST_CREW_ON && team_obj != null && team_obj.crew_list != null)
		{
			foreach (SvUserCrewData crew in team_obj.crew_list)
			{
				if (crew != null) { ++crew_count; }
			}
		}
		m_member = new BtlUnitOneData[1 + crew_count];
		m_member[0] = m_hero;
		int n = 1;
		if (crew_count > 0)
		{
			foreach (SvUserCrewData crew in team_obj.crew_list)
			{
				if (crew == null) { continue; }
				BtlUnitOneData unit = new BtlUnitOneData();
				unit.id = crew.crew_id;
				unit.user_hero_id = crew.user_hero_id;
				unit.lv = crew.level;
				unit.hp = crew.hp;
				unit.atk = crew.atk;
				unit.cannon_skill = crew.cannon_skill;
				unit.cannon_interval = crew.cannon_interval;
				unit.rarity = crew.rarity;
				unit.is_hero = false;
				m_member[n++] = unit;
			}
		}
	}

	/// <summary>
	/// The next member to spawn, or null once every member is out.
	/// </summary>
	public BtlUnitOneData NextSoldier()
	{
		if (IsSpawnEnd)
		{
			return null;
		}
		return m_member[m_spawn_count++];
	}

	private static BtlUnitOneData CreateUnit(SvUserHeroData hero)
	{
		BtlUnitOneData unit = new BtlUnitOneData();
		unit.is_hero = true;
		if (hero == null)
		{
			return unit;
		}
		unit.id = hero.hero_id;
		unit.user_hero_id = hero.user_hero_id;
		unit.lv = hero.level;
		unit.hp = hero.hp;
		unit.atk = hero.atk;
		unit.cannon_skill = hero.cannon_skill;
		unit.cannon_interval = hero.cannon_interval;
		unit.rarity = hero.rarity;
		unit.ai_type = hero.ai_type;
		return unit;
	}
}
