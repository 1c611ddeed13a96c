/*
 * Web view for the info window that ignores page messages and can show or hide itself.
 */
using UnityEngine;

public class InfoWebView : ActionWebView
{
	protected override void Start()
	{
		base.Start();
	}

	public override void OnClickWebView( string msg )
	{
	}

	public void SetVisible( bool b )
	{
		m_webViewObject.SetVisibility( b );
	}
}
