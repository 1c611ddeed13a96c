using UnityEngine;

/// <summary>
/// The victory condition panel of the formation editor, opened on a tapped ship, facility or
/// soldier in victory condition mode: it names the target and offers to set it as a condition or,
/// when it already is one, to remove it.
/// </summary>
public class EditVictoryCondUI : MonoBehaviour
{
	[SerializeField] private UILabel			m_name;
	[SerializeField] private UIEventListener	m_set_button;
	[SerializeField] private UIEventListener	m_delete_button;
	[SerializeField] private UIEventListener	m_close_button;

	public void Load()
	{
		m_set_button.onClick = (go) =>
		{
			Hide();
			EditMain.Instance.FleetSetMng.SetVictoryCondition();
		};
		m_delete_button.onClick = (go) =>
		{
			Hide();
			EditMain.Instance.FleetSetMng.DeleteVictoryCondition();
		};
		if (m_close_button != null)
		{
			m_close_button.onClick = (go) => Hide();
		}
		Hide();
	}

	public void Show(string target_name, bool is_set)
	{
		m_name.text = target_name;
		m_set_button.gameObject.SetActive(!is_set);
		m_delete_button.gameObject.SetActive(is_set);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
