using UnityEngine;

/// <summary>
/// Item icon of one login bonus day (the calendar cells of LoginBonusWindow and the reward shown in
/// LoginBonusGotWindow): the day's first reward, its day number, a "got" stamp and a featured frame.
/// Created with IconBase.Create&lt;ItemIconLoginBonus&gt;(IconType.ItemLoginBonus).
/// </summary>
public class ItemIconLoginBonus : ItemIcon
{
	[SerializeField] private UILabel m_day_label = null;
	[SerializeField] private GameObject m_done_mark = null;
	[SerializeField] private GameObject m_featured_mark = null;

	private SvLoginBonus m_bonus = null;

	public SvLoginBonus LoginBonus
	{
		get { return m_bonus; }
	}

	/// <summary>
	/// Shows the bonus; is_done stamps it as received today, is_featured frames it as a featured
	/// reward.
	/// </summary>
	public void SetLoginBonus(SvLoginBonus bonus, bool is_done, bool is_featured)
	{
		m_bonus = bonus;

		// The icon shows the first reward of the day; a day without rewards keeps an empty icon.
		if (bonus.reward_list != null && bonus.reward_list.Length > 0)
		{
			SetItem(bonus.reward_list[0]);
		}

		if (m_day_label != null)
		{
			m_day_label.text = string.Format(Localization.Get("LOGIN_BONUS_DAY"), bonus.seq_no);
		}
		if (m_done_mark != null)
		{
			m_done_mark.SetActive(is_done);
		}
		if (m_featured_mark != null)
		{
			m_featured_mark.SetActive(is_featured);
		}
	}
}
