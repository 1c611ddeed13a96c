/*
 * Shows or hides two arrow objects according to a scroll bar's position, re-evaluated on each
 * change event registered in Start.
 */
using UnityEngine;

public class ScrollArrow : MonoBehaviour {

	public UIScrollBar m_scroll_bar;
	public GameObject  m_lower_arrow;
	public GameObject  m_upper_arrow;
	
	// Use this for initialization
	void Start () {
		EventDelegate.Add( m_scroll_bar.onChange, OnChangeScroll );
	}
	
	public void OnChangeScroll()
	{
		if ( m_scroll_bar.alpha == 0.0f || m_scroll_bar.enabled == false )
		{
			m_lower_arrow.SetActive(false);
			m_upper_arrow.SetActive(false);
			return;
		}
		if ( m_scroll_bar.value == 0.0f )
		{
			m_lower_arrow.SetActive(false);
			m_upper_arrow.SetActive(true);
			return;
		}
		// Values just below 1, such as 0.99995, count as the end. A value outside 0 to 1 changes
		// neither arrow.
		if ( m_scroll_bar.value > 0.9999f && m_scroll_bar.value <= 1.0f )
		{
			m_lower_arrow.SetActive(true);
			m_upper_arrow.SetActive(false);
			return;
		}
		if ( m_scroll_bar.value > 0.0f && m_scroll_bar.value < 1.0f )
		{
			m_lower_arrow.SetActive(true);
			m_upper_arrow.SetActive(true);
			return;
		}
	}
}
