/*
 * Dialog window that shows a web page. Set with no URL loads the notice page under a title and
 * keeps the "no more" toggle. With a URL it loads that page with no title and hides the toggle.
 * Open creates the window from its prefab, sets it up and opens it. Close hides the web view
 * first, and OnClosed calls the closed delegate and then destroys the window.
 */
using System;
using UnityEngine;

public class InfoWindow : WindowContentBase
{
	// 閉じられた
	public event Action	m_closed_delegate;
	
	// 今日のお知らせは今日じゃなくなったら、次回起動時は表示しない
	[SerializeField]
	protected UIEventListener	m_no_more_button;

	// Webview
	[SerializeField]
	protected InfoWebView 	m_webview;
	[SerializeField]
	protected UILabel 	m_no_more_button_text;

	protected override void Awake()
	{
		base.Awake();

		if( m_no_more_button != null )
		{
			m_no_more_button.onClick += new UIEventListener.VoidDelegate( OnClickNoMoreBtn );
		}
	}
	
	// WindowContentBase Use
	protected override void OnOpend()
	{
		m_webview.SetVisible( true );
		base.OnOpend();
	}
	protected override void OnClosed()
	{
		if( m_closed_delegate != null )
		{
			// Must run before DestroyWindow, which clears the delegate.
			m_closed_delegate();
		}
		
		base.OnClosed();
		DestroyWindow();
	}
	public override void Close()
	{
		m_webview.SetVisible( false );
		base.Close();
	}
	public override void DestroyWindow ()
	{
		base.DestroyWindow ();
		m_closed_delegate = null;
	}
	
	public void Set( string url )
	{
		if(url == null)
		{
			m_window.TitleText = Localization.Get( "TODAY_INFO_CAPTION" );
			m_no_more_button_text.text = Localization.Get( "TODAY_INFO_NOMORE" );
			m_webview.m_URL = NetworkContext.noticeWebURL;
		}
		else
		{
			m_no_more_button.gameObject.SetActive( false );
			m_window.TitleText = string.Empty;
			m_webview.m_URL = url;
		}
		// Ties the web view's close action to the window's first close button.
		m_webview.m_EvtListener_BtnClose = m_window.m_CloseButtons[ 0 ];
	}

	public static InfoWindow Open( Action closed, string url = null )
	{
		InfoWindow window = WindowBase.Create<InfoWindow>( "Assets/Resources/Prefabs/Interfaces/Sim/info_window.prefab" , PANEL_TYPE.UI_DIALOG , UIAnchor.Side.Center , null );
		if( closed != null )
		{
			window.m_closed_delegate = closed;
		}
		
		window.Set( url );
		window.Open();
		return window;
	}

	// 今日のお知らせ
	protected void OnClickNoMoreBtn( GameObject go )
	{
		SeManager.PlaySelect();
		bool state = go.GetComponent<UIToggle>().value;
		// Stores the toggle state as 1 or 0 under TODAY_INFO_NOMORE.
		PlayerPrefs.SetInt ("TODAY_INFO_NOMORE", state == false ? 0 : 1);
	}
}
