using UnityEngine;

/// <summary>
/// The picture book web page over the island (NetworkContext.pictureBookURL); its close button hides it and
/// calls eventClose.
/// </summary>
public class PictureBookWebView : ActionWebView
{
	public System.Action eventClose;

	protected override void Start()
	{
		// The address is set before base.Start, which loads it.
		m_URL = NetworkContext.pictureBookURL;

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
