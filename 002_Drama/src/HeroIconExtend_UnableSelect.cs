using System;
using UnityEngine;

/// <summary>
/// Extension of a hero icon that marks heroes that cannot be picked in the compose screen. The
/// situation names the rules to apply; a hero breaking one gets the unable cover with the reason,
/// and taps on it are ignored. A selected icon always stays pickable so it can be put back.
/// </summary>
public class HeroIconExtend_UnableSelect : MonoBehaviour
{
	[Flags]
	public enum Situation
	{
		None								= 0,
		ComposeBaseCantSelect				= 1 << 0,	// training base: nothing left to raise
		ComposeBaseEvolveCantSelect			= 1 << 1,	// evolution base: not at its level cap, or no higher rarity
		ComposeMaterialTrainingCantSelect	= 1 << 2,	// training material: leader, locked or defending
		ComposeMaterialEvolveCantSelect		= 1 << 3,	// evolution material: the same
		ComposeNoMoreMaterial				= 1 << 4,	// on its own: every material slot is taken
	}

	private Situation m_situation = Situation.None;

	public Situation CurrentSituation { get { return m_situation; } }

	public void SetSituation(HeroIcon icon, Situation situation)
	{
		m_situation = situation;
		string reason = GetReason(icon, situation);
		icon.SetUnable(reason != null, reason);
	}

	/// <summary>
	/// Localized reason the hero cannot be picked, or null when it can.
	/// </summary>
	private static string GetReason(HeroIcon icon, Situation situation)
	{
		SvUserHeroData hero = icon.UserData;
		if (hero == null || situation == Situation.None || icon.SelectedNum > 0)
		{
			return null;
		}

		// The material modes always carry ComposeNoMoreMaterial as well, so the full-slots rule is
		// the flag standing alone, as ComposeHeroList.SetNoMoreMaterial sets it.
		if (situation == Situation.ComposeNoMoreMaterial)
		{
			return Localization.Get("COMPOSE_CANT_SELECT_NO_MORE");
		}

		BaseData base_data = BaseDataManager.GetBaseData();
		SvHeroRarityData rarity = base_data.heroRarityList[hero.rarity];

		if ((situation & Situation.ComposeBaseCantSelect) != 0)
		{
			SvHeroRarityData first_rarity = base_data.heroRarityList[hero.rarity - hero.evolve_count];
			if (hero.level >= rarity.levelcap && hero.slot_num >= first_rarity.max_slot_num)
			{
				return Localization.Get("COMPOSE_CANT_SELECT_LIMIT");
			}
		}

		if ((situation & Situation.ComposeBaseEvolveCantSelect) != 0)
		{
			if (!base_data.heroRarityList.ContainsKey(hero.rarity + 1))
			{
				return Localization.Get("COMPOSE_CANT_SELECT_RARITY_MAX");
			}
			if (hero.level < rarity.levelcap)
			{
				return Localization.Get("COMPOSE_CANT_SELECT_LEVEL");
			}
		}

		if ((situation & (Situation.ComposeMaterialTrainingCantSelect | Situation.ComposeMaterialEvolveCantSelect)) != 0)
		{
			if (hero.is_leader == 1)
			{
				return Localization.Get("COMPOSE_CANT_SELECT_LEADER");
			}
			if (hero.is_locked == (int)NetworkDefine.LOCK_STATUS.LOCK)
			{
				return Localization.Get("COMPOSE_CANT_SELECT_LOCKED");
			}
			if (hero.defense_user_ship_id != 0)
			{
				return Localization.Get("COMPOSE_CANT_SELECT_DEFENSE");
			}
		}

		return null;
	}
}
