/// <summary>
/// How the quest map scene is to start (GameWork.s_map_start_data): coming back from a battle,
/// opening a given area, hub and quest, or going on to a PvP battle.
/// </summary>
public class MapStartData
{
	// Back from a battle, and whether it was won.
	public bool m_is_battle_return;
	public bool m_is_battle_cleared;

	// The map opens on this area, hub and quest (0: none of that level).
	public bool m_is_open_quest;
	public int m_open_quest_area;
	public int m_open_quest_hub;
	public int m_open_quest_id;

	// The battle is PvP against this user, and a revenge for an attack.
	public bool m_is_pvp_battle;
	public int m_is_pvp_user_id;
	public bool m_is_revenge_battle;
}
