using System;

/// <summary>
/// Order of hero lists by the chosen condition, highest first. Heroes the owner marks unable to
/// select go after the others; ties fall back to rarity, level and then the older hero.
/// </summary>
public class SortListHero
{
	/// <summary>
	/// The conditions, in the order of the sort button's list.
	/// </summary>
	public enum HeroSortCondition
	{
		Rarity,
		Level,
		Hp,
		Atk,
		CannonSkill,
		New,
	}

	private HeroSortCondition				m_condition		= HeroSortCondition.Rarity;
	private Func<SvUserHeroData, bool>		m_unable_select	= null;

	/// <summary>
	/// Picks the condition by its index in HeroSortCondition.
	/// </summary>
	public void SortContidition(int condition)
	{
		if (Enum.IsDefined(typeof(HeroSortCondition), condition))
		{
			m_condition = (HeroSortCondition)condition;
		}
	}

	/// <summary>
	/// Sets the test of heroes that cannot be selected; they sort last.
	/// </summary>
	public void UnableSelectCallback(Func<SvUserHeroData, bool> callback)
	{
		m_unable_select = callback;
	}

	public int CompareFunc(SvUserHeroData a, SvUserHeroData b)
	{
		if (m_unable_select != null)
		{
			bool unable_a = m_unable_select(a);
			bool unable_b = m_unable_select(b);
			if (unable_a != unable_b)
			{
				return unable_a ? 1 : -1;
			}
		}

		int result = CompareValue(a, b, m_condition);
		if (result == 0) result = CompareValue(a, b, HeroSortCondition.Rarity);
		if (result == 0) result = CompareValue(a, b, HeroSortCondition.Level);
		if (result == 0) result = a.user_hero_id.CompareTo(b.user_hero_id);
		return result;
	}

	/// <summary>
	/// Higher values first; New puts the latest hero (highest user_hero_id) first.
	/// </summary>
	private static int CompareValue(SvUserHeroData a, SvUserHeroData b, HeroSortCondition condition)
	{
		switch (condition)
		{
		case HeroSortCondition.Rarity:		return b.rarity.CompareTo(a.rarity);
		case HeroSortCondition.Level:		return b.level.CompareTo(a.level);
		case HeroSortCondition.Hp:			return b.hp.CompareTo(a.hp);
		case HeroSortCondition.Atk:			return b.atk.CompareTo(a.atk);
		case HeroSortCondition.CannonSkill:	return b.cannon_skill.CompareTo(a.cannon_skill);
		case HeroSortCondition.New:			return b.user_hero_id.CompareTo(a.user_hero_id);
		}
		return 0;
	}
}
