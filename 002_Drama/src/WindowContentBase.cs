using UnityEngine;

/// <summary>
/// The content of a window (a dialog, an info window...): it sits in a WindowSystem frame (m_window),
/// gives the frame its title, size and close-button setting (SetWindow), and hears it open and close
/// through OnOpend and OnClosed. A content placed active in a scene opens by itself unless
/// m_open_default is cleared; one made by Create waits for Open, hidden from its Start on.
/// </summary>
public class WindowContentBase : WindowBase
{
	public WindowSystem m_window = null;

	[SerializeField]
	protected string m_window_title = string.Empty;
	[SerializeField]
	protected Vector2 m_window_size = new Vector2(600f, 400f);
	[SerializeField]
	protected bool m_enable_x_button = true;

	protected bool m_open_default = true;

	public string WindowTitle { get { return m_window_title; } }
	public Vector2 WindowSize { get { return m_window_size; } }
	public bool EnableXButton { get { return m_enable_x_button; } }

	protected virtual void Awake()
	{
		m_open_default = true;
		if (m_window != null) SetWindow(m_window);
	}

	protected virtual void Start()
	{
		if (m_window == null || m_window.IsOpen) return;
		if (m_open_default) Open();
		// Not opened in the frame it was made in: it waits for Open out of sight (Open shows it again).
		else gameObject.SetActive(false);
	}

	/// <summary>
	/// A content made by Create does not open by itself: it waits for Open. Until its Start it stays
	/// active, so what sets it up before Open can start its coroutines.
	/// </summary>
	public void WaitForOpen()
	{
		m_open_default = false;
	}

	public void SetTitle(string title)
	{
		m_window_title = title;
		if (m_window != null) m_window.TitleText = title;
	}

	protected void SetWindow(WindowSystem window)
	{
		m_window = window;
		if (window == null) return;
		window.SetSize(this);
		window.OpenedDelegate = OnOpend;
		window.ClosedDelegate = OnClosed;
	}

	public virtual void Open()
	{
		m_window.Open();
	}

	public virtual void Close()
	{
		m_window.Close();
	}

	/// <summary>
	/// Removes the window (content and frame) from the UI.
	/// </summary>
	public virtual void DestroyWindow()
	{
		if (UIManager.IsExist(gameObject)) UIManager.DestroyUIObject(gameObject);
		else Destroy(gameObject);
	}

	protected virtual void OnOpend() { }

	protected virtual void OnClosed() { }

	protected virtual void OnReplied(WindowResponse.Reply rep) { }
}
