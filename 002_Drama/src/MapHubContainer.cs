using System;
using UnityEngine;

/// <summary>
/// A hub's icon on the quest map (map_symbol_icon_2d): the button that opens the hub's quest
/// window, its name, and the marks for a new quest there and for all of them cleared.
/// </summary>
public class MapHubContainer : MonoBehaviour
{
	public GameObject	m_icon_button_object;	// UISprite with a BoxCollider
	public UILabel		m_title;
	public GameObject	m_new_mark;
	public GameObject	m_clear_mark;

	public Action<MapHubContainer> eventClicked;

	private int m_area_id;
	private int m_hub_id;

	public int AreaId { get { return m_area_id; } }
	public int HubId { get { return m_hub_id; } }

	void Awake()
	{
		UIEventListener.Get(m_icon_button_object).onClick = OnClick;
	}

	public void Setup(int area_id, int hub_id, string title)
	{
		m_area_id = area_id;
		m_hub_id = hub_id;
		m_title.text = title;
		Refresh();
	}

	/// <summary>
	/// Marks from the player's quests at the hub as they stand now.
	/// </summary>
	public void Refresh()
	{
		SvQuestAllData[] quests = MapQuestList.GetHubQuests(m_area_id, m_hub_id);
		bool is_new = false;
		bool all_cleared = quests.Length > 0;
		foreach (SvQuestAllData quest in quests)
		{
			is_new |= quest.is_new != 0;
			all_cleared &= quest.is_cleared != 0;
		}
		m_new_mark.SetActive(is_new);
		m_clear_mark.SetActive(all_cleared);
	}

	private void OnClick(GameObject go)
	{
		SeManager.PlaySelect();
		if (eventClicked != null)
		{
			eventClicked(this);
		}
	}
}
