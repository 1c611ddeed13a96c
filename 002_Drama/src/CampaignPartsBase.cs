using UnityEngine;

/// <summary>
/// Label part that shows a cost after the running campaign of m_campaign_type has been applied.
/// While that campaign runs, the cost before the campaign is shown too (m_campaign_root).
/// CrntNumber is the cost actually shown, which is the one the caller charges.
/// </summary>
public class CampaignPartsBase : MonoBehaviour
{
	/// <summary>
	/// Campaign whose rate applies to the number; set on the prefab.
	/// </summary>
	public CampaignTypeDef m_campaign_type = CampaignTypeDef.SCOUT_RATE;

	[SerializeField] protected UICustomLabel m_label;
	/// <summary>
	/// Shown only while the campaign changes the number.
	/// </summary>
	[SerializeField] protected GameObject m_campaign_root;
	/// <summary>
	/// The number before the campaign, inside m_campaign_root.
	/// </summary>
	[SerializeField] protected UILabel m_base_label;

	private int m_base_number;
	private int m_crnt_number;

	/// <summary>
	/// The number after the campaign.
	/// </summary>
	public int CrntNumber { get { return m_crnt_number; } }

	/// <summary>
	/// The number as given, before the campaign.
	/// </summary>
	public int BaseNumber { get { return m_base_number; } }

	/// <summary>
	/// format takes the number as {0}; e.g. "<icon=font_gold_icon_24> {0}" with 500 and a campaign
	/// param1 of 80 shows 400.
	/// </summary>
	public virtual void SetNumber(string format, int number)
	{
		m_base_number = number;
		m_crnt_number = CampaignUtil.GetCost(number, m_campaign_type, 0);

		m_label.SetTagText(string.Format(format, SimFunc.GetResourcesStr(m_crnt_number)));

		bool in_campaign = IsInCampaign;
		if (m_campaign_root != null)
		{
			m_campaign_root.SetActive(in_campaign);
		}
		if (in_campaign && m_base_label != null)
		{
			m_base_label.text = SimFunc.GetResourcesStr(m_base_number);
		}
	}

	/// <summary>
	/// True when the campaign changed the last number set.
	/// </summary>
	public bool IsInCampaign { get { return m_crnt_number != m_base_number; } }
}
