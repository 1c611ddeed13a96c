using System;
using UnityEngine;

/// <summary>
/// The formation editor's main panel: the current formation's header, the formation, placement
/// and victory condition lists, the name/quest/search inputs and the sort popup, the heading
/// slider, the attacker/defender side toggles, the mode toggles, the command buttons (each calls
/// the fleet set manager's command of the same name), a message line, a full-screen background that
/// closes what it covers, and a yes/no dialog. Messages go to the editor UI's message line, which
/// stays on screen while this panel is hidden for the ship info.
/// </summary>
public class EditMainUI : MonoBehaviour
{
	[SerializeField] private EditFormationListPart	m_current_formation;
	[SerializeField] private EditList				m_formation_list;
	[SerializeField] private EditList				m_placement_list;
	[SerializeField] private EditList				m_victory_cond_list;
	[SerializeField] private UIInput				m_new_formation_input;
	[SerializeField] private UIInput				m_quest_input;
	[SerializeField] private UIInput				m_search_input;
	[SerializeField] private UIPopupList			m_sort_popup;
	[SerializeField] private UISlider				m_direction_slider;
	[SerializeField] private UIToggle				m_atk_toggle;
	[SerializeField] private UIToggle				m_def_toggle;
	[SerializeField] private UIToggle				m_auto_align_toggle;
	[SerializeField] private UIToggle				m_victory_mode_toggle;
	[SerializeField] private UIToggle				m_sortie_area_toggle;
	[SerializeField] private EditBG					m_bg;
	[SerializeField] private EditDialog				m_dialog;

	[SerializeField] private UIEventListener		m_new_button;
	[SerializeField] private UIEventListener		m_load_button;
	[SerializeField] private UIEventListener		m_save_button;
	[SerializeField] private UIEventListener		m_write_button;
	[SerializeField] private UIEventListener		m_reload_button;
	[SerializeField] private UIEventListener		m_battle_button;
	[SerializeField] private UIEventListener		m_mark_atk_button;
	[SerializeField] private UIEventListener		m_mark_def_button;
	[SerializeField] private UIEventListener		m_delete_button;
	[SerializeField] private UIEventListener		m_rename_button;
	[SerializeField] private UIEventListener		m_copy_button;
	[SerializeField] private UIEventListener		m_paste_button;
	[SerializeField] private UIEventListener		m_next_button;
	[SerializeField] private UIEventListener		m_prev_button;
	[SerializeField] private UIEventListener		m_align_button;
	[SerializeField] private UIEventListener		m_cond_none_button;
	[SerializeField] private UIEventListener		m_cond_chara_all_button;

	private EditUI m_edit_ui;

	// Set while the code itself sets a toggle or the slider, so their handlers do not act on it.
	private bool m_setting;

	public EditFormationListPart CurrentFormation	{ get { return m_current_formation; } }
	public EditList FormationList					{ get { return m_formation_list; } }
	public EditList PlacementList					{ get { return m_placement_list; } }
	public EditList VictoryCondList					{ get { return m_victory_cond_list; } }
	public UIInput NewFormationInput				{ get { return m_new_formation_input; } }
	public UIInput QuestInput						{ get { return m_quest_input; } }
	public UIInput SearchInput						{ get { return m_search_input; } }
	public UIPopupList SortPopupLost				{ get { return m_sort_popup; } }

	private static EditFleetSetManager FleetSetMng
	{
		get { return EditMain.Instance.FleetSetMng; }
	}

	/// <summary>
	/// Hooks the controls up and closes everything that opens on demand.
	/// </summary>
	public void Load(EditUI edit_ui)
	{
		m_edit_ui = edit_ui;

		SetClick(m_new_button,		() => FleetSetMng.OnClick_NEW());
		SetClick(m_load_button,		() => FleetSetMng.OnClick_LOAD());
		SetClick(m_save_button,		() => FleetSetMng.OnClick_SAVE());
		SetClick(m_write_button,	() => FleetSetMng.WriteFormationData());
		SetClick(m_reload_button,	() => EditMain.Instance.Reload());
		SetClick(m_battle_button,	() => FleetSetMng.OnClick_BATTLE());
		SetClick(m_mark_atk_button,	() => FleetSetMng.OnClick_MARK_ATK());
		SetClick(m_mark_def_button,	() => FleetSetMng.OnClick_MARK_DEF());
		SetClick(m_delete_button,	() => FleetSetMng.OnClick_DELETE());
		SetClick(m_rename_button,	() => FleetSetMng.OnClick_RENAME());
		SetClick(m_copy_button,		() => FleetSetMng.OnClick_COPY());
		SetClick(m_paste_button,	() => FleetSetMng.OnClick_PASTE());
		SetClick(m_next_button,		() => FleetSetMng.OnClick_NEXT());
		SetClick(m_prev_button,		() => FleetSetMng.OnClick_PREV());
		SetClick(m_align_button,	() => FleetSetMng.OnClick_ALIGN());
		SetClick(m_cond_none_button, () => SetWholeVictoryCondition(VICTORY_CONDITION_TGT_TYPE.NONE));
		SetClick(m_cond_chara_all_button, () => SetWholeVictoryCondition(VICTORY_CONDITION_TGT_TYPE.CHARA_ALL));

		SetChange(m_direction_slider.onChange, () => FleetSetMng.ChangeDirection(m_direction_slider.value));
		SetChange(m_atk_toggle.onChange, () => { if (m_atk_toggle.value) FleetSetMng.SwitchAnchor(AD_TYPE.AD_A); });
		SetChange(m_def_toggle.onChange, () => { if (m_def_toggle.value) FleetSetMng.SwitchAnchor(AD_TYPE.AD_D); });
		SetChange(m_auto_align_toggle.onChange, () => EditMain.s_auto_align_on = m_auto_align_toggle.value);
		SetChange(m_victory_mode_toggle.onChange, () => SetVictoryMode(m_victory_mode_toggle.value));
		SetChange(m_sortie_area_toggle.onChange, () => EditMain.Instance.SetActiveBtlSortieArea(m_sortie_area_toggle.value));

		m_setting = true;
		m_auto_align_toggle.value = EditMain.s_auto_align_on;
		m_victory_mode_toggle.value = EditMain.Instance.m_victory_mode_on;
		m_sortie_area_toggle.value = false;
		m_setting = false;

		m_formation_list.Hide();
		m_placement_list.Hide();
		m_victory_cond_list.Hide();
		m_new_formation_input.gameObject.SetActive(false);
		m_dialog.Init();
		m_dialog.Hide();
		HideBG();
		HideMsg();
	}

	/// <summary>
	/// Shows the heading in degrees on the slider (0 to 360 as 0 to 1).
	/// </summary>
	public void SetDirection(float dir)
	{
		m_setting = true;
		m_direction_slider.value = dir / 360.0f;
		m_setting = false;
	}

	/// <summary>
	/// Shows which side's start position the formation uses.
	/// </summary>
	public void CheckedAdToggle(AD_TYPE ad)
	{
		m_setting = true;
		m_atk_toggle.value = (ad == AD_TYPE.AD_A);
		m_def_toggle.value = (ad == AD_TYPE.AD_D);
		m_setting = false;
	}

	public void HideMsg()
	{
		m_edit_ui.HideMsg();
	}

	public void ShowBG()
	{
		m_bg.Show();
	}

	public void HideBG()
	{
		m_bg.Init();
		m_bg.Hide();
	}

	/// <summary>
	/// A touch on the background runs the action and closes the background; it replaces the
	/// previous action.
	/// </summary>
	public void RegistBgAction(Action action)
	{
		m_bg.Init();
		m_bg.touch_event += () =>
		{
			HideBG();
			action();
		};
	}

	/// <summary>
	/// Asks a yes/no question; the dialog closes before the answer's action runs.
	/// </summary>
	public void ShowDialog(string msg, Action ok_action, Action no_action)
	{
		m_dialog.Init();
		m_dialog.SetMsg(msg);
		m_dialog.ok_event += () =>
		{
			m_dialog.Hide();
			if (ok_action != null) ok_action();
		};
		m_dialog.no_event += () =>
		{
			m_dialog.Hide();
			if (no_action != null) no_action();
		};
		m_dialog.Show();
	}

	private void SetVictoryMode(bool mode_on)
	{
		EditMain.Instance.m_victory_mode_on = mode_on;
		if (mode_on)
		{
			FleetSetMng.ShowVictoryConditionList();
		}
		else
		{
			m_victory_cond_list.Hide();
			m_edit_ui.VictoryCond.Hide();
		}
	}

	// The conditions that name no ship (the whole fleet, every soldier).
	private void SetWholeVictoryCondition(VICTORY_CONDITION_TGT_TYPE tgt_type)
	{
		FleetSetMng.SetVictoryCondition(tgt_type, -1, -1);
		FleetSetMng.ShowVictoryConditionList();
	}

	private void SetClick(UIEventListener button, Action action)
	{
		if (button != null)
		{
			button.onClick = (go) => action();
		}
	}

	private void SetChange(System.Collections.Generic.List<EventDelegate> on_change, Action action)
	{
		EventDelegate.Add(on_change, () =>
		{
			if (!m_setting) action();
		});
	}
}
