/*
 * Wraps a UI toggle for one chat channel: Setup stores the channel number and shows its label, and
 * turning the toggle on raises eventClicked with that number.
 */
using System;
using UnityEngine;

public class ChatChannelToggle : MonoBehaviour
{
	[SerializeField]
	private UIToggle m_toggle = null;
	[SerializeField]
	private UILabel m_label = null;

	private int m_chan;

	public event Action<int> eventClicked;

	public void Setup(int chan)
	{
		m_chan = chan;
		m_label.text = ChatUtil.GetChannelText(m_chan);
	}

	void Awake()
	{
		eventClicked = null;

		EventDelegate.Add( m_toggle.onChange, () =>
		{
			this.OnSelected( m_toggle.value );
		});
	}

	private void OnSelected(bool is_selected)
	{
		// The onChange callback passes the toggle's current value, and only an on value raises the
		// event.
		if( is_selected )
		{
			if( eventClicked != null )
				eventClicked(m_chan);
		}
	}
}
