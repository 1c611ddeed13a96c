using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debug overlay: an IMGUI page host on the resident object. Closed, it shows one "DEBUG"
/// button; open, the top page lists the debug pages by name, and a page shows a "Back" button that
/// returns to its PrevState while the page draws itself. Changing pages calls End on the page left
/// and Begin on the page entered. The log view page needs a DebugLogView, so one is added here
/// when none exists.
/// </summary>
public class DebugManager : SingletonBase<DebugManager>
{
	public const string OPEN_BUTTON = "DEBUG";
	public const string CLOSE_BUTTON = "Close";
	public const string BACK_BUTTON = "Back";

	private const float BTN_W = 160f;
	private const float BTN_H = 50f;
	private const float BTN_SPACE = 10f;

	private DebugState m_state = DebugState.Close;

	/// <summary>
	/// The pages by their state, in DebugState order for the top page.
	/// </summary>
	private SortedDictionary<DebugState, AbstractDebugMenu> m_menus = new SortedDictionary<DebugState, AbstractDebugMenu>();

	public DebugState State
	{
		get { return m_state; }
	}

	protected override void OnSingletonAwake()
	{
		if (SingletonBase<DebugLogView>.Instance == null)
		{
			gameObject.AddComponent<DebugLogView>();
		}
		AddMenu(new DebugBtlMenu());
		AddMenu(new DebugLogViewMenu());
		AddMenu(new DebugABTestMenu());
	}

	private void AddMenu(AbstractDebugMenu menu)
	{
		m_menus[menu.ThisState()] = menu;
	}

	/// <summary>
	/// Leaves the current page (End) and enters the next (Begin); Top and Close are no pages.
	/// </summary>
	public void ChangeState(DebugState next)
	{
		if (next == m_state)
		{
			return;
		}
		AbstractDebugMenu menu;
		if (m_menus.TryGetValue(m_state, out menu))
		{
			menu.End();
		}
		m_state = next;
		if (m_menus.TryGetValue(m_state, out menu))
		{
			menu.Begin();
		}
	}

	private void OnGUI()
	{
		if (m_state == DebugState.Close)
		{
			if (GUI.Button(GetRect(GUIScaler.BASE_WIDTH - BTN_W - BTN_SPACE, BTN_SPACE, BTN_W, BTN_H), OPEN_BUTTON))
			{
				ChangeState(DebugState.Top);
			}
			return;
		}

		if (m_state == DebugState.Top)
		{
			float y = BTN_SPACE;
			foreach (AbstractDebugMenu page in m_menus.Values)
			{
				if (GUI.Button(GetRect(BTN_SPACE, y, BTN_W * 2f, BTN_H), page.GetMenuName()))
				{
					ChangeState(page.ThisState());
				}
				y += BTN_H + BTN_SPACE;
			}
			if (GUI.Button(GetRect(GUIScaler.BASE_WIDTH - BTN_W - BTN_SPACE, BTN_SPACE, BTN_W, BTN_H), CLOSE_BUTTON))
			{
				ChangeState(DebugState.Close);
			}
			return;
		}

		AbstractDebugMenu menu;
		if (!m_menus.TryGetValue(m_state, out menu))
		{
			// A state with no page here (System, Sim, Map, Tool, Tutorial) goes back to the top.
			ChangeState(DebugState.Top);
			return;
		}
		menu.OnGUI();
		if (GUI.Button(GetRect(GUIScaler.BASE_WIDTH - BTN_W - BTN_SPACE, GUIScaler.BASE_HEIGHT - BTN_H - BTN_SPACE, BTN_W, BTN_H), BACK_BUTTON))
		{
			ChangeState(menu.PrevState());
		}
	}

	protected override void OnSingletonDestroy()
	{
		AbstractDebugMenu menu;
		if (m_menus.TryGetValue(m_state, out menu))
		{
			menu.End();
		}
	}

	/// <summary>
	/// A rect laid out on the debug base screen (960x640), scaled to the real one.
	/// </summary>
	public Rect GetRect(float x, float y, float width, float height)
	{
		return GUIScaler.Instance.GetRect(x, y, width, height);
	}

	/// <summary>
	/// One cell of a grid that divides the screen into screen_width columns and screen_height rows:
	/// cell (x, y). With a 4 by 8 grid on 1136x640, cell (1, 2) is (284, 160, 284, 80).
	/// </summary>
	public Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y)
	{
		return GetRectBasedOnScreenSize(screen_width, x, screen_height, y, 1f, 1f);
	}

	/// <summary>
	/// As above, spanning width columns and height rows from cell (x, y).
	/// </summary>
	public Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y, float width, float height)
	{
		float cell_w = Screen.width / screen_width;
		float cell_h = Screen.height / screen_height;
		return new Rect(cell_w * x, cell_h * y, cell_w * width, cell_h * height);
	}
}
