using System;
using UnityEngine;

/// <summary>
/// The PvP page of the sortie window: the attack button (choose the fleet that attacks) and the
/// defense button (choose the heroes that defend the ships against other players), which the window
/// wires up and the defense-setting tutorial points at.
/// </summary>
public class PvPMenu : MonoBehaviour
{
	/// <summary>攻撃編成ボタン</summary>
	public UIEventListener m_attack_button;
	/// <summary>防衛設定ボタン</summary>
	public UIEventListener m_defense_button;

	public Action eventAttack;
	public Action eventDefense;

	void Awake()
	{
		m_attack_button.onClick = OnClickAttack;
		m_defense_button.onClick = OnClickDefense;
	}

	/// <summary>
	/// The button of the mode shown is off, the other on.
	/// </summary>
	public void SetDefense(bool is_defense)
	{
		SetEnabled(m_attack_button, is_defense);
		SetEnabled(m_defense_button, !is_defense);
	}

	private static void SetEnabled(UIEventListener button, bool enabled)
	{
		UIButton ui_button = button.GetComponent<UIButton>();
		if (ui_button != null)
		{
			ui_button.isEnabled = enabled;
		}
	}

	private void OnClickAttack(GameObject go)
	{
		SeManager.PlaySelect();
		if (eventAttack != null)
		{
			eventAttack();
		}
	}

	private void OnClickDefense(GameObject go)
	{
		SeManager.PlaySelect();
		if (eventDefense != null)
		{
			eventDefense();
		}
	}
}
