using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A long list drawn with a small pool of cells: itemLines rows of itemsParLine cells are made
/// from prefab under this object and handed the item indexes in view. When an index leaves the
/// view its cell is passed to the scroll-out callback, then reused for an index coming into view
/// through the scroll-in callback. Under a scroll view the list follows it: a drag on the cells
/// (their UIDragScrollView) moves the content, the line at the view's top (or left side, for a view
/// that moves sideways, whose lines are columns) is the first in view, and the scroll bar shows it;
/// the view is to be at most one line shorter than the cells, so they always fill it. Without a
/// scroll view the scroll bar's value picks the first row in view.
/// </summary>
public class UIDynamicContent : MonoBehaviour
{
	public GameObject	prefab			= null;
	public int			itemWidth		= 100;
	public int			itemHeight		= 100;
	public int			itemsParLine	= 1;
	public int			itemLines		= 5;
	public UIScrollBar	mScrollBar		= null;

	private List<Transform>				m_children		= new List<Transform>();
	private Dictionary<Transform, int>	m_cell_index	= new Dictionary<Transform, int>();
	private int							m_count			= 0;
	private int							m_first_line	= 0;
	private Action<int, Transform>		m_scroll_in		= null;
	private Action<int, Transform>		m_scroll_out	= null;
	private Action<int, Transform>		m_preset		= null;
	private UIScrollView				m_scroll_view	= null;

	/// <summary>
	/// Starts the list with count items, startIndex in view. preSetEvent (or else scrollIn) is what
	/// RefreshItem calls for the cells in view.
	/// </summary>
	public void Initialize(int count, Action<int, Transform> scrollIn, Action<int, Transform> scrollOut = null,
						   int startIndex = 0, Action<int, Transform> preSetEvent = null)
	{
		m_scroll_in		= scrollIn;
		m_scroll_out	= scrollOut;
		m_preset		= preSetEvent;
		BuildPool();
		Reset(count, startIndex);
	}

	/// <summary>
	/// Sets a new item count and shows the list from startIndex; every cell is handed out again.
	/// </summary>
	public void Reset(int count, int startIndex)
	{
		BuildPool();
		m_count = Mathf.Max(0, count);
		if (m_scroll_view == null)
		{
			m_scroll_view = NGUITools.FindInParents<UIScrollView>(gameObject);
		}

		// Cells are taken back before any is handed out again.
		foreach (Transform cell in m_children)
		{
			int index;
			if (m_cell_index.TryGetValue(cell, out index) && index >= 0)
			{
				m_cell_index[cell] = -1;
				if (m_scroll_out != null && index < m_count)
				{
					m_scroll_out(index, cell);
				}
			}
		}

		m_first_line = Mathf.Clamp(startIndex / Mathf.Max(1, itemsParLine), 0, GetMaxFirstLine());
		for (int i = 0; i < m_children.Count; i++)
		{
			AssignCell(m_children[i], m_first_line * PerLine + i);
		}
		SetScrollBarValue();

		// The scroll view is moved so that the first line in view starts at its edge.
		if (m_scroll_view != null)
		{
			float move = m_first_line * LineSize - GetScrolled();
			m_scroll_view.DisableSpring();
			m_scroll_view.MoveAbsolute(transform.TransformVector(Horizontal ? new Vector3(-move, 0.0f, 0.0f) : new Vector3(0.0f, move, 0.0f)));
		}
	}

	/// <summary>
	/// Calls the refresh callback for every cell in view.
	/// </summary>
	public void RefreshItem()
	{
		Action<int, Transform> refresh = (m_preset != null) ? m_preset : m_scroll_in;
		if (refresh == null)
		{
			return;
		}
		foreach (Transform cell in m_children.ToArray())
		{
			int index;
			if (cell != null && m_cell_index.TryGetValue(cell, out index) && index >= 0 && index < m_count)
			{
				refresh(index, cell);
			}
		}
	}

	/// <summary>
	/// The pooled cells; clearing the list makes the next Initialize build new ones.
	/// </summary>
	public List<Transform> GetChildren()
	{
		return m_children;
	}

	private void Update()
	{
		if (m_children.Count == 0)
		{
			return;
		}
		int line;
		if (m_scroll_view != null)
		{
			line = Mathf.Clamp(Mathf.FloorToInt(GetScrolled() / Mathf.Max(1, LineSize)), 0, GetMaxFirstLine());
		}
		else if (mScrollBar != null)
		{
			line = Mathf.RoundToInt(Mathf.Clamp01(mScrollBar.value) * GetMaxFirstLine());
		}
		else
		{
			return;
		}
		if (line != m_first_line)
		{
			ScrollTo(line);
			if (m_scroll_view != null)
			{
				SetScrollBarValue();
			}
		}
	}

	/// <summary>
	/// How far the scroll view's leading edge (its top, or its left side when it moves sideways) has
	/// passed the first line's, in the list's units.
	/// </summary>
	private float GetScrolled()
	{
		UIPanel panel = m_scroll_view.panel;
		Vector4 clip = panel.finalClipRegion;
		if (Horizontal)
		{
			Vector3 left = panel.transform.TransformPoint(new Vector3(clip.x - clip.z * 0.5f, clip.y, 0.0f));
			return transform.InverseTransformPoint(left).x + itemWidth * 0.5f;
		}
		Vector3 top = panel.transform.TransformPoint(new Vector3(clip.x, clip.y + clip.w * 0.5f, 0.0f));
		return itemHeight * 0.5f - transform.InverseTransformPoint(top).y;
	}

	/// <summary>
	/// Under a scroll view that moves sideways the lines are columns, side by side.
	/// </summary>
	private bool Horizontal { get { return m_scroll_view != null && m_scroll_view.movement == UIScrollView.Movement.Horizontal; } }

	private int LineSize { get { return Horizontal ? itemWidth : itemHeight; } }

	private int PerLine { get { return Mathf.Max(1, itemsParLine); } }

	private int GetMaxFirstLine()
	{
		int lines = (m_count + PerLine - 1) / PerLine;
		return Mathf.Max(0, lines - Mathf.Max(1, itemLines));
	}

	/// <summary>
	/// Moves the view to start at line: cells whose index stays in view keep it, the others are
	/// scrolled out and handed the indexes that came into view.
	/// </summary>
	private void ScrollTo(int line)
	{
		m_first_line = line;
		int first = line * PerLine;
		int last = first + m_children.Count;

		List<Transform> free = new List<Transform>();
		HashSet<int> shown = new HashSet<int>();
		foreach (Transform cell in m_children)
		{
			int index = m_cell_index[cell];
			if (index >= first && index < last && index < m_count)
			{
				shown.Add(index);
			}
			else
			{
				if (index >= 0 && index < m_count && m_scroll_out != null)
				{
					m_scroll_out(index, cell);
				}
				m_cell_index[cell] = -1;
				free.Add(cell);
			}
		}

		int next = 0;
		for (int index = first; index < last; index++)
		{
			if (shown.Contains(index))
			{
				continue;
			}
			AssignCell(free[next], index);
			next++;
		}
	}

	private void AssignCell(Transform cell, int index)
	{
		if (index >= m_count)
		{
			m_cell_index[cell] = -1;
			cell.gameObject.SetActive(false);
			return;
		}
		m_cell_index[cell] = index;
		cell.gameObject.SetActive(true);
		int line = index / PerLine;
		int column = index % PerLine;
		cell.localPosition = Horizontal ? new Vector3(line * itemWidth, -column * itemHeight, 0.0f)
										: new Vector3(column * itemWidth, -line * itemHeight, 0.0f);
		if (m_scroll_in != null)
		{
			m_scroll_in(index, cell);
		}
	}

	private void SetScrollBarValue()
	{
		if (mScrollBar == null)
		{
			return;
		}
		int max = GetMaxFirstLine();
		mScrollBar.value = (max > 0) ? (float)m_first_line / max : 0.0f;
	}

	/// <summary>
	/// Makes the pool of cells if there is none (cells destroyed from outside are dropped).
	/// </summary>
	private void BuildPool()
	{
		m_children.RemoveAll(cell => cell == null);
		List<Transform> stale = new List<Transform>();
		foreach (Transform cell in m_cell_index.Keys)
		{
			if (!m_children.Contains(cell))
			{
				stale.Add(cell);
			}
		}
		foreach (Transform cell in stale)
		{
			m_cell_index.Remove(cell);
		}
		if (m_children.Count > 0)
		{
			return;
		}

		int size = PerLine * Mathf.Max(1, itemLines);
		for (int i = 0; i < size; i++)
		{
			GameObject obj = (prefab != null) ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
			obj.name = "cell_" + i;
			Transform cell = obj.transform;
			cell.parent = transform;
			cell.localScale = Vector3.one;
			cell.localPosition = Vector3.zero;
			m_children.Add(cell);
			m_cell_index[cell] = -1;
		}
	}
}
