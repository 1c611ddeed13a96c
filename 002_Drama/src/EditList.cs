using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of the formation editor's scrolling lists (formations, placements, victory conditions):
/// rows from EditPartsPool are laid out by its grid; Relase hands them back to the pool.
/// </summary>
public class EditList : MonoBehaviour
{
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private UIScrollView m_scroll_view;
	[SerializeField] private UIScrollBar m_scroll_bar;

	public void AddChild(GameObject part)
	{
		part.transform.parent = m_grid.transform;
	}

	/// <summary>
	/// Every row goes back to the pool, inactive, so the pool hands it out again.
	/// </summary>
	public void Relase()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in m_grid.transform)
		{
			children.Add(child);
		}
		Transform pool = (EditPartsPool.Instance != null) ? EditPartsPool.Instance.transform : null;
		foreach (Transform child in children)
		{
			child.gameObject.SetActive(false);
			if (pool != null)
			{
				child.parent = pool;
				child.position = Vector3.zero;
			}
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Lays the rows out again, from the top.
	/// </summary>
	public void Repostion()
	{
		m_grid.Reposition();
		if (m_scroll_view != null)
		{
			m_scroll_view.ResetPosition();
		}
	}

	/// <summary>
	/// Scrolls back to the top.
	/// </summary>
	public void ClearBarValue()
	{
		if (m_scroll_bar != null)
		{
			m_scroll_bar.value = 0.0f;
		}
	}
}
