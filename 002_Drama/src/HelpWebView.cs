using UnityEngine;

/// <summary>
/// The help web page over the island (NetworkContext.helpWebURL); its close button hides it and
/// calls eventClose.
/// </summary>
public class HelpWebView : ActionWebView
{
	public System.Action eventClose;

	protected override void Start()
	{
		// The address is set before base.Start, which loads it.
		m_URL = NetworkContext.helpWebURL;

		base.Start();

		ButtonCloseDelegate += () =>
		{
			gameObject.SetActive(false);
			if (eventClose != null)
			{
				eventClose();
			}
		};
	}

	/// <summary>
	/// Links in the page stay inside it.
	/// </summary>
	public override void OnClickWebView(string msg)
	{
	}
}
