/*
 * Runs the first battle tutorial, where each command name read from the drama script becomes a
 * small command object that drives the battle UI step by step. OnTutorialCommand maps the name to
 * a nested command class and stores it in m_current. The base class then updates that command
 * every frame and polls whether it is done or has ended. The commands share the tutorial's m_focus
 * and m_arrow objects, so a later command can reuse overlays that an earlier one left alive. The
 * order of commands in the script therefore matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialRTS1 : TutorialRTSBase
{
	/// <summary>
	/// Highlights the battle start button and finishes when the player taps it. The focus and arrow
	/// are created here, but they are positioned in the first m_proc step.
	/// </summary>
	private class TutorialRTS1_BattleStart : TutorialRTSCommandBase
	{
		public TutorialRTS1_BattleStart(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetBattleStartFocus;
		}

		private void SetBattleStartFocus()
		{
			GameObject gameObject = BtlUI.Instance.m_start_btn.gameObject;
			m_tutorial.m_arrow.SetTarget(gameObject.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));
			BoxCollider component = gameObject.GetComponent<BoxCollider>();
			// The focus area is twice the button collider, truncated to int. For example, a 120x50
			// collider gives 240x100. WaitBattleStart is the callback the focus is given for its
			// target.
			m_tutorial.m_focus.SetTarget(gameObject, (int)(component.size.x * 2f), (int)(component.size.y * 2f), Vector3.zero, WaitBattleStart);
			// Clearing Func makes this a one-shot setup. Nothing more runs until the focus
			// callback fires.
			m_proc.Func = null;
		}

		/// <summary>
		/// Passes the tap on to the button's own onClick handler, so the battle really starts, then
		/// destroys both overlays and marks the command done.
		/// </summary>
		private void WaitBattleStart(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			m_proc.Func = null;
			m_done = true;
		}
	}

	/// <summary>
	/// Stops the game, then refreshes the UI animation list and sets the animation time-scale flag.
	/// It is done as soon as it is constructed.
	/// </summary>
	private class TutorialRTS1_BattleStop1 : TutorialRTSCommandBase
	{
		public TutorialRTS1_BattleStop1(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			BtlFunc.SetGameStop();
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
			m_btl_main.m_ui_anim_time_scale.SetFlag(true);
			// Finishing in the constructor means the next command can follow on the same poll.
			m_done = true;
		}
	}

	/// <summary>
	/// Sets the game speed rate back to 1 and clears the flag that battle_stop1 set. Like
	/// battle_stop1, it finishes immediately.
	/// </summary>
	private class TutorialRTS1_BattleStop0 : TutorialRTSCommandBase
	{
		public TutorialRTS1_BattleStop0(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			BtlFunc.SetGameSpeedRate(1f);
			m_btl_main.m_ui_anim_time_scale.SetFlag(false);
			m_done = true;
		}
	}

	/// <summary>
	/// Points at the cannon command button with no focus callback. It marks itself done and leaves
	/// both overlays alive for whatever command comes next.
	/// </summary>
	private class TutorialRTS1_CannonUI : TutorialRTSCommandBase
	{
		public TutorialRTS1_CannonUI(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetCannonUIFocus;
		}

		private void SetCannonUIFocus()
		{
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
			GameObject gameObject = BtlUI.Instance.shipCommand.cannon_btn.gameObject;
			m_tutorial.m_arrow.SetTarget(gameObject.GetComponent<UIWidget>(), UIAnchor.Side.Top, new Vector3(0f, 20f, 0f));
			m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Top);
			BoxCollider component = gameObject.GetComponent<BoxCollider>();
			// With a 2.5x scale, a 40x40 collider gives a 100x100 focus area.
			m_tutorial.m_focus.SetTarget(gameObject, (int)(component.size.x * 2.5f), (int)(component.size.y * 2.5f), Vector3.zero, null);
			m_proc.Func = null;
			m_done = true;
		}
	}

	/// <summary>
	/// Frames the enemy ship at index 1 in 3D and marks itself done without destroying the
	/// overlays. The cannon_ship command relies on this, because it reuses m_focus and destroys it
	/// later.
	/// </summary>
	private class TutorialRTS1_CannonShipFocus : TutorialRTSCommandBase
	{
		private GameObject ship_box_col_obj;

		public TutorialRTS1_CannonShipFocus(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetCannonShipFocus;
		}

		private void SetCannonShipFocus()
		{
			// This requires the enemy player to have at least two ships.
			Ship ship = m_btl_main.GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship[1];
			m_tutorial.m_arrow.SetTarget_3D(ship.gameObject, new Vector3(0f, -5f, 0f));
			m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Bottom);
			BoxCollider boxCollider = (BoxCollider)ship.TapCollider.BaseCollider;
			ship_box_col_obj = boxCollider.gameObject;
			// The 3D focus takes two size pairs built from the tap collider. For example, a 2x1
			// collider gives (24, 40) with a +5 y offset, and then (24, 22).
			m_tutorial.m_focus.SetTarget_3D(ship_box_col_obj, (int)(boxCollider.size.x * 12f), (int)(boxCollider.size.y * 40f), new Vector3(0f, 5f, 0f), (int)(boxCollider.size.x * 12f), (int)(boxCollider.size.y * 22f), null);
			m_proc.Func = null;
			m_done = true;
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
		}
	}

	/// <summary>
	/// Waits for the player to tap the enemy ship. It has no setup step: the constructor does the
	/// work and uses the m_focus and m_arrow that cannon_ship_focus created, so that command must
	/// run first.
	/// </summary>
	private class TutorialRTS1_CannonShip : TutorialRTSCommandBase
	{
		private GameObject ship_box_col_obj;

		public TutorialRTS1_CannonShip(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_proc.Func = null;
			Ship ship = m_btl_main.GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship[1];
			BoxCollider boxCollider = (BoxCollider)ship.TapCollider.BaseCollider;
			ship_box_col_obj = boxCollider.gameObject;
			ship_box_col_obj.AddComponent<UIEventListener>();
			// The handler routes the tap to the touch operator as a normal battle tap.
			UIEventListener.Get(ship_box_col_obj).onClick += OnShipClick;
			m_tutorial.m_focus.SetTarget_3D(ship_box_col_obj, (int)(boxCollider.size.x * 12f), (int)(boxCollider.size.y * 40f), new Vector3(0f, 5f, 0f), (int)(boxCollider.size.x * 12f), (int)(boxCollider.size.y * 22f), WaitCannonShip);
		}

		private void OnShipClick(GameObject go)
		{
			BtlUI.Instance.touchOperator.OnClick();
			// It unsubscribes itself, so the tap is sent to the touch operator only once.
			UIEventListener.Get(ship_box_col_obj).onClick -= OnShipClick;
		}

		/// <summary>
		/// The callback replays the click on the object it receives. For the ship collider object
		/// this triggers OnShipClick. It then removes both overlays and finishes.
		/// </summary>
		private void WaitCannonShip(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	/// <summary>
	/// Runs every frame until hero 1's skill is ready. While it waits, hero ship button 1 is kept
	/// inactive and tutorial-locked, so the player cannot use it early.
	/// </summary>
	private class TutorialRTS1_HeroSkillWait : TutorialRTSCommandBase
	{
		public TutorialRTS1_HeroSkillWait(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_proc.Func = SetHeroSkillWait;
		}

		private void SetHeroSkillWait()
		{
			// This requires at least two hero ship buttons and at least two player heroes.
			UIBtlHeroShipButton uIBtlHeroShipButton = BtlUI.Instance.shipSelector.heroShipButtons[1];
			uIBtlHeroShipButton.IsActive = false;
			uIBtlHeroShipButton.m_tutorial_lock = true;
			CharaHero charaHero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[1];
			if (charaHero.m_skill_controller.IsSkillReady())
			{
				m_done = true;
			}
		}
	}

	/// <summary>
	/// Shortens hero 0's skill and wait timers to 0.1 so the skill is ready almost at once. It then
	/// polls until IsSkillReady reports true.
	/// </summary>
	private class TutorialRTS1_HeroSkillReload : TutorialRTSCommandBase
	{
		public TutorialRTS1_HeroSkillReload(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_proc.Func = SetHeroSkillWait;
			CharaHero charaHero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[0];
			// The controller is null-checked only here. The polling step reads it without a check.
			if (charaHero.m_skill_controller != null)
			{
				charaHero.m_skill_controller.m_skill_timer = 0.1f;
				charaHero.m_skill_controller.m_wait_timer = 0.1f;
			}
		}

		private void SetHeroSkillWait()
		{
			CharaHero charaHero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[0];
			if (charaHero.m_skill_controller.IsSkillReady())
			{
				m_done = true;
			}
		}
	}

	/// <summary>
	/// Releases the lock that hero_skill_wait put on hero ship button 1 and points at that button.
	/// Tapping it selects hero 1 through the touch operator, then finishes the command.
	/// </summary>
	private class TutorialRTS1_HeroSkill_1 : TutorialRTSCommandBase
	{
		private CharaHero m_skill_hero;

		private GameObject m_hero_ship_button;

		public TutorialRTS1_HeroSkill_1(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetHeroSkillFocus;
		}

		private void SetHeroSkillFocus()
		{
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
			m_skill_hero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[1];
			m_hero_ship_button = BtlUI.Instance.shipSelector.heroShipButtons[1].gameObject;
			UIBtlHeroShipButton uIBtlHeroShipButton = BtlUI.Instance.shipSelector.heroShipButtons[1];
			uIBtlHeroShipButton.IsActive = true;
			uIBtlHeroShipButton.m_tutorial_lock = false;
			BoxCollider component = m_hero_ship_button.GetComponent<BoxCollider>();
			// The arrow sits one collider height above the button. For example, a 60-high collider
			// puts it 60 units up.
			m_tutorial.m_arrow.SetTarget(m_hero_ship_button, new Vector3(0f, component.size.y, 0f));
			m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Top);
			m_tutorial.m_focus.SetTarget(m_hero_ship_button, (int)(component.size.x * 2.5f), (int)(component.size.y * 2.5f), Vector3.zero, WaitHeroSkill);
			m_hero_ship_button.AddComponent<UIEventListener>();
			UIEventListener.Get(m_hero_ship_button).onClick += OnHeroIconClick;
			m_proc.Func = null;
		}

		/// <summary>
		/// Taps hero 1 as a character through the touch operator, then removes itself so this
		/// happens only once.
		/// </summary>
		private void OnHeroIconClick(GameObject go)
		{
			BtlUI.Instance.touchOperator.TapChara(m_skill_hero, false);
			UIEventListener.Get(m_hero_ship_button).onClick -= OnHeroIconClick;
		}

		private void WaitHeroSkill(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			m_proc.Func = null;
			m_done = true;
		}
	}

	/// <summary>
	/// Points at the skill play button. A tap runs OnHeroIconClick, which taps hero 1 again and
	/// unsubscribes. The focus callback then forwards the click, removes the overlays and finishes.
	/// </summary>
	private class TutorialRTS1_HeroSkill_2 : TutorialRTSCommandBase
	{
		private CharaHero m_skill_hero;

		private GameObject m_skill_play_button;

		public TutorialRTS1_HeroSkill_2(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetHeroSkillFocus;
		}

		private void SetHeroSkillFocus()
		{
			m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
			m_skill_hero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[1];
			m_skill_play_button = BtlUI.Instance.m_skill_play_button.gameObject;
			BoxCollider component = m_skill_play_button.GetComponent<BoxCollider>();
			m_tutorial.m_arrow.SetTarget(m_skill_play_button, new Vector3(0f, -30f, 0f));
			m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Bottom);
			m_tutorial.m_focus.SetTarget(m_skill_play_button, (int)(component.size.x * 2f), (int)(component.size.y * 2f), Vector3.zero, WaitHeroSkill);
			UIEventListener.Get(m_skill_play_button).onClick += OnHeroIconClick;
			m_proc.Func = null;
		}

		private void OnHeroIconClick(GameObject go)
		{
			BtlUI.Instance.touchOperator.TapChara(m_skill_hero, false);
			UIEventListener.Get(m_skill_play_button).onClick -= OnHeroIconClick;
		}

		private void WaitHeroSkill(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			m_proc.Func = null;
			m_done = true;
		}
	}

	/// <summary>
	/// Polls the battle mode each frame and finishes once it reaches RESULT.
	/// </summary>
	private class TutorialRTS1_ResultWait : TutorialRTSCommandBase
	{
		public TutorialRTS1_ResultWait(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_proc.Func = WaitResultEnd;
		}

		private void WaitResultEnd()
		{
			if (m_btl_main.m_mode == BATTLE_MODE.RESULT)
			{
				m_proc.Func = null;
				m_done = true;
			}
		}
	}

	/// <summary>
	/// Focuses the result screen's next button, then waits for the scene change. Only a focus is
	/// created here, and the arrow is left untouched.
	/// </summary>
	private class TutorialRTS1_ResultTapWait : TutorialRTSCommandBase
	{
		public TutorialRTS1_ResultTapWait(TutorialRTS1 tutorial)
			: base(tutorial)
		{
			m_proc.Func = SetNextButtonFocus;
			m_tutorial.m_focus = FocusCircle.Create();
		}

		private void SetNextButtonFocus()
		{
			// BtlMain.GetBtlMain() is looked up here instead of using m_btl_main.
			BoxCollider component = BtlMain.GetBtlMain().m_ui_result.m_next_button.GetComponent<BoxCollider>();
			m_tutorial.m_focus.SetTarget(BtlMain.GetBtlMain().m_ui_result.m_next_button.gameObject, (int)(component.size.x * 2.5f), (int)(component.size.y * 2.5f), Vector3.zero, WaitNextButton);
			// After this setup step, the same m_proc switches to polling for the scene change.
			m_proc.Func = WaitResultEnd;
		}

		/// <summary>
		/// Setting m_end, and not just m_done, makes the base class call End() and close the whole
		/// tutorial.
		/// </summary>
		private void WaitResultEnd()
		{
			if (m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE)
			{
				m_proc.Func = null;
				m_done = true;
				m_end = true;
			}
		}

		/// <summary>
		/// Forwards the tap so the result screen moves on and removes the focus. It does not mark
		/// the command done, because that waits for NEXT_SCENE.
		/// </summary>
		private void WaitNextButton(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
		}
	}

	/// <summary>
	/// Maps a command name to a switch index. It is built lazily on the first non-null command and
	/// shared by every instance.
	/// </summary>
	private static Dictionary<string, int> s_commandIndex;

	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/intro/rts_01";
		}
	}

	public override int PhaseNumber
	{
		get
		{
			return 3;
		}
	}

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Intro;
		}
	}

	/// <summary>
	/// Once the battle has reached NEXT_SCENE, every command is ignored without a warning.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		base.OnTutorialCommand(param);
		if (BtlMain.GetBtlMain().m_mode == BATTLE_MODE.NEXT_SCENE)
		{
			return;
		}
		if (param != null)
		{
			if (s_commandIndex == null)
			{
				s_commandIndex = new Dictionary<string, int>(11)
				{
					{
						"battle_start",
						0
					},
					{
						"battle_stop1",
						1
					},
					{
						"battle_stop0",
						2
					},
					{
						"cannon_ship_focus",
						3
					},
					{
						"cannon_ship",
						4
					},
					{
						"hero_skill_wait",
						5
					},
					{
						"hero_skill_1",
						6
					},
					{
						"hero_skill_2",
						7
					},
					{
						"hero_skill_reload",
						8
					},
					{
						"result_wait",
						9
					},
					{
						"result_tap_wait",
						10
					}
				};
			}
			int num = default(int);
			// A name that is missing from the map falls through to the warning below, and so does
			// a null name.
			if (s_commandIndex.TryGetValue(param, out num))
			{
				switch (num)
				{
				case 0:
					m_current = new TutorialRTS1_BattleStart(this);
					return;
				case 1:
					m_current = new TutorialRTS1_BattleStop1(this);
					return;
				case 2:
					m_current = new TutorialRTS1_BattleStop0(this);
					return;
				case 3:
					m_current = new TutorialRTS1_CannonShipFocus(this);
					return;
				case 4:
					m_current = new TutorialRTS1_CannonShip(this);
					return;
				case 5:
					m_current = new TutorialRTS1_HeroSkillWait(this);
					return;
				case 6:
					m_current = new TutorialRTS1_HeroSkill_1(this);
					return;
				case 7:
					m_current = new TutorialRTS1_HeroSkill_2(this);
					return;
				case 8:
					m_current = new TutorialRTS1_HeroSkillReload(this);
					return;
				case 9:
					m_current = new TutorialRTS1_ResultWait(this);
					return;
				case 10:
					m_current = new TutorialRTS1_ResultTapWait(this);
					return;
				}
			}
		}
		// A successful match returns earlier, so only unmatched names reach this line.
		TutorialCommandWarning(param);
	}

	/// <summary>
	/// These fields must be set before base.Begin, because that call starts the quest battle with
	/// m_quest_id. DummyCommunication later loads the three JSON names.
	/// </summary>
	public override void Begin(Action callbackDone)
	{
		m_quest_id = 101;
		m_battle_start_json = "RTS1_START";
		m_battle_end_json = "RTS1_END";
		m_battle_result_json = "RTS1_RESULT";
		base.Begin(callbackDone);
	}
}
