using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's crew members not set to any hero, as icons in a grid. A tap picks one crew (set
/// mode) or adds it to a numbered multi-selection up to m_select_max (sell mode); picking a
/// picked crew again takes it back.
/// </summary>
public class CrewSettingCrewList : MonoBehaviour
{
	/// <summary>
	/// One crew of the list and its selection; eventClicked is what a tap on its icon does.
	/// </summary>
	public class CrewListIcon
	{
		public SvUserCrewData			UserData;
		public CrewIcon					icon;
		public int						SelectedNum;
		public Action<CrewListIcon>		eventClicked;
	}

	/// <summary>
	/// The selection: the picked crews in pick order and how many may be picked.
	/// </summary>
	public class SelectOption
	{
		public List<CrewListIcon>	m_selected_crews	= new List<CrewListIcon>();
		public int					m_select_max		= 1;
	}

	[SerializeField] private UIScrollView	m_scroll			= null;
	[SerializeField] private UIGrid			m_grid				= null;
	[SerializeField] private int			m_multi_select_max	= 10;

	private CrewSettingCrewPart	m_part		= null;
	private List<CrewListIcon>	m_crews		= new List<CrewListIcon>();
	private SelectOption		m_select	= new SelectOption();

	public List<CrewListIcon>	Crews		{ get { return m_crews; } }
	public SelectOption			SelectOpt	{ get { return m_select; } }

	public void Setup(CrewSettingCrewPart part)
	{
		m_part = part;
		Refresh();
	}

	/// <summary>
	/// Builds the list again from the player's crews; picks of crews still listed are kept.
	/// </summary>
	public void Refresh()
	{
		List<long> selected = new List<long>();
		foreach (CrewListIcon crew in m_select.m_selected_crews)
		{
			selected.Add(crew.UserData.user_crew_id);
		}

		foreach (CrewListIcon crew in m_crews)
		{
			if (crew.icon != null)
			{
				// Taken out of the grid at once, so the grid lays out only the new icons.
				NGUITools.Destroy(crew.icon.gameObject);
			}
		}
		m_crews.Clear();
		m_select.m_selected_crews.Clear();

		List<SvUserCrewData> list = new List<SvUserCrewData>();
		foreach (SvUserCrewData data in UserDataManager.Crews.Values)
		{
			if (!UserDataManager.Heroes.ContainsKey(data.user_hero_id))
			{
				list.Add(data);
			}
		}
		list.Sort(Sort);

		foreach (SvUserCrewData data in list)
		{
			CrewListIcon crew = new CrewListIcon();
			crew.UserData = data;
			crew.eventClicked = OnClickCrew;
			crew.icon = CrewIcon.Create();
			crew.icon.SetCrew(data, true);
			crew.icon.SelectMode = (m_select.m_select_max > 1) ? CrewIcon.Marker.Multi : CrewIcon.Marker.Single;
			CrewListIcon captured = crew;
			crew.icon.eventClicked = (IconBase icon) => { captured.eventClicked(captured); };
			Transform tr = crew.icon.transform;
			tr.parent = m_grid.transform;
			tr.localScale = Vector3.one;
			tr.localPosition = Vector3.zero;
			m_crews.Add(crew);
		}

		foreach (long user_crew_id in selected)
		{
			CrewListIcon crew = Find(user_crew_id);
			if (crew != null && m_select.m_selected_crews.Count < m_select.m_select_max)
			{
				m_select.m_selected_crews.Add(crew);
			}
		}
		UpdateMarkers();

		m_grid.repositionNow = true;
		m_grid.onReposition = () => { m_scroll.ResetPosition(); };
	}

	/// <summary>
	/// true allows several picks (sell mode), false one; the selection is cleared either way.
	/// </summary>
	public void ChangeSelectMax(bool multi)
	{
		m_select.m_select_max = multi ? m_multi_select_max : 1;
		m_select.m_selected_crews.Clear();
		foreach (CrewListIcon crew in m_crews)
		{
			crew.icon.SelectMode = multi ? CrewIcon.Marker.Multi : CrewIcon.Marker.Single;
		}
		UpdateMarkers();
		if (m_part != null)
		{
			m_part.SelectedUserCrewID = 0;
			m_part.SetButton(-1);
		}
	}

	/// <summary>
	/// Picks the crew at index as the only selection.
	/// </summary>
	public void SelectIndex(int index)
	{
		if (index < 0 || index >= m_crews.Count)
		{
			return;
		}
		m_select.m_selected_crews.Clear();
		m_select.m_selected_crews.Add(m_crews[index]);
		UpdateMarkers();
	}

	/// <summary>
	/// Highlights the crew's icon; an id not listed (e.g. -1) clears every highlight.
	/// </summary>
	public void SetSelectFrameCrew(long user_crew_id)
	{
		foreach (CrewListIcon crew in m_crews)
		{
			crew.icon.SetSelectFrame(crew.UserData.user_crew_id == user_crew_id);
		}
	}

	/// <summary>
	/// Turns the colliders of every icon on or off.
	/// </summary>
	public void SetIconsEnable(bool enable)
	{
		foreach (CrewListIcon crew in m_crews)
		{
			crew.icon.SetActiveCollider(enable);
		}
	}

	public CrewListIcon Find(long user_crew_id)
	{
		return m_crews.Find(crew => crew.UserData.user_crew_id == user_crew_id);
	}

	private void OnClickCrew(CrewListIcon crew)
	{
		if (m_select.m_selected_crews.Contains(crew))
		{
			m_select.m_selected_crews.Remove(crew);
			SeManager.PlayCancel();
		}
		else if (m_select.m_select_max <= 1)
		{
			m_select.m_selected_crews.Clear();
			m_select.m_selected_crews.Add(crew);
			SeManager.PlaySelect();
		}
		else if (m_select.m_selected_crews.Count < m_select.m_select_max)
		{
			m_select.m_selected_crews.Add(crew);
			SeManager.PlaySelect();
		}
		else
		{
			return;
		}
		UpdateMarkers();

		if (m_part == null)
		{
			return;
		}
		if (m_select.m_select_max > 1)
		{
			m_part.SellPart.SelectCrewIcon(crew.icon);
		}
		else
		{
			m_part.OnSelectCrew((m_select.m_selected_crews.Count > 0) ? m_select.m_selected_crews[0].UserData.user_crew_id : 0);
		}
	}

	/// <summary>
	/// Numbers the picks 1, 2, ... in pick order and clears the others.
	/// </summary>
	private void UpdateMarkers()
	{
		foreach (CrewListIcon crew in m_crews)
		{
			crew.SelectedNum = m_select.m_selected_crews.IndexOf(crew) + 1;
			crew.icon.SelectedNum = crew.SelectedNum;
		}
	}

	/// <summary>
	/// Higher rarity first, then higher level, then the older crew.
	/// </summary>
	private static int Sort(SvUserCrewData a, SvUserCrewData b)
	{
		if (a.rarity != b.rarity) return b.rarity - a.rarity;
		if (a.level != b.level) return b.level - a.level;
		return a.user_crew_id.CompareTo(b.user_crew_id);
	}
}
