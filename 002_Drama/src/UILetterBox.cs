using UnityEngine;

/// <summary>
/// The black bars above and below the drama's picture. A drama played over a scene without its
/// letter box (tutorials) hides them.
/// </summary>
public class UILetterBox : MonoBehaviour
{
	[SerializeField] private UISprite m_top;
	[SerializeField] private UISprite m_bottom;

	public bool IsVisible { get; private set; }

	void Awake()
	{
		IsVisible = true;
	}

	public void SetVisible(bool visible)
	{
		IsVisible = visible;
		m_top.gameObject.SetActive(visible);
		m_bottom.gameObject.SetActive(visible);
	}
}
