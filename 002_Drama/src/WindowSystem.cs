using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window frame: title, frame sprite, close buttons, and the open/close cycle. Open shows it, reports
/// it opened (by its content's name, else its own), and calls OnOpen then OpenedDelegate; Close calls
/// OnClose and, unless OnClose left a step running in m_Proc (an animation to wait for), Closing at
/// once, which hides it and calls ClosedDelegate. Open windows take the device's back key, newest first:
/// AndroidBackKeyDelegate if set, else the default action, a press of the close button.
/// </summary>
public class WindowSystem : MonoBehaviour
{
	private static List<WindowSystem> s_open = new List<WindowSystem>();

	public UILabel m_title_label = null;
	public UISprite m_window_sprite = null;
	public UIEventListener[] m_CloseButtons = new UIEventListener[0];

	protected Procedure m_Proc = new Procedure();

	private WindowContentBase m_content = null;
	private bool m_enable_close_button = true;
	private bool m_is_open = false;

	public System.Action OpenedDelegate { get; set; }
	public System.Action ClosedDelegate { get; set; }
	public System.Action AndroidBackKeyDelegate { get; set; }

	/// <summary>
	/// Runs when the close button closes the window.
	/// </summary>
	public System.Action<GameObject> CloseButtonDelegate { get; set; }

	/// <summary>
	/// The wall behind the window: shown dimming what is behind, and taking the touches meant for it.
	/// </summary>
	public GameObject m_wall = null;

	public bool VisibleWall
	{
		set
		{
			UIWidget widget = m_wall == null ? null : m_wall.GetComponent<UIWidget>();
			if (widget != null) widget.enabled = value;
		}
	}

	public bool EnableWall
	{
		set
		{
			Collider col = m_wall == null ? null : m_wall.GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}

	public bool IsOpen { get { return m_is_open; } }

	/// <summary>
	/// True while the window is opening (its open runs within Open here).
	/// </summary>
	public bool IsOpening { get; private set; }

	public string TitleText
	{
		get { return m_title_label == null ? string.Empty : m_title_label.text; }
		set { if (m_title_label != null) m_title_label.text = value; }
	}

	public UISprite WindowSprite { get { return m_window_sprite; } }

	public bool EnableCloseButton
	{
		get { return m_enable_close_button; }
		set
		{
			m_enable_close_button = value;
			foreach (UIEventListener button in m_CloseButtons)
			{
				if (button == null) continue;
				Collider col = button.GetComponent<Collider>();
				if (col != null) col.enabled = value;
			}
		}
	}

	protected virtual void Awake()
	{
		foreach (UIEventListener button in m_CloseButtons)
			if (button != null) button.onClick = OnClickClose;
	}

	protected virtual void Update()
	{
		m_Proc.Execute();
	}

	protected virtual void OnDestroy()
	{
		s_open.Remove(this);
	}

	/// <summary>
	/// Takes a content's title, size and close-button setting, and lets the content hear the frame's
	/// open and close.
	/// </summary>
	public void SetSize(WindowContentBase content)
	{
		m_content = content;
		TitleText = content.WindowTitle;
		if (m_window_sprite != null)
		{
			m_window_sprite.width = (int)content.WindowSize.x;
			m_window_sprite.height = (int)content.WindowSize.y;
		}
		EnableCloseButton = content.EnableXButton;
	}

	public virtual void Open()
	{
		if (m_is_open) return;
		IsOpening = true;
		GameObject target = m_content != null ? m_content.gameObject : gameObject;
		target.SetActive(true);
		gameObject.SetActive(true);
		ButtonClickTextFinder.setOpenWindow(target.name);
		m_is_open = true;
		s_open.Remove(this);
		s_open.Add(this);
		OnOpen();
		if (OpenedDelegate != null) OpenedDelegate();
		IsOpening = false;
	}

	public virtual void Close()
	{
		if (!m_is_open) return;
		m_is_open = false;
		s_open.Remove(this);
		m_Proc.Func = null;
		OnClose();
		if (m_Proc.Func == null) Closing();
	}

	protected virtual void OnOpen() { }

	protected virtual void OnClose() { }

	/// <summary>
	/// The end of a close: the window hides and the closed delegate runs.
	/// </summary>
	protected void Closing()
	{
		m_Proc.Func = null;
		if (m_content != null) m_content.gameObject.SetActive(false);
		if (ClosedDelegate != null) ClosedDelegate();
	}

	/// <summary>
	/// The close (×) button.
	/// </summary>
	protected virtual void OnClickClose(GameObject go)
	{
		if (!m_enable_close_button) return;
		SeManager.PlayCancel();
		Close();
		if (CloseButtonDelegate != null) CloseButtonDelegate(go);
	}

	protected virtual void OnAndroidBackKey_DefaultAction()
	{
		OnClickClose(gameObject);
	}

	/// <summary>
	/// Gives the back key to the newest open window; false when none is open.
	/// </summary>
	public static bool OnBackKey()
	{
		s_open.RemoveAll(w => w == null || !w.gameObject.activeInHierarchy);
		if (s_open.Count == 0) return false;
		WindowSystem top = s_open[s_open.Count - 1];
		if (top.AndroidBackKeyDelegate != null) top.AndroidBackKeyDelegate();
		else top.OnAndroidBackKey_DefaultAction();
		return true;
	}
}
