using UnityEngine;

/// <summary>
/// Sorts the hero icons of a grid by a SortListHero condition: the grid is switched to custom
/// sorting with CompareFunc. Subclasses put other rules first and fall back to this order.
/// </summary>
public class SortWorkHero
{
	protected UIGrid		m_grid;
	protected SortListHero	m_sort_list = new SortListHero();

	public SortWorkHero(UIGrid grid)
	{
		m_grid = grid;
		m_grid.sorting = UIGrid.Sorting.Custom;
		m_grid.onCustomSort = CompareFunc;
	}

	/// <summary>
	/// Picks the condition and lays the grid out again.
	/// </summary>
	public void SortContidition(int condition)
	{
		m_sort_list.SortContidition(condition);
		m_grid.repositionNow = true;
	}

	/// <summary>
	/// Children without a hero go last.
	/// </summary>
	protected virtual int CompareFunc(Transform a, Transform b)
	{
		SvUserHeroData data_a = GetUserHeroData(a);
		SvUserHeroData data_b = GetUserHeroData(b);
		if (data_a == null || data_b == null)
		{
			if (data_a == data_b) return 0;
			return (data_a == null) ? 1 : -1;
		}
		return m_sort_list.CompareFunc(data_a, data_b);
	}

	/// <summary>
	/// The hero of a grid child (its HeroIcon's), or null.
	/// </summary>
	protected virtual SvUserHeroData GetUserHeroData(Transform child)
	{
		HeroIcon icon = child.GetComponent<HeroIcon>();
		return (icon != null) ? icon.UserData : null;
	}
}
