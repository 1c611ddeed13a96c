using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest window of a hub: one QuestCell per quest the player has there, the first one on top.
/// One cell is open at a time; its start button hands the quest to the map.
/// </summary>
public class MapQuestWindow : WindowContentBase
{
	public UIGrid		m_grid;
	public UIScrollView	m_scroll;

	[NonSerialized] public List<QuestCell> m_quest_cell = new List<QuestCell>();

	private Action<SvQuestAllData> m_start;

	public static MapQuestWindow Create(string title, SvQuestAllData[] quests, Action<SvQuestAllData> start)
	{
		MapQuestWindow w = WindowBase.Create<MapQuestWindow>(CUIPrefabName.MAP_QUEST_WINDOW, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "map_quest_window");
		w.m_start = start;
		w.SetTitle(title);
		w.SetQuests(quests);
		w.Open();
		return w;
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	private void SetQuests(SvQuestAllData[] quests)
	{
		GameObject prefab = ResourceLoader.Load(CUIPrefabName.QUEST_CELL) as GameObject;
		for (int i = 0; i < quests.Length; i++)
		{
			GameObject go = SceneManager.Instantiate(prefab) as GameObject;
			// Named by place, so the cells keep the quests' order in the grid.
			go.name = string.Format("quest_cell_{0:00}", i);
			go.transform.parent = m_grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			QuestCell cell = go.GetComponent<QuestCell>();
			cell.Setup(quests[i]);
			cell.eventSelected = OnSelectCell;
			cell.eventStart = OnStartCell;
			m_quest_cell.Add(cell);
		}
		m_grid.repositionNow = true;
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// Opens the cell of the quest (closing the others); false when the window lacks it.
	/// </summary>
	public bool SelectQuest(int quest_id)
	{
		QuestCell found = m_quest_cell.Find(c => c.UserQuest.quest_id == quest_id);
		if (found == null)
		{
			return false;
		}
		OnSelectCell(found);
		return true;
	}

	private void OnSelectCell(QuestCell cell)
	{
		bool open = !cell.IsOpen;
		foreach (QuestCell c in m_quest_cell)
		{
			c.SetOpen(false);
		}
		cell.SetOpen(open);
		m_grid.repositionNow = true;
	}

	private void OnStartCell(QuestCell cell)
	{
		if (m_start != null)
		{
			m_start(cell.UserQuest);
		}
	}
}
