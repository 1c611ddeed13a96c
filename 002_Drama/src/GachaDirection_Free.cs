using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result of a draw: each hero drawn gets the hero-get reveal (the player taps it away), then one
/// dialog lists everything drawn (the free gacha's result) or, without m_list_heroes (the premium
/// result), only what is not a hero, and none when that is nothing. eventDirectionEnd fires when
/// the result is over, and the object removes itself.
/// </summary>
public class GachaDirection_Free : MonoBehaviour
{
	/// <summary>
	/// Unlock type of heroes; a hero without an unlock record has never been owned.
	/// </summary>
	private const int UNLOCK_TYPE_HERO = 6;

	public event Action eventDirectionEnd;

	public bool m_list_heroes = true;

	private SvItemData[] m_items;
	private bool[] m_is_new;
	private HeroGetDirection m_hero_direction;

	public static GachaDirection_Free Create()
	{
		GameObject go = new GameObject("gacha_direction_free");
		return go.AddComponent<GachaDirection_Free>();
	}

	/// <summary>
	/// Starts the result. Which heroes are new is read here, before the drawn heroes join the
	/// roster; the same hero twice in one draw is new only the first time.
	/// </summary>
	public void Begin(SvItemData[] items)
	{
		m_items = items ?? new SvItemData[0];
		m_is_new = new bool[m_items.Length];
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < m_items.Length; ++i)
		{
			SvItemData item = m_items[i];
			if (item != null && IsHero(item))
			{
				m_is_new[i] = UserDataManager.GetUnlockData(UNLOCK_TYPE_HERO, item.id) == null && seen.Add(item.id);
			}
		}
		StartCoroutine(Play());
	}

	private IEnumerator Play()
	{
		// The end handler is attached after Begin returns, so nothing ends before the next frame.
		yield return null;

		for (int i = 0; i < m_items.Length; ++i)
		{
			SvItemData item = m_items[i];
			if (item == null || !IsHero(item))
			{
				continue;
			}
			if (m_hero_direction == null)
			{
				m_hero_direction = HeroGetDirection.Create(UIAnchor.Side.Center);
				// The reveal is ready to begin after its Start has run.
				yield return null;
			}

			m_hero_direction.Load(item.id);
			while (m_hero_direction.IsLoading)
			{
				yield return null;
			}

			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[item.id];
			bool waiting = true;
			m_hero_direction.eventEnd = () => waiting = false;
			m_hero_direction.Begin(item.id, hero_data.init_rarity, m_is_new[i]);
			SeManager.PlayJingle("ME_01");
			while (waiting)
			{
				yield return null;
			}
			// The tap fades the reveal out, and the fade's end hides it: the next one begins after.
			UIComponentFader fader = m_hero_direction.GetComponent<UIComponentFader>();
			while (fader != null && fader.IsFading)
			{
				yield return null;
			}
		}

		if (m_hero_direction != null)
		{
			Destroy(m_hero_direction.gameObject);
			m_hero_direction = null;
		}

		SvItemData[] listed = Array.FindAll(m_items, (SvItemData item) => item != null && (m_list_heroes || !IsHero(item)));
		if (0 < listed.Length)
		{
			bool closed = false;
			ItemUtil.ShowItemGetDialog(listed, null, (WindowResponse.Reply rep) => closed = true);
			while (!closed)
			{
				yield return null;
			}
		}

		if (eventDirectionEnd != null)
		{
			eventDirectionEnd();
		}
		Destroy(gameObject);
	}

	private static bool IsHero(SvItemData item)
	{
		// ItemUtil.ConvertUserHeroData2ItemData gives drawn heroes this category.
		return item.category == (int)ITEM_KIND.HERO;
	}
}
