using System;
using UnityEngine;

/// <summary>
/// Extension of an item icon that marks items that cannot be picked in the compose screen. Each
/// flag but ComposeConsumeSelect is a reason on its own; ComposeConsumeSelect blocks a stack with
/// nothing left to place.
/// </summary>
public class ItemIconExtend_UnableSelect : MonoBehaviour
{
	[Flags]
	public enum Situation
	{
		None						= 0,
		CantCompose					= 1 << 0,	// not a pick in this mode
		ComposeConsumeSelect		= 1 << 1,	// picking materials: the stack must have one left
		ComposeMonkeyLadyRarityLow	= 1 << 2,	// slot medal below the base hero's first rarity
		ComposeNoMoreMaterial		= 1 << 3,	// no more materials can be added
	}

	private Situation m_situation = Situation.None;

	public Situation CurrentSituation { get { return m_situation; } }

	public void SetSituation(ItemIcon icon, Situation situation)
	{
		m_situation = situation;
		string reason = GetReason(icon, situation);
		icon.SetUnable(reason != null, reason);
	}

	/// <summary>
	/// Localized reason the item cannot be picked, or null when it can.
	/// </summary>
	private static string GetReason(ItemIcon icon, Situation situation)
	{
		if ((situation & Situation.CantCompose) != 0)
		{
			return Localization.Get("COMPOSE_CANT_SELECT_ITEM");
		}
		if ((situation & Situation.ComposeNoMoreMaterial) != 0)
		{
			return Localization.Get("COMPOSE_CANT_SELECT_NO_MORE");
		}
		if ((situation & Situation.ComposeMonkeyLadyRarityLow) != 0)
		{
			return Localization.Get("COMPOSE_CANT_SELECT_RARITY_LOW");
		}
		if ((situation & Situation.ComposeConsumeSelect) != 0)
		{
			if (icon.SvData == null || icon.SvData.num <= 0)
			{
				return Localization.Get("COMPOSE_CANT_SELECT_NO_ITEM");
			}
		}
		return null;
	}
}
