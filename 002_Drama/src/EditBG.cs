/*
 * Forwards clicks from its NGUI event listener to touch_event subscribers. Init drops every
 * subscriber, and Show and Hide toggle the whole object.
 */
using UnityEngine;

public class EditBG : MonoBehaviour
{
	[SerializeField] private UIEventListener m_event;

	public event System.Action touch_event;

	private void Awake()
	{
		m_event.onClick = OnTouch;
	}

	private void OnTouch( GameObject obj )
	{
		if ( this.touch_event != null )
		{
			this.touch_event();
		}
	}

	public void Init()
	{
		this.touch_event = null;
	}

	public void Show()
	{
		gameObject.SetActive( true );
	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}
}
