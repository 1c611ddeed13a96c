using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest map's workings over its scene (MapMain): the hub icons of the open areas on their
/// blocks, looking at an area or a hub, and the dialogs after a won quest (the ships it gave, then
/// the map goes on to what the win opened).
/// </summary>
public class MapFunc
{
	// Hubs without a place in MapArea sit in rows of five on their block.
	private const int DEFAULT_HUB_COLUMNS	= 5;
	private const float DEFAULT_HUB_X		= -480f;
	private const float DEFAULT_HUB_Y		= 120f;
	private const float DEFAULT_HUB_STEP	= 240f;

	private MapMain m_main;

	// Hub icons by area, then by hub (quest position).
	private Dictionary<int, Dictionary<int, MapHubContainer>> m_hubs = new Dictionary<int, Dictionary<int, MapHubContainer>>();

	private Action<WindowResponse.Reply>	m_item_got_closed;
	private bool							m_item_got_auto_next;

	public MapFunc(MapMain main)
	{
		m_main = main;
	}

	/// <summary>
	/// The MapSeries id of the series the map shows.
	/// </summary>
	public int GetMapSeries()
	{
		return m_main.SeriesId;
	}

	#region hubs

	/// <summary>
	/// Makes the icons of every hub of the open areas of the series again: a hub is a place where
	/// the player has a quest.
	/// </summary>
	public void BuildHubs()
	{
		foreach (Dictionary<int, MapHubContainer> area in m_hubs.Values)
		{
			foreach (MapHubContainer hub in area.Values)
			{
				if (hub != null) UnityEngine.Object.Destroy(hub.gameObject);
			}
		}
		m_hubs.Clear();

		GameObject prefab = ResourceLoader.Load(CUIPrefabName.MAP_SYMBOL_ICON_2D) as GameObject;
		int[] area_ids = m_main.AreaIds;
		for (int block = 0; block < area_ids.Length; block++)
		{
			int area_id = area_ids[block];
			if (!QuestUtil.IsAreaOpened(area_id))
			{
				continue;
			}
			Dictionary<int, MapHubContainer> hubs = new Dictionary<int, MapHubContainer>();
			m_hubs[area_id] = hubs;
			foreach (int hub_id in GetHubIds(area_id))
			{
				GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
				go.name = string.Format("hub_{0}_{1}", area_id, hub_id);
				go.transform.parent = m_main.m_map_camera.transform;
				go.transform.localPosition = GetHubPosition(block, area_id, hub_id);
				go.transform.localScale = Vector3.one;

				MapHubContainer hub = go.GetComponent<MapHubContainer>();
				hub.Setup(area_id, hub_id, GetHubTitle(area_id, hub_id));
				hub.eventClicked = OnClickHub;
				hubs[hub_id] = hub;
			}
		}
	}

	/// <summary>
	/// The marks of the hub icons after the quests changed.
	/// </summary>
	public void RefreshHubs()
	{
		foreach (Dictionary<int, MapHubContainer> area in m_hubs.Values)
		{
			foreach (MapHubContainer hub in area.Values)
			{
				if (hub != null) hub.Refresh();
			}
		}
	}

	/// <summary>
	/// The quest positions of the area where the player has quests, in order.
	/// </summary>
	public static List<int> GetHubIds(int area_id)
	{
		List<int> hub_ids = new List<int>();
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData quest = QuestUtil.GetBaseQuestByID(user_quest.quest_id);
			if (quest != null && quest.area_id == area_id && !hub_ids.Contains(quest.position_id))
			{
				hub_ids.Add(quest.position_id);
			}
		}
		hub_ids.Sort();
		return hub_ids;
	}

	/// <summary>
	/// The hub's name: its map hub data's title, else the battle area name of its first quest.
	/// </summary>
	public static string GetHubTitle(int area_id, int hub_id)
	{
		BaseData base_data = BaseDataManager.GetBaseData();
		if (base_data != null && base_data.mapHubList != null)
		{
			SvMapHubData hub = Array.Find(base_data.mapHubList, h => h != null && h.area_id == area_id && h.hub_id == hub_id);
			if (hub != null && !string.IsNullOrEmpty(hub.title_text))
			{
				return hub.title_text;
			}
		}
		SvQuestAllData[] quests = MapQuestList.GetHubQuests(area_id, hub_id);
		if (quests.Length > 0)
		{
			SvQuestData quest = QuestUtil.GetBaseQuestByID(quests[0].quest_id);
			if (quest != null)
			{
				return string.IsNullOrEmpty(quest.name_text) ? quest.title_text : quest.name_text;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Where the hub lies on the map content: its block's origin plus its place in MapArea.
	/// </summary>
	private static Vector3 GetHubPosition(int block, int area_id, int hub_id)
	{
		Vector3 pos;
		MapArea area = DataTableManager.GetData<MapArea>(area_id);
		int index = hub_id - 1;
		if (area != null && area.hub_x != null && area.hub_y != null && 0 <= index && index < area.hub_x.Length && index < area.hub_y.Length)
		{
			pos = new Vector3(area.hub_x[index], area.hub_y[index], 0f);
		}
		else
		{
			int i = Mathf.Max(index, 0);
			pos = new Vector3(DEFAULT_HUB_X + (i % DEFAULT_HUB_COLUMNS) * DEFAULT_HUB_STEP, DEFAULT_HUB_Y - (i / DEFAULT_HUB_COLUMNS) * DEFAULT_HUB_STEP, 0f);
		}
		return MapCamera.GetBlockOrigin(block) + pos;
	}

	public GameObject GetHubIconObject(int area_id, int hub_id)
	{
		MapHubContainer hub = GetHub(area_id, hub_id);
		return hub != null ? hub.gameObject : null;
	}

	private MapHubContainer GetHub(int area_id, int hub_id)
	{
		Dictionary<int, MapHubContainer> hubs;
		MapHubContainer hub;
		if (m_hubs.TryGetValue(area_id, out hubs) && hubs.TryGetValue(hub_id, out hub))
		{
			return hub;
		}
		return null;
	}

	private void OnClickHub(MapHubContainer hub)
	{
		m_main.OpenHub(hub.AreaId, hub.HubId, 0);
	}

	#endregion

	#region looking

	/// <summary>
	/// Moves the view to the hub (plus offset) at once; to its area's block when the hub has no
	/// icon.
	/// </summary>
	public void LookAtHub(int area_id, int hub_id, Vector3 offset)
	{
		int block = m_main.GetBlock(area_id);
		if (block < 0)
		{
			return;
		}
		MapHubContainer hub = GetHub(area_id, hub_id);
		Vector3 pos = hub != null ? hub.transform.localPosition : MapCamera.GetBlockOrigin(block);
		m_main.m_map_camera.LookAt(block, pos + offset, 0f);
	}

	public void LookAtArea(int area_id, float time)
	{
		int block = m_main.GetBlock(area_id);
		if (block >= 0)
		{
			m_main.m_map_camera.SetMapBlock(block, time);
		}
	}

	#endregion

	#region after a won quest

	/// <summary>
	/// Shows the ships the last quest gave (its result's win_ship_list); closed runs when the window
	/// closes, at once when there was none. With is_auto_next the map then goes on by itself
	/// (ItemGotDialogClosed); else the caller does that.
	/// </summary>
	public void ItemDetailDialog(Action<WindowResponse.Reply> closed, bool is_auto_next)
	{
		m_item_got_closed = closed;
		m_item_got_auto_next = is_auto_next;

		SvQuestResultData result = GameWork.s_btl_result_data != null ? GameWork.s_btl_result_data.result_data : null;
		int[] ships = (result != null && result.win_ship_list != null) ? result.win_ship_list : new int[0];
		if (ships.Length > 0)
		{
			MapShipGotWindow.Open(ships, OnShipGotClosed);
		}
		else
		{
			OnShipGotClosed(WindowResponse.Reply.Accept);
		}
	}

	private void OnShipGotClosed(WindowResponse.Reply reply)
	{
		Action<WindowResponse.Reply> closed = m_item_got_closed;
		m_item_got_closed = null;
		if (closed != null)
		{
			closed(reply);
		}
		if (m_item_got_auto_next)
		{
			ItemGotDialogClosed(reply);
		}
	}

	/// <summary>
	/// The got dialogs are done: the map goes on to what the win opened (the next area, new
	/// hubs). IsProcExec is true until it has.
	/// </summary>
	public void ItemGotDialogClosed(WindowResponse.Reply reply)
	{
		m_item_got_auto_next = false;
		m_main.CheckCourseOpened();
	}

	#endregion
}
