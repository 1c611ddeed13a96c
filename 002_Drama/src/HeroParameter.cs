using UnityEngine;

/// <summary>
/// HP and ATK of a hero with gauges against the maximum of the rarity, and the gain a compose
/// would bring shown beside them.
/// </summary>
public class HeroParameter : MonoBehaviour
{
	[SerializeField] private UILabel	m_hp			= null;
	[SerializeField] private UILabel	m_hp_add		= null;
	[SerializeField] private UISprite	m_hp_gauge		= null;
	[SerializeField] private UISprite	m_hp_add_gauge	= null;	// value plus gain
	[SerializeField] private UILabel	m_atk			= null;
	[SerializeField] private UILabel	m_atk_add		= null;
	[SerializeField] private UISprite	m_atk_gauge		= null;
	[SerializeField] private UISprite	m_atk_add_gauge	= null;

	/// <summary>
	/// HP with its gain; prefix goes before the value (e.g. the "max" mark of evolution).
	/// </summary>
	public void SetHp(int hero_id, int rarity, int hp, int add, string prefix)
	{
		int max = HeroUtil.GetMaxHP(hero_id, rarity);
		Set(m_hp, m_hp_add, m_hp_gauge, m_hp_add_gauge, prefix + HeroUtil.GetHeroHpText(hp), hp, add, max);
	}

	public void SetAtk(int hero_id, int rarity, int atk, int add, string prefix)
	{
		int max = HeroUtil.GetMaxATK(hero_id, rarity);
		Set(m_atk, m_atk_add, m_atk_gauge, m_atk_add_gauge, prefix + HeroUtil.GetHeroAtkText(atk), atk, add, max);
	}

	/// <summary>
	/// Clears the values and empties the gauges.
	/// </summary>
	public void SetHide()
	{
		Set(m_hp, m_hp_add, m_hp_gauge, m_hp_add_gauge, string.Empty, 0, 0, 0);
		Set(m_atk, m_atk_add, m_atk_gauge, m_atk_add_gauge, string.Empty, 0, 0, 0);
	}

	private static void Set(UILabel label, UILabel add_label, UISprite gauge, UISprite add_gauge, string text, int value, int add, int max)
	{
		label.text = text;
		add_label.text = (add > 0) ? ("+" + add) : string.Empty;
		gauge.fillAmount = (max > 0) ? Mathf.Clamp01((float)value / max) : 0.0f;
		add_gauge.fillAmount = (max > 0) ? Mathf.Clamp01((float)(value + Mathf.Max(0, add)) / max) : 0.0f;
	}
}
