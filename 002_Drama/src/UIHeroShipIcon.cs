/*
 * Drives the look of one hero ship icon in the battle UI. Load stores the ship and hero ids and
 * resets every look to a living start: full HP, an empty skill bar, and no glow, reload, pinch or
 * dead marker. The setters then change single parts, each skipping a missing reference, and
 * SetHeroDead moves the icon to its dead look in one call.
 */
using UnityEngine;

/// <summary>
/// Icon part of a hero's ship button in the battle UI: the hero's type icon and helper label, its
/// HP bar, the skill charge bar and the reload, skill-ready, pinch and dead looks.
/// </summary>
public class UIHeroShipIcon : MonoBehaviour
{
	public Animation m_hero_anim;
	public UIWidget m_btn_widget;
	public UISprite m_icon;
	public UILabel m_name_label;			// FRIEND / HELPER label
	public UISprite m_hp_slider;
	public UISprite m_skill_slider;
	public UISprite m_reload;				// reload overlay (fill)
	public UISprite m_skill_eff;			// skill-ready glow
	public GameObject m_pinch_eff;
	public GameObject m_dead_obj;

	public int m_ship_id;
	public int m_hero_id;

	public void Load(int ship_id, int hero_id, bool hero_awaken, FRIEND_NAME_TYPE friend_name_type)
	{
		m_ship_id = ship_id;
		m_hero_id = hero_id;
		if (m_hero_anim == null)
		{
			// Falls back to an Animation on the same GameObject when none is assigned.
			m_hero_anim = GetComponent<Animation>();
		}
		if (m_icon != null)
		{
			m_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, hero_awaken);
		}
		if (m_name_label != null)
		{
			m_name_label.text = BtlFunc.GetFriendName(friend_name_type);
		}
		SetSkillEff(false);
		SetReload(false);
		SetPinchEffect(false);
		if (m_dead_obj != null) { m_dead_obj.SetActive(false); }
		SetHPSlider(1f);
		SetSkillSlider(0f);
	}

	public void SetIconActive(bool flag)
	{
		if (m_icon != null)
		{
			m_icon.color = flag ? Color.white : Color.grey;
		}
	}

	public void SetSkillEff(bool flag)
	{
		// SetActive runs only when the state changes, so calling this every frame costs little.
		if (m_skill_eff != null && m_skill_eff.gameObject.activeSelf != flag)
		{
			m_skill_eff.gameObject.SetActive(flag);
		}
	}

	public void SetReloadAmount(float amount)
	{
		if (m_reload != null)
		{
			// Inverted: an amount of 0.25 leaves a fill of 0.75, so the overlay shrinks as the
			// reload progresses; values outside 0 to 1 are clamped first.
			m_reload.fillAmount = 1f - Mathf.Clamp01(amount);
		}
	}

	public void SetReload(bool flag)
	{
		if (m_reload != null && m_reload.gameObject.activeSelf != flag)
		{
			m_reload.gameObject.SetActive(flag);
		}
	}

	public void SetSkillSlider(float amount)
	{
		if (m_skill_slider != null)
		{
			m_skill_slider.fillAmount = Mathf.Clamp01(amount);
		}
	}

	public void SetHPSlider(float rate)
	{
		if (m_hp_slider != null)
		{
			m_hp_slider.fillAmount = Mathf.Clamp01(rate);
		}
	}

	public void SetPinchEffect(bool flag)
	{
		if (m_pinch_eff != null && m_pinch_eff.activeSelf != flag)
		{
			m_pinch_eff.SetActive(flag);
		}
	}

	public void SetHeroDead()
	{
		SetSkillEff(false);
		SetReload(false);
		SetHPSlider(0f);
		SetSkillSlider(0f);
		SetIconActive(false);
		if (m_dead_obj != null) { m_dead_obj.SetActive(true); }
	}
}
