using UnityEngine;

/// <summary>
/// A web page shown over the game (notices, terms): the web view is made with the object (a window
/// may show it before Start), Start loads m_URL; the page's messages come to OnClickWebView; the
/// close button (m_EvtListener_BtnClose) also runs ButtonCloseDelegate.
/// </summary>
public abstract class ActionWebView : MonoBehaviour
{
	public string m_URL = string.Empty;
	public UIEventListener m_EvtListener_BtnClose = null;

	protected WebViewObject m_webViewObject = null;

	public System.Action ButtonCloseDelegate;

	protected virtual void Awake()
	{
		m_webViewObject = gameObject.AddComponent<WebViewObject>();
	}

	protected virtual void Start()
	{
		m_webViewObject.Init(OnClickWebView);
		m_webViewObject.LoadURL(m_URL);
		m_webViewObject.SetVisibility(true);
		if (m_EvtListener_BtnClose != null)
			m_EvtListener_BtnClose.onClick += (go) => { if (ButtonCloseDelegate != null) ButtonCloseDelegate(); };
	}

	public abstract void OnClickWebView(string msg);
}
