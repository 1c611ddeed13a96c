using System;
using UnityEngine;

/// <summary>
/// Window after a won quest showing the ships it gave (questclear_ship_window). Its OK button
/// closes it; the closed callback then answers Accept, unless it was closed without callback.
/// </summary>
public class MapShipGotWindow : WindowContentBase
{
	public UIEventListener	m_ok_button;	// UIButton whose tween target is the button's sprite
	public UIGrid			m_ship_grid;
	public UILabel			m_message;

	private static MapShipGotWindow s_instance;

	private Action<WindowResponse.Reply>	m_closed;
	private Action							m_opened;
	private bool							m_is_opened;

	public static MapShipGotWindow Instance { get { return s_instance; } }

	public static MapShipGotWindow Open(int[] ship_ids, Action<WindowResponse.Reply> closed)
	{
		MapShipGotWindow w = WindowBase.Create<MapShipGotWindow>(CUIPrefabName.QUESTCLEAR_SHIP_WINDOW, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "map_ship_got_window");
		w.m_closed = closed;
		w.SetShips(ship_ids);
		w.Open();
		return w;
	}

	/// <summary>
	/// Called once the window has opened; at once when it already has.
	/// </summary>
	public static void SetOpenedDelegate(Action opened)
	{
		if (s_instance == null)
		{
			return;
		}
		if (s_instance.m_is_opened)
		{
			opened();
			return;
		}
		s_instance.m_opened = opened;
	}

	public static GameObject GetOkButton()
	{
		return s_instance != null ? s_instance.m_ok_button.gameObject : null;
	}

	protected override void Awake()
	{
		base.Awake();
		s_instance = this;
		m_ok_button.onClick = OnClickOk;
	}

	private void SetShips(int[] ship_ids)
	{
		SetTitle(Localization.Get("MAP_SHIP_GOT_TITLE"));
		string names = string.Empty;
		foreach (int ship_id in ship_ids)
		{
			ShipIcon icon = ShipIcon.Create();
			icon.SetShip(ship_id, 0);
			icon.SetButtonStyle(false);
			icon.transform.parent = m_ship_grid.transform;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one;

			SvShipData data = BaseDataManager.GetSvShipData(ship_id);
			if (data != null)
			{
				names += (names.Length > 0 ? "\n" : string.Empty) + data.ship_name;
			}
		}
		m_ship_grid.repositionNow = true;
		m_message.text = string.Format(Localization.Get("MAP_SHIP_GOT_MESSAGE"), names);
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		m_is_opened = true;
		if (m_opened != null)
		{
			Action opened = m_opened;
			m_opened = null;
			opened();
		}
	}

	private void OnClickOk(GameObject go)
	{
		SeManager.PlaySelect();
		Close();
	}

	/// <summary>
	/// Closes the window without answering the closed callback.
	/// </summary>
	public void CloseWithoutCallback()
	{
		m_closed = null;
		Close();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		if (ReferenceEquals(s_instance, this))
		{
			s_instance = null;
		}
		base.DestroyWindow();

		if (m_closed != null)
		{
			Action<WindowResponse.Reply> closed = m_closed;
			m_closed = null;
			closed(WindowResponse.Reply.Accept);
		}
	}
}
