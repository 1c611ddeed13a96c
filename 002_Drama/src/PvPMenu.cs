using UnityEngine;

/// <summary>
/// The PvP page of the sortie window: its buttons, which the window wires up and the defense-setting
/// tutorial points at.
/// </summary>
public class PvPMenu : MonoBehaviour
{
	/// <summary>防衛設定ボタン</summary>
	public UIEventListener m_defense_button;
}
