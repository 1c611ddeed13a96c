/*
 * Opens the options dialog with a BGM toggle and an SE toggle. CreateAndOpen builds the window
 * from its prefab, sets the title, hooks the two buttons and writes the labels before opening.
 * Each click flips its flag in OptionContext, calls CriAtomWrapper.SetCurrentVolume and rewrites
 * the labels.
 */
using UnityEngine;

/// <summary>
/// The options: background music and sound effects switched on or off; a change is kept in the
/// option settings and heard at once.
/// </summary>
public class OptionWindow : WindowContentBase
{
	const string PATH = "Assets/Resources/Prefabs/Interfaces/Option/option_01.prefab";

	[SerializeField] private UIEventListener	m_bgm_button;
	[SerializeField] private UILabel			m_bgm_label;
	[SerializeField] private UIEventListener	m_se_button;
	[SerializeField] private UILabel			m_se_label;

	public static OptionWindow CreateAndOpen()
	{
		OptionWindow window = WindowBase.Create<OptionWindow>(PATH, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		window.m_window.TitleText = Localization.Get("SIM_UI_OPTION");
		window.m_bgm_button.onClick = window.OnClickBgm;
		window.m_se_button.onClick = window.OnClickSe;
		window.ShowSettings();
		window.Open();
		return window;
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// Each CreateAndOpen builds a new window, so a closed one is destroyed rather than kept.
		DestroyWindow();
	}

	private void OnClickBgm(GameObject go)
	{
		OptionContext.enableBGM = !OptionContext.enableBGM;
		Apply();
	}

	private void OnClickSe(GameObject go)
	{
		OptionContext.enableSE = !OptionContext.enableSE;
		Apply();
		// Played after Apply, so the new SE setting is already in effect when the sound starts.
		SeManager.PlaySelect();
	}

	private void Apply()
	{
		CriAtomWrapper.SetCurrentVolume();
		ShowSettings();
	}

	private void ShowSettings()
	{
		m_bgm_label.text = "BGM " + (OptionContext.enableBGM ? "ON" : "OFF");
		m_se_label.text = "SE " + (OptionContext.enableSE ? "ON" : "OFF");
	}
}
