using UnityEngine;

/// <summary>
/// Campaign part that also shows how much the campaign takes off, in percent (a param1 of 80
/// shows "20%").
/// </summary>
public class CampaignPartsPercent : CampaignPartsBase
{
	[SerializeField] private UILabel m_percent_label;

	public override void SetNumber(string format, int number)
	{
		base.SetNumber(format, number);

		if (m_percent_label == null)
		{
			return;
		}
		SvCampaignData data;
		if (IsInCampaign && CampaignUtil.HasCampaign(out data, m_campaign_type))
		{
			m_percent_label.text = (100 - data.param1).ToString() + "%";
		}
		else
		{
			m_percent_label.text = string.Empty;
		}
	}
}
