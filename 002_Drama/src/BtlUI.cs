using UnityEngine;

/// <summary>
/// Root of the battle UI (BattleUIRoot.prefab): the start and enemy-select buttons, the auto and
/// give-up buttons with the give-up dialog, the win banner, and its parts (cannon buttons, hero
/// buttons, clock, news, fleet gauges, cannon target, touch handling) that it inits and runs.
/// </summary>
public class BtlUI : MonoBehaviour
{
	public static BtlUI Instance { get; private set; }

	public UIShipCommand shipCommand;
	public UIShipSelector shipSelector;
	public BtlCannonTargetManager cannonTargetMng;
	public UIBtlTouchOperator touchOperator;
	public UIDefeatInfo defeatInfo;
	public UITimeKeeper timeKeeper;
	public UIShipLife[] m_ship_life = new UIShipLife[0];

	public UIButton m_start_btn;			// quest: starts the battle
	public UIButton m_select_btn;			// PvP: takes the enemy shown
	public UIButton m_skill_play_button;	// fires the aimed skill
	public UIButton m_auto_btn;
	public UIButton m_end_btn;				// give up
	public UIButton m_menu_btn;				// opens the battle menu
	public UILabel m_achive_label;			// victory condition, shown before the battle
	public GameObject m_hud;				// every part that fades out at the end
	public GameObject m_win_obj;			// win banner
	public GameObject m_giveup_dialog;
	public UIButton m_giveup_yes;
	public UIButton m_giveup_no;

	public bool m_is_giveup_open;

	private BtlUIComponent[] m_components = new BtlUIComponent[0];

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Sets the UI up for the loaded battle.
	/// </summary>
	public void Init()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		m_is_giveup_open = false;
		SetActive(m_win_obj, false);
		SetActive(m_giveup_dialog, false);
		SetActive(m_hud, true);
		SetButton(m_start_btn, OnClickStart);
		SetButton(m_select_btn, OnClickSelect);
		SetButton(m_skill_play_button, OnClickSkillPlay);
		SetButton(m_auto_btn, OnClickAuto);
		SetButton(m_end_btn, OnClickEnd);
		SetButton(m_menu_btn, OnClickMenu);
		SetButton(m_giveup_yes, OnClickGiveUpYes);
		SetButton(m_giveup_no, OnClickGiveUpNo);
		if (m_start_btn != null) { m_start_btn.gameObject.SetActive(false); }
		if (m_select_btn != null) { m_select_btn.gameObject.SetActive(btl_main.IsPvPBattle()); }
		if (m_skill_play_button != null) { m_skill_play_button.gameObject.SetActive(false); }
		if (m_achive_label != null) { m_achive_label.gameObject.SetActive(true); }

		for (int i = 0; i < m_ship_life.Length; ++i)
		{
			if (m_ship_life[i] != null) { m_ship_life[i].m_pl_idx = i; }
		}

		m_components = GetComponentsInChildren<BtlUIComponent>(true);
		foreach (BtlUIComponent comp in m_components)
		{
			comp.Init();
		}

		if (btl_main.IsPvPBattle())
		{
			// The enemy shown is taken when the pick time runs out or the select button is hit.
			btl_main.m_game_param.m_is_wait_timer_start = true;
		}
	}

	public void Exec()
	{
		foreach (BtlUIComponent comp in m_components)
		{
			if (comp != null) { comp.Exec(); }
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (m_skill_play_button != null)
		{
			bool show = btl_main.m_skill_manager.IsSkillStopMode();
			if (m_skill_play_button.gameObject.activeSelf != show) { m_skill_play_button.gameObject.SetActive(show); }
		}
		// In auto play, and in the intro's battles (whose lessons never send them), the heroes go
		// into the fight on their own.
		if (btl_main.m_mode == BATTLE_MODE.BATTLE && (btl_main.m_auto_mode == AUTO_MODE.ON || !TutorialManager.IsIntroDone) && !btl_main.IsTimerStarted())
		{
			AllAttack();
		}
	}

	private static void SetActive(GameObject obj, bool flag)
	{
		if (obj != null) { obj.SetActive(flag); }
	}

	private static void SetButton(UIButton button, UIEventListener.VoidDelegate on_click)
	{
		if (button != null)
		{
			UIEventListener.Get(button.gameObject).onClick = on_click;
		}
	}

	//==========================================================================
	// steps

	/// <summary>
	/// The intro plays: no start button yet.
	/// </summary>
	public void SetIntroBtlButton()
	{
		if (m_start_btn != null) { m_start_btn.gameObject.SetActive(false); }
	}

	/// <summary>
	/// Before the battle: the start button (quests) waits for the player.
	/// </summary>
	public void SetWaitBtlButton()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		bool show = !btl_main.IsPvPBattle() && !btl_main.m_game_param.m_is_battle_wait_timer_start;
		if (m_start_btn != null) { m_start_btn.gameObject.SetActive(show); }
	}

	private void OnClickStart(GameObject go)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main.m_mode != BATTLE_MODE.QUEST_BATTLE_WAIT || btl_main.m_game_param.m_is_battle_wait_timer_start)
		{
			return;
		}
		btl_main.PushBattleStartButton();
		// PushBattleStartButton shows the wait buttons again before the countdown starts.
		if (m_start_btn != null) { m_start_btn.gameObject.SetActive(false); }
	}

	private void OnClickSelect(GameObject go)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main.m_mode == BATTLE_MODE.PVP_SELECT_ENEMY)
		{
			btl_main.m_game_param.m_is_wait_end = true;
		}
	}

	private void OnClickSkillPlay(GameObject go)
	{
		SkillManager skill = BtlMain.GetBtlMain().m_skill_manager;
		if (skill.IsSkillStopMode() && skill.m_stop_skill_hero != null)
		{
			touchOperator.TapChara(skill.m_stop_skill_hero, true);
		}
	}

	private void OnClickAuto(GameObject go)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		bool on = btl_main.m_auto_mode != AUTO_MODE.ON;
		btl_main.m_auto_mode = on ? AUTO_MODE.ON : AUTO_MODE.OFF;
		btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).SetAutoMode(on);
	}

	private void OnClickEnd(GameObject go)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main.m_mode <= BATTLE_MODE.BATTLE)
		{
			OpenGiveUpDialog();
		}
	}

	private void OnClickMenu(GameObject go)
	{
		UIBattleMenu.Open();
	}

	/// <summary>
	/// The all-attack command (as if the player hit all-attack).
	/// </summary>
	public void AllAttack()
	{
		if (touchOperator != null)
		{
			touchOperator.SetAllAttack();
		}
	}

	public void SetBtlEndButtonState(bool flag)
	{
		if (m_end_btn != null) { m_end_btn.isEnabled = flag; }
	}

	public void SetAutoButtonState(bool flag)
	{
		if (m_auto_btn != null) { m_auto_btn.isEnabled = flag; }
	}

	/// <summary>
	/// Shows the win banner.
	/// </summary>
	public void SetWinComplete()
	{
		if (m_win_obj != null)
		{
			m_win_obj.SetActive(true);
			PlayTween(m_win_obj);
		}
	}

	/// <summary>
	/// A facility with a reward broke: the news says what was won.
	/// </summary>
	public void OnShipObjBroken(ShipObject obj)
	{
		if (obj == null || defeatInfo == null)
		{
			return;
		}
		RecoverData data = DataTableManager.GetData<RecoverData>((int)obj.m_cl_ship_obj_data.recover_data);
		if (data != null)
		{
			defeatInfo.SetText(string.Format("{0} +{1}", data.rc_type, (int)data.val));
		}
	}

	//==========================================================================
	// give up

	/// <summary>
	/// Opens the give-up dialog. During the battle "yes" gives up; once the battle is over either
	/// button only closes it. The loss that follows a give-up does not ask again.
	/// </summary>
	public void OpenGiveUpDialog()
	{
		if (BtlMain.GetBtlMain().m_game_param.m_is_give_up)
		{
			return;
		}
		m_is_giveup_open = true;
		SetActive(m_giveup_dialog, true);
	}

	private void OnClickGiveUpYes(GameObject go)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (!btl_main.m_game_param.m_is_end)
		{
			btl_main.m_game_param.SetGiveUp();
		}
		CloseGiveUpDialog();
	}

	private void OnClickGiveUpNo(GameObject go)
	{
		CloseGiveUpDialog();
	}

	private void CloseGiveUpDialog()
	{
		m_is_giveup_open = false;
		SetActive(m_giveup_dialog, false);
	}

	/// <summary>
	/// Closes the give-up dialog and the battle menu.
	/// </summary>
	public void CloseDlialog()
	{
		CloseGiveUpDialog();
		UIBattleMenu.CloseWindow();
	}

	public void ReleaseTapEvent()
	{
		if (touchOperator != null)
		{
			touchOperator.ReleaseTapEvent();
		}
	}

	//==========================================================================
	// statics

	/// <summary>
	/// Hides the battle HUD at the end of the battle.
	/// </summary>
	public static void FadeOut()
	{
		if (Instance != null && Instance.m_hud != null)
		{
			Instance.m_hud.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the tweens of a message from their start.
	/// </summary>
	public static void PlayMsgTween(GameObject obj)
	{
		PlayTween(obj);
	}

	public static void PlayTween(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		foreach (UITweener tween in obj.GetComponentsInChildren<UITweener>(true))
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
}
