/*
 * Runs the map tutorial phase after a battle. Begin stages a finished battle: it sets quest 102 as
 * the last quest, builds an end-of-battle response from a bundled JSON asset, and stores its
 * result and the battle-return and cleared flags in GameWork before the drama loads. The drama
 * commands "m8", "m8_2" and "m9" then create step objects in m_current, which are ticked and
 * polled in the same way as in TutorialMap1. The steps share the outer MapMain, FocusCircle and
 * PointingArrow fields.
 */
using UnityEngine;
using System.Collections;

public class TutorialMap2 : TutorialPhaseSequenceBase
{
	// イベントマップ後のチュートリアル

	private TutorialMapBase m_current ;
	public MapMain m_map_main;
	public FocusCircle m_focus;
	public PointingArrow m_arrow;


	protected override string DramaFilePath { get { return "Tutorial/intro/tutorial_01_b"; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.Map2; } }


	public override void Begin(System.Action callbackDone)
	{
		QuestUtil.SetLastQuest(102);

		GameEndQuestBattleResponse tmp = new GameEndQuestBattleResponse();

		TextAsset textAsset = TutorialJSONLoader.Load("RTS2_END");
		ServerSimpleJSON json = new ServerSimpleJSON(textAsset.text, true);

		// The parse helper is an enumerator. Draining it with MoveNext fills tmp synchronously, so
		// the result is in GameWork before base.Begin runs.
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse((System.Collections.Generic.Dictionary<string, object>)json.parse(), tmp);
		while(e.MoveNext()) ;

		GameWork.s_btl_result_data.result_data = tmp.result;
		GameWork.s_map_start_data.m_is_battle_return = true;
		GameWork.s_map_start_data.m_is_battle_cleared = true;

		base.Begin(callbackDone);
	}

	protected override void OnDramaLoadDone()
	{
		m_map_main = SingletonBase<MapMain>.Instance;

		base.OnDramaLoadDone();
	}

	/// <summary>
	/// A recognized command replaces m_current, and an unknown one leaves it unchanged.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
			case "m8":
				m_current = new TutorialMap2_1(this);
				break;
			case "m8_2":
				m_current = new TutorialMap2_1_2(this);
				break;
			case "m9":
				m_current = new TutorialMap2_2(this);
				break;
			default:
				TutorialCommandWarning(param);
				break;
		}
	}

	/// <summary>
	/// A finished step is released here, so true is reported once per step.
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
		{
			return false;
		}

		bool done = m_current.IsTutorialCommandDone();
		if (done)
		{
			m_current = null;
		}
		return done;
	}

	public override void Update()
	{
		if (m_current != null)
		{
			m_current.Update();
		}

		base.Update();
	}

	public override bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
	{
		return m_current != null && m_current.DummyCommunication(type, callback);
	}


	abstract class TutorialMapBase
	{
		protected bool m_done = false;
		protected TutorialMap2 m_tutorial;

		protected Procedure m_proc = new Procedure();


		protected TutorialMapBase(TutorialMap2 tutorial)
		{
			m_tutorial = tutorial;
		}


		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		public virtual void Update()
		{
			m_proc.Execute();
		}


		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}


	// ベース〜マップ画面と報酬画面から復帰
	private class TutorialMap2_1 : TutorialMapBase
	{
		public TutorialMap2_1(TutorialMap2 tutorial) : base(tutorial)
		{
			// The step does not end when the item dialog closes. It ends when the ship-got window
			// reports that it has opened.
			m_tutorial.m_map_main.m_map_func.ItemDetailDialog(this.ItemGotClosed, false);

			m_proc.Func = WaitShipGotWindow;
		}


		private void WaitShipGotWindow()
		{
			// Polls on each Update until the window instance exists, then registers the opened
			// delegate that completes the step and clears the handler.
			if (MapShipGotWindow.Instance != null)
			{
				MapShipGotWindow.SetOpenedDelegate( () => { m_done = true; });

				m_proc.Func = null;
			}
		}

		
		private void ItemGotClosed(WindowResponse.Reply rep)
		{
		}
	}


	private class TutorialMap2_1_2 : TutorialMapBase
	{
		public TutorialMap2_1_2(TutorialMap2 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject obj = MapShipGotWindow.GetOkButton();

			UIButton button = obj.GetComponent<UIButton>();
			UISprite sprite = button.tweenTarget.GetComponent<UISprite>();

			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));

			// Highlights the OK button of the open ship window with a focus twice the sprite's
			// width and height.
			m_tutorial.m_focus.SetTarget(obj, sprite.width * 2, sprite.height * 2, Vector3.zero, WaitTapDialog);
		}


		private void WaitTapDialog(GameObject go)
		{
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);

			// Touch stays locked while the window closes and the map processes an accepted close.
			// CheckCourseOpened then ends the step and unlocks touch once MapMain's procedure has
			// stopped executing.
			UIManager.LockTouch();

			MapShipGotWindow.Instance.Close();

			m_tutorial.m_map_main.m_map_func.ItemGotDialogClosed(WindowResponse.Reply.Accept);

			m_proc.FuncExec = CheckCourseOpened;
		}


		private void CheckCourseOpened()
		{
			if (!m_tutorial.m_map_main.IsProcExec())
			{
				m_done = true;

				UIManager.UnlockTouch();
			}
		}
	}


	// マップの拠点選択時のシミュレーションステージなどへ
	private class TutorialMap2_2 : TutorialMapBase
	{
		public TutorialMap2_2(TutorialMap2 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetSimButton;
		}


		/// <summary>
		/// The tap on the Sim button only removes the highlights and ends the step, and the click
		/// is not forwarded.
		/// </summary>
		private void SetSimButton()
		{
			// Simボタンにセット

			GameObject obj = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;

			UISprite s = obj.GetComponent<UISprite>();

			Bounds b = s.CalculateBounds();

			m_tutorial.m_arrow.SetTarget(s, UIAnchor.Side.Top, new Vector3(0f, 0f, 0f));

			m_tutorial.m_focus.SetTarget(obj, (int)(b.size.x * 2f), (int)(b.size.y * 2f), Vector3.zero, WaitTapSim);

			m_proc.Func = null;
		}

		private void WaitTapSim(GameObject go)
		{
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);

			m_done = true;
		}
	}
}
