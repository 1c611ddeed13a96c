using System;
using System.Collections.Generic;

/// <summary>
/// The quests of the hub the map has open: which of the player's quests lie at that hub (area and
/// position), and the quest window listing them.
/// </summary>
public class MapQuestList
{
	public MapQuestWindow m_window;

	// The hub's quests in the window's order (by quest id).
	private SvQuestAllData[] m_quest_list = new SvQuestAllData[0];

	private int m_area_id;
	private int m_hub_id;

	public int AreaId { get { return m_area_id; } }
	public int HubId { get { return m_hub_id; } }

	/// <summary>
	/// The player's quests placed at the hub, by quest id.
	/// </summary>
	public static SvQuestAllData[] GetHubQuests(int area_id, int hub_id)
	{
		List<SvQuestAllData> list = new List<SvQuestAllData>();
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData quest = QuestUtil.GetBaseQuestByID(user_quest.quest_id);
			if (quest != null && quest.area_id == area_id && quest.position_id == hub_id)
			{
				list.Add(user_quest);
			}
		}
		list.Sort((a, b) => a.quest_id.CompareTo(b.quest_id));
		return list.ToArray();
	}

	/// <summary>
	/// Opens the hub's quest window (a window already open is closed first), with the cell of
	/// select_quest_id open when it is there (0: none).
	/// </summary>
	public void Open(int area_id, int hub_id, string title, int select_quest_id, Action<SvQuestAllData> start)
	{
		Close();
		m_area_id = area_id;
		m_hub_id = hub_id;
		m_quest_list = GetHubQuests(area_id, hub_id);
		m_window = MapQuestWindow.Create(title, m_quest_list, start);
		if (select_quest_id != 0)
		{
			m_window.SelectQuest(select_quest_id);
		}
	}

	public void Close()
	{
		if (m_window != null)
		{
			m_window.Close();
		}
		m_window = null;
	}

	public bool IsOpen { get { return m_window != null; } }
}
