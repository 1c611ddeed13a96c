using UnityEngine;

/// <summary>
/// Sorts the hero rows of a tab menu grid; a row's hero is the one its item data names.
/// </summary>
public class SortWorkHeroTablist : SortWorkHero
{
	public SortWorkHeroTablist(UIGrid grid) : base(grid)
	{
	}

	protected override SvUserHeroData GetUserHeroData(Transform child)
	{
		SelectTabItemPart part = child.GetComponent<SelectTabItemPart>();
		if (part == null || part.m_tab_item_data == null)
		{
			return null;
		}
		long user_hero_id = part.m_tab_item_data.personal_id;
		return UserDataManager.Heroes.ContainsKey(user_hero_id) ? UserDataManager.Heroes[user_hero_id] : null;
	}
}
