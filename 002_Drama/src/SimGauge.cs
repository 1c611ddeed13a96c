/*
 * Drives a two-layer fill gauge with optional number labels: the foreground fill shows the current
 * value, the background fill shows the value it will reach, and each UI part is updated only when
 * it is assigned.
 */
using UnityEngine;

public class SimGauge : MonoBehaviour
{
	public	UISprite		m_forground;
	public	UISprite		m_background;

	public	UILabel			m_now_num;
	public	UILabel			m_increase;
	//=========================================================================
	public void SetAmount( float amount_for, float amount_back )
	{
		if( m_forground != null ) { m_forground.fillAmount = amount_for; }
		if( m_background != null ) { m_background.fillAmount = amount_back; }
	}

	/// <summary>
	/// Fills are ratios of gauge_max: max 100, now 40, next 65 gives fills 0.4 and 0.65 and the
	/// label "+25"; the increase label is hidden unless next exceeds now.
	/// </summary>
	public void SetAmount( float gauge_max, float now_num, float next_num )
	{
		if( m_forground != null ) { m_forground.fillAmount = now_num / gauge_max; }
		if( m_background != null ) { m_background.fillAmount = next_num / gauge_max; }

		if( m_now_num != null ) { m_now_num.text = now_num.ToString(); }

		if( m_increase != null ){
			if((next_num - now_num) > 0){
				m_increase.gameObject.SetActive(true);
				m_increase.text = "+" + (next_num - now_num).ToString();
			}else{
				m_increase.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Counts down rather than up: max 60, now 15 gives a fill of 0.75, and the label shows now as
	/// a time string.
	/// </summary>
	public void SetTime( float gauge_max, float now_num )
	{
		if( m_forground != null ) { m_forground.fillAmount = 1 - ( now_num / gauge_max ); }

		if( m_now_num != null ) { m_now_num.text = SimFunc.GetTimeString( (int)now_num ); }
	}
}
