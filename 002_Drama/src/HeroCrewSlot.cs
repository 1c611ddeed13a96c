using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero's crew slots: filled, open and (optionally) still locked slots up to the most the hero
/// can have. Tapping the slots raises eventSlotClicked while the button is enabled.
/// </summary>
public class HeroCrewSlot : MonoBehaviour
{
	private const string SPRITE_FILLED	= "crew_slot_filled";
	private const string SPRITE_OPEN	= "crew_slot_open";
	private const string SPRITE_LOCKED	= "crew_slot_locked";

	[SerializeField] private UIEventListener	m_slot_button	= null;
	[SerializeField] private UIGrid				m_grid			= null;
	[SerializeField] private UISprite			m_slot_prefab	= null;	// template of one slot

	/// <summary>
	/// Raised by a tap on the slots (the owner opens the crew setting).
	/// </summary>
	public Action eventSlotClicked;

	private List<UISprite>	m_slots				= null;
	private bool			m_button_enabled	= true;

	private void Awake()
	{
		if (m_slot_button != null)
		{
			m_slot_button.onClick = OnClickSlot;
		}
	}

	/// <summary>
	/// Shows no slot.
	/// </summary>
	public void Init()
	{
		foreach (UISprite slot in GetCrewIcons())
		{
			slot.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the hero's crew in its slots; with show_max the slots it can still gain are shown
	/// locked.
	/// </summary>
	public void SetHero(SvUserHeroData hero, bool show_max)
	{
		List<UISprite> slots = GetCrewIcons();
		int crew_num = 0;
		if (UserDataManager.Soldiers.ContainsKey(hero.user_hero_id))
		{
			SvSoldierTeamObj team = UserDataManager.Soldiers[hero.user_hero_id];
			if (team != null && team.crew_list != null)
			{
				crew_num = team.crew_list.Length;
			}
		}
		int max_slot = hero.slot_num;
		SvHeroRarityData first_rarity;
		if (show_max && BaseDataManager.GetBaseData().heroRarityList.TryGetValue(hero.rarity - hero.evolve_count, out first_rarity))
		{
			max_slot = Mathf.Max(max_slot, first_rarity.max_slot_num);
		}

		for (int i = 0; i < slots.Count; i++)
		{
			UISprite slot = slots[i];
			slot.gameObject.SetActive(i < max_slot);
			if (i < crew_num)
			{
				slot.spriteName = SPRITE_FILLED;
			}
			else if (i < hero.slot_num)
			{
				slot.spriteName = SPRITE_OPEN;
			}
			else
			{
				slot.spriteName = SPRITE_LOCKED;
			}
		}
		m_grid.repositionNow = true;
	}

	public void SetButtonEnable(bool enable)
	{
		m_button_enabled = enable;
		if (m_slot_button != null)
		{
			Collider col = m_slot_button.GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = enable;
			}
		}
	}

	/// <summary>
	/// The slot sprites, as many as the most slots any rarity has.
	/// </summary>
	public List<UISprite> GetCrewIcons()
	{
		if (m_slots != null)
		{
			return m_slots;
		}
		m_slots = new List<UISprite>();
		int count = 0;
		foreach (SvHeroRarityData rarity in BaseDataManager.GetBaseData().heroRarityList.Values)
		{
			count = Mathf.Max(count, rarity.max_slot_num);
		}
		m_slot_prefab.gameObject.SetActive(false);
		for (int i = 0; i < count; i++)
		{
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(m_slot_prefab.gameObject);
			obj.SetActive(true);
			obj.transform.parent = m_grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			m_slots.Add(obj.GetComponent<UISprite>());
		}
		m_grid.repositionNow = true;
		return m_slots;
	}

	private void OnClickSlot(GameObject go)
	{
		if (m_button_enabled && eventSlotClicked != null)
		{
			eventSlotClicked();
		}
	}
}
