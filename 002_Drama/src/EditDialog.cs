/*
 * A two-button message dialog. Awake wires the OK and NO listeners to raise ok_event and no_event.
 * Init blanks the text and drops all subscribers, so handlers must be attached after Init.
 */
using UnityEngine;

public class EditDialog : MonoBehaviour
{
	[SerializeField] private UILabel m_message;
	[SerializeField] private UIEventListener m_ok_button;
	[SerializeField] private UIEventListener m_no_button;

	public event System.Action ok_event;

	public event System.Action no_event;

	private void Awake()
	{
		m_ok_button.onClick = OnClick_OK;
		m_no_button.onClick = OnClick_NO;
	}

	public void Init()
	{
		m_message.text = string.Empty;
		this.ok_event = null;
		this.no_event = null;
	}

	public void SetMsg( string msg )
	{
		m_message.text = msg;
	}

	public void Show()
	{
		gameObject.SetActive( true );
	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Clicks with no subscriber attached are ignored.
	/// </summary>
	private void OnClick_OK( GameObject obj )
	{
		if ( this.ok_event != null )
		{
			this.ok_event();
		}
	}

	private void OnClick_NO( GameObject obj )
	{
		if ( this.no_event != null )
		{
			this.no_event();
		}
	}
}
