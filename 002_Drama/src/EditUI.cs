using UnityEngine;

/// <summary>
/// The formation editor's UI: the main panel, the ship info panel shown in place of it, the
/// selected ship's menu, the victory condition panel and a message line. Init hands the cameras'
/// touches (taps, presses, drags that hit no UI) to the fleet set manager.
/// </summary>
public class EditUI : MonoBehaviour
{
	[SerializeField] private EditMainUI			m_main;
	[SerializeField] private EditInfoUI			m_info;
	[SerializeField] private EditShipUI			m_ship;
	[SerializeField] private EditVictoryCondUI	m_victory_cond;
	[SerializeField] private UILabel			m_message;

	public EditMainUI Main					{ get { return m_main; } }
	public EditInfoUI Info					{ get { return m_info; } }
	public EditShipUI Ship					{ get { return m_ship; } }
	public EditVictoryCondUI VictoryCond	{ get { return m_victory_cond; } }

	public void Load()
	{
		m_main.Load(this);
		m_info.Load();
		m_ship.Load();
		m_victory_cond.Load();
		SetInfoMode(false);
		HideMsg();
	}

	public void Init()
	{
		EditMain main = EditMain.Instance;
		SetTapEvent(main.MainCamera, main.FleetSetMng);
		SetTapEvent(main.InfoCamera, main.FleetSetMng);
	}

	public void SetActive(bool is_active)
	{
		gameObject.SetActive(is_active);
	}

	/// <summary>
	/// The ship info panel replaces the main panel, and the ship's menu and the victory condition
	/// panel close.
	/// </summary>
	public void SetInfoMode(bool mode_on)
	{
		m_main.gameObject.SetActive(!mode_on);
		m_info.gameObject.SetActive(mode_on);
		m_ship.Hide();
		m_victory_cond.Hide();
	}

	public void ShowInfo(string msg)
	{
		ShowMsg(msg, Color.white);
	}

	public void ShowWarn(string msg)
	{
		ShowMsg(msg, Color.yellow);
	}

	public void ShowError(string msg)
	{
		ShowMsg(msg, Color.red);
	}

	public void HideMsg()
	{
		m_message.text = string.Empty;
		m_message.gameObject.SetActive(false);
	}

	private void ShowMsg(string msg, Color color)
	{
		m_message.text = msg;
		m_message.color = color;
		m_message.gameObject.SetActive(true);
	}

	private static void SetTapEvent(EditCamera edit_camera, EditFleetSetManager fleet)
	{
		if (edit_camera == null || edit_camera.m_tap_manager == null)
		{
			return;
		}
		SimTapManager tap = edit_camera.m_tap_manager;
		tap.onTapEvent = fleet.OnTap;
		tap.onPressEvent = fleet.OnPress;
		tap.onDragMoveEvent = fleet.OnDragMove;
		tap.onDragEndEvent = fleet.OnDragEnd;
		tap.onLongPressEvent = fleet.OnLongPress;
	}
}
