using System;
using UnityEngine;

/// <summary>
/// The picture help a drama shows (EXPLANATION): help pictures one after another on the drama
/// panel; a tap turns to the next one, and the tap on the last one closes it.
/// </summary>
public class PictureExplanation : MonoBehaviour
{
	/// <summary>
	/// Folder of the help pictures named by the HelpExplainTex table.
	/// </summary>
	public const string TEXTURE_PATH = "Assets/Download/Textures/Explanation/";

	[SerializeField] private UITexture m_picture;
	[SerializeField] private UILabel m_page;
	[SerializeField] private UIEventListener m_next;

	public event Action eventClosed;

	private string[] m_names = new string[0];
	private int m_index = 0;
	private bool m_closed = false;

	public static PictureExplanation Create()
	{
		GameObject go = UIManager.Create(CUIPrefabName.TUTORIAL_EXPLANATION, PANEL_TYPE.UI_DRAMA, UIAnchor.Side.Center, null);
		return go.GetComponent<PictureExplanation>();
	}

	void Awake()
	{
		m_next.onClick = OnClickNext;
	}

	void Update()
	{
		// With nothing to show it closes on its first frame, after the caller has subscribed.
		if (!m_closed && m_index >= m_names.Length)
		{
			Close();
		}
	}

	public void SetPictures(string[] names)
	{
		m_names = names ?? new string[0];
		m_index = 0;
		Show();
	}

	private void Show()
	{
		if (m_index >= m_names.Length)
		{
			return;
		}
		m_picture.mainTexture = (Texture)ResourceLoader.Load(TEXTURE_PATH + m_names[m_index] + ".png");
		m_page.text = (m_index + 1).ToString() + "/" + m_names.Length.ToString();
	}

	private void OnClickNext(GameObject go)
	{
		if (m_closed)
		{
			return;
		}
		SeManager.PlaySelect();
		++m_index;
		if (m_index < m_names.Length)
		{
			Show();
		}
		else
		{
			Close();
		}
	}

	private void Close()
	{
		m_closed = true;
		if (eventClosed != null)
		{
			eventClosed();
			eventClosed = null;
		}
		UIManager.DestroyUIObject(gameObject);
	}
}
