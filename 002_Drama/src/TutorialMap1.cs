/*
 * Drives the first map tutorial phase. Each drama command from "m1" to "m7" creates a nested step
 * object. TutorialMap1 stores that step in m_current, ticks it from Update and polls it through
 * IsTutorialCommandDone until it reports done. Steps share the outer instance's MapMain,
 * FocusCircle and PointingArrow fields, so a highlight created by one step can be destroyed by a
 * later one, as step "m4" removes step "m3"'s focus. In most steps a setup handler places the
 * focus and arrow on a UI target and then clears itself, and the focus's tap callback ends the
 * step. Step "m7" also answers the battle-start request locally.
 */
using UnityEngine;
using System.Collections;

public class TutorialMap1 : TutorialPhaseSequenceBase
{
	// イベントマップ時のチュートリアル

	private TutorialMapBase m_current ;
	public MapMain m_map_main;
	public FocusCircle m_focus;
	public PointingArrow m_arrow;


	protected override string DramaFilePath { get { return "Tutorial/intro/tutorial_01_a"; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.Map1; } }


	public override void Begin(System.Action callbackDone)
	{
		// These are cleared before base.Begin requests the drama, so the map is not started with
		// the battle-return flag or a previous last quest still set.
		GameWork.s_map_start_data.m_is_battle_return = false;
		QuestUtil.ClearLastQuest();

		base.Begin(callbackDone);
	}

	protected override void OnDramaLoadDone()
	{
		// MapMain is fetched only here, after loading, because base.OnDramaLoadDone starts
		// playback and any step created by a command reads m_map_main.
		m_map_main = SingletonBase<MapMain>.Instance;
		QuestUtil.ClearLastQuest();

		base.OnDramaLoadDone();
	}

	/// <summary>
	/// Called with the drama's command text. A recognized command replaces m_current with a new
	/// step, and an unknown one leaves m_current unchanged.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
			case "m1":
				m_current = new TutorialMap1_1(this);
				break;
			case "m2":
				m_current = new TutorialMap1_2(this);
				break;
			case "m3":
				m_current = new TutorialMap1_3(this);
				break;
			case "m4":
				m_current = new TutorialMap1_4(this);
				break;
			case "m5":
				m_current = new TutorialMap1_5(this);
				break;
			case "m6":
				m_current = new TutorialMap1_6(this);
				break;
			case "m7":
				m_current = new TutorialMap1_7(this);
				break;
			default:
				TutorialCommandWarning(param);
				break;
		}
	}

	/// <summary>
	/// Returns false when there is no current step. A finished step is released here, so true is
	/// returned once per step and later polls return false until another command arrives.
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
		// Only the current step can handle a request, and with no step false is returned.
		return m_current != null && m_current.DummyCommunication(type, callback);
	}


	/// <summary>
	/// Base for one step. m_done is set when the step's interaction is over, and m_proc holds the
	/// handler that Update executes on each call.
	/// </summary>
	abstract class TutorialMapBase
	{
		protected bool m_done = false;
		protected TutorialMap1 m_tutorial;

		protected Procedure m_proc = new Procedure();


		protected TutorialMapBase(TutorialMap1 tutorial)
		{
			m_tutorial = tutorial;
		}


		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		public void Update()
		{
			m_proc.Execute();
		}


		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}


	// イベントマップ選択
	private class TutorialMap1_1 : TutorialMapBase
	{
		public TutorialMap1_1(TutorialMap1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetCameraPosition;
		}

		private void SetCameraPosition()
		{
			// カメラをスライド

			m_tutorial.m_map_main.m_map_func.LookAtHub(1, 2, Vector3.zero);

			GameObject hub_icon = m_tutorial.m_map_main.m_map_func.GetHubIconObject(1, 2);
			MapHubContainer c = hub_icon.GetComponent<MapHubContainer>();

			m_tutorial.m_arrow.SetTarget(c.m_icon_button_object.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));

			BoxCollider b = c.m_icon_button_object.GetComponent<BoxCollider>();

			// The circle is twice the button collider's size, truncated to int. For example, a
			// 60x40 collider gives a 120x80 circle.
			m_tutorial.m_focus.SetTarget(c.m_icon_button_object, (int)(b.size.x * 2f), (int)(b.size.y * 2f), Vector3.zero, WaitTapHub);
			
			m_proc.Func = null;
		}

		private void WaitTapHub(GameObject go)
		{
			// The focus passes in the tapped object, and invoking its UIEventListener onClick
			// hands the tap to the hub icon's own handler before the highlights are destroyed.
			UIEventListener.Get(go).onClick(go);

			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);

			m_done = true;
		}
	}


	// クエストウィンドウ詳細
	private class TutorialMap1_2 : TutorialMapBase
	{
		public TutorialMap1_2(TutorialMap1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetQuestFocus;
		}

		private void SetQuestFocus()
		{
			// クエスト選択肢のフォーカス
			// ただし、プレイヤーランク的に表示されない場合は何もしない

			MapQuestWindow w = m_tutorial.m_map_main.m_map_quest_list.m_window;

			// Returning without clearing m_proc.Func lets the handler run again on the next
			// Update, so it retries until the window exists and has finished opening.
			if (w == null)
			{
				return;
			}

			if (w.m_window.IsOpening)
			{
				// オープニングが終わってからでないとダメ（対象ボタンの座標が0になっちゃうから）
				return;
			}

			QuestCell c = w.m_quest_cell[0];

			Bounds b = c.m_bg.CalculateBounds();

			// The size uses the background widget's pixel width and height doubled, and the focus
			// is shifted down by half the background's bound height.
			m_tutorial.m_focus.SetTarget(c.gameObject, c.m_bg.width * 2, c.m_bg.height * 2, new Vector3(0f, -b.size.y / 2f, 0f), WaitTapQuest);

			m_tutorial.m_arrow.SetTarget(c.m_bg.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));
		
			m_proc.Func = null;
		}

		private void WaitTapQuest(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);

			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);

			m_done = true;
		}
	}


	// スタミナ詳細表示
	private class TutorialMap1_3 : TutorialMapBase
	{
		public TutorialMap1_3(TutorialMap1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();

            MapQuestWindow w = m_tutorial.m_map_main.m_map_quest_list.m_window;
            QuestCell c = w.m_quest_cell[0];
			UISprite obj = c.m_stamina_bg;

			Bounds b = obj.CalculateBounds();

			m_tutorial.m_focus.SetTarget(obj.gameObject, (int)(b.size.x * 2f), (int)(b.size.y * 2f), Vector3.zero, null);

			// The step completes right away with no tap callback, so the drama continues while
			// this focus stays over the stamina display until step "m4" destroys it.
			m_done = true;
		}
	}


	// 選択結果詳細（×ボタンで閉じたときの情報）
	private class TutorialMap1_4 : TutorialMapBase
	{
		public TutorialMap1_4(TutorialMap1 tutorial) : base(tutorial)
		{
			// This step relies on step "m3" having left a focus in the shared field.
			Object.Destroy(m_tutorial.m_focus.gameObject);

			m_done = true;
		}
	}


	// クエスト選択肢の出撃する待機画面をタップするよう指示
	private class TutorialMap1_5 : TutorialMapBase
	{
		public TutorialMap1_5(TutorialMap1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetStartBattleFocus;
		}

		private void SetStartBattleFocus()
		{
			// クエストスタートボタンにフォーカスをセット

            MapQuestWindow w = m_tutorial.m_map_main.m_map_quest_list.m_window;
            QuestCell c = w.m_quest_cell[0];

			// The arrow and the size come from the sprite that the start button tweens, while the
			// focus target is the button object itself.
			UISprite s = c.m_button_start.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();

			Bounds b = s.CalculateBounds();

			m_tutorial.m_focus.SetTarget(c.m_button_start, (int)(b.size.x * 2f), (int)(b.size.y * 2f), Vector3.zero, WaitTapStartBattle);

			m_tutorial.m_arrow.SetTarget(s, UIAnchor.Side.Left, new Vector3(0f, 0f, 0f));
		
			m_proc.Func = null;
		}

		private void WaitTapStartBattle(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);

			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);

			m_done = true;
		}
	}


	// 出撃ボタンを指し示す
	private class TutorialMap1_6 : TutorialMapBase
	{
		public TutorialMap1_6(TutorialMap1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetSortieSelect;
		}

		private void SetSortieSelect()
		{
		}
	}


	// バトルスタート
	private class TutorialMap1_7 : TutorialMapBase
	{
		/// <summary>
		/// Seconds left before the sortie window is closed after the start tap.
		/// </summary>
		private float se_wait;

		public TutorialMap1_7(TutorialMap1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetBattleStart;
		}

		private void SetBattleStart()
		{
			UISprite t = SortieSelect.m_window.m_start_button.gameObject.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();

			Bounds b = t.CalculateBounds();

			m_tutorial.m_focus.SetTarget(SortieSelect.m_window.m_start_button.gameObject, (int)(b.size.x * 2f), (int)(b.size.y * 2f), Vector3.zero, WaitTapBattleStart);

			m_tutorial.m_arrow.SetTarget(t, UIAnchor.Side.Left, new Vector3(0f, 0f, 0f));
		
			m_proc.Func = null;
		}

		private void WaitTapBattleStart(GameObject go)
		{
			// The tap is not forwarded here. It plays the sound and switches the procedure to a
			// countdown, and at 60 updates per second 0.8 seconds lasts about 48 updates.
			se_wait = 0.8f;

			SeManager.PlaySE("SIM_15");

			m_proc.Func = WaitBattleStartSound;
		}


		private void WaitBattleStartSound()
		{
			// ドラマにはSEの登録ができないので、ここで待っておく
			se_wait -= Time.deltaTime;
			if (se_wait > 0f)
			{
				return;
			}

			// Once the countdown reaches zero or below, the window is closed, the step is marked
			// done and both highlights are removed.
			SortieSelect.m_window.Close();
			m_done = true;

			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
		}

		/// <summary>
		/// A GameStartQuestBattleRequest during this step is answered from a bundled JSON asset.
		/// The text is parsed, the helper's enumerator is drained to fill the response
		/// synchronously, and the callback receives success. This also marks the step done. Any
		/// other request type returns false.
		/// </summary>
		public override bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			if (type == typeof(GameStartQuestBattleRequest))
			{
				GameStartQuestBattleResponse tmp = new GameStartQuestBattleResponse();

				// TextAssetを使用する
				TextAsset textAsset = TutorialJSONLoader.Load("RTS2_START");
				ServerSimpleJSON json = new ServerSimpleJSON(textAsset.text, true);

				IEnumerator e = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse((System.Collections.Generic.Dictionary<string, object>)json.parse(), tmp);
				while(e.MoveNext()) ;
		
				callback(true, tmp);

				m_done = true;

				return true;
			}

			return false;
		}
	}
}
