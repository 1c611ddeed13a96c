using UnityEngine;

/// <summary>
/// The PvP button of the island's and the map's menus: usable while PvP is switched on for the
/// game, it opens the sortie selection with the PvP menu; beside it the log button opens the log of
/// the battles against other players (PvPLogWindow).
/// </summary>
public class PvPButton : MonoBehaviour
{
	public UIButton m_pvp_button;
	public UIButton m_log_button;

	void Awake()
	{
		UIEventListener.Get(m_pvp_button.gameObject).onClick += OnClick;
		UIEventListener.Get(m_log_button.gameObject).onClick += OnClickLog;
	}

	void OnEnable()
	{
		m_pvp_button.isEnabled = GameFunction.IsEnabled(GameFunction.EnableType.PVP);
	}

	private void OnClick(GameObject go)
	{
		SeManager.PlaySelect();
		SortieSelectWindow.OpenPvP();
	}

	private void OnClickLog(GameObject go)
	{
		SeManager.PlaySelect();
		PvPLogWindow.CreateAndOpen();
	}
}
