/*
 * Sets the fill amount, leader name, rarity background and hero type icon of a battle gauge
 * sprite; every setter except SetAmount and SetLeaderNameFlag first skips unassigned references.
 */
using UnityEngine;

public class BtlGauge : BtlSpriteBase
{
	[SerializeField]
	private UISprite m_gauge_sprite;

	public UILabel m_leader_name;

	public GameObject m_rare_obj;

	public UISprite m_hero_type_icon;

	public void SetAmount(float amount)
	{
		m_gauge_sprite.fillAmount = amount;
	}

	public void SetLeaderName(string name)
	{
		if (!(m_leader_name == null))
		{
			m_leader_name.text = name;
		}
	}

	public void SetLeaderNameFlag(bool flag)
	{
		// Writes enabled only when the value changes, so repeated calls with the same flag leave
		// the label as it is.
		if (m_leader_name.enabled != flag)
		{
			m_leader_name.enabled = flag;
		}
	}

	public void SetRarityBg(bool flag)
	{
		if (!(m_rare_obj == null))
		{
			m_rare_obj.SetActive(flag);
		}
	}

	public void SetHeroTypeIcon(int hero_id, bool awoken)
	{
		if (!(m_hero_type_icon == null))
		{
			m_hero_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, awoken);
		}
	}
}
