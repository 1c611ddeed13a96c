using UnityEngine;

/// <summary>
/// The menu of the selected ship in the formation editor: its name, and buttons to remove it, show
/// its info, or change it for another placement.
/// </summary>
public class EditShipUI : MonoBehaviour
{
	[SerializeField] private UILabel			m_name;
	[SerializeField] private UIEventListener	m_delete_button;
	[SerializeField] private UIEventListener	m_info_button;
	[SerializeField] private UIEventListener	m_change_button;

	private EditShipWrapper m_target;

	/// <summary>
	/// The ship the menu is open for (null when closed).
	/// </summary>
	public EditShipWrapper Target
	{
		get { return m_target; }
	}

	public void Load()
	{
		m_delete_button.onClick = (go) =>
		{
			Hide();
			EditMain.Instance.FleetSetMng.DeleteShip();
		};
		m_info_button.onClick = (go) =>
		{
			Hide();
			EditMain.Instance.FleetSetMng.ShowShipInfo();
		};
		m_change_button.onClick = (go) =>
		{
			Hide();
			EditMain.Instance.FleetSetMng.ChanageShip();
		};
		Hide();
	}

	public void Show(EditShipWrapper ship)
	{
		m_target = ship;
		m_name.text = ship.Name;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		m_target = null;
		gameObject.SetActive(false);
	}
}
