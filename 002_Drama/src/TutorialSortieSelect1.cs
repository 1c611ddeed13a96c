/*
 * Runs the sortie-select tutorial phase. Script commands m100, m101 and m103 each create a nested
 * step object that puts a focus circle and a pointing arrow on one control of the sortie window,
 * then replays the player's tap on that control. The phase passes Update on to the current step,
 * whose Procedure runs any pending function each frame. A command counts as finished once the step
 * sets its done flag. The steps share the focus and arrow through fields on the outer phase: a
 * step creates them, and its tap callback destroys them.
 */
using System.Collections.Generic;

/// <summary>
/// ソーティーマップ１～２のチュートリアル
/// </summary>
public class TutorialSortieSelect1 : TutorialPhaseSequenceBase
{
	/// <summary>
	/// Step for the command now running. It is null between commands, and while it is null
	/// IsTutorialCommandDone reports false.
	/// </summary>
	TutorialSortieSelectBase m_current;
	MapMain m_map_main;
	SimMain m_sim_main;
	FocusCircle m_focus;
	PointingArrow m_arrow;
	/// <summary>
	/// ドラマファイルのパス
	/// </summary>
	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/ingame/map_01";
		}
	}

	/// <summary>
	/// チュートリアルのフェイズ番号
	/// </summary>
	public override int PhaseNumber
	{
		get
		{
			return 16;
		}
	}

	/// <summary>
	/// チュートリアルの種類
	/// </summary>
	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Ingame;
		}
	}

	/// <summary>
	/// ドラマ読み込み後
	/// </summary>
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	/// <summary>
	/// チュートリアルのコマンド
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// Each known command replaces the current step with a new one. Unknown commands only log a
		// warning through TutorialCommandWarning and create no step.
		switch (param)
		{
		case "m100":
			m_current = new TutorialSortieSelect1_1(this);
			break;
		case "m101":
			m_current = new TutorialSortieSelect1_2(this);
			break;
		case "m103":
			m_current = new TutorialSortieSelect1_3(this);
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	
	/// <summary>
	/// チュートリアルのコマンドが終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		if(m_current == null)
		{
			return false;
		}

		// The finished step is cleared here, so the next poll returns false until another command
		// creates a step; each done flag is reported once.
		bool ret = m_current.IsTutorialCommandDone();
		if(ret)
		{
			m_current = null;
		}
		return ret;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		// The step's frame work runs before the base update.
		if(m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}

	abstract class TutorialSortieSelectBase
	{
		protected bool m_done = false;
		protected TutorialSortieSelect1 m_tutorial;
		/// <summary>
		/// A step's per-frame work is whatever function is assigned to m_proc.Func. The steps
		/// assign null once their setup has run.
		/// </summary>
		protected Procedure m_proc = new Procedure();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected TutorialSortieSelectBase(TutorialSortieSelect1 tutorial)
		{
			m_tutorial = tutorial;
		}

		/// <summary>
		/// チュートリアルのコマンドが終了したか
		/// </summary>
		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			m_proc.Execute();
		}

		/// <summary>
		/// Returns false by default; no step in this class overrides it.
		/// </summary>
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}

	/// <summary>
	/// ソーティーマップ１のチュートリアル
	/// </summary>
	class TutorialSortieSelect1_1 : TutorialSortieSelectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TutorialSortieSelect1_1(TutorialSortieSelect1 tutorial)
			: base(tutorial)
		{
			// フォーカス作成.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			// 中型艦をフォーカス.
			List<ShipIcon> ships = SortieSelect.m_window.GetPoolShipIcon();
			ShipIcon span;
			ShipIcon target = null;
			// Walks the pooled ship icons and stops at the first one whose ship table entry has
			// the MIDDLE sortie line type. If none matches, nothing is targeted and m_done stays
			// false.
			var enumerator = ships.GetEnumerator();
			while (enumerator.MoveNext())
			{
				span = enumerator.Current;
				ClShipData data = DataTableManager.GetData<ClShipData>(span.m_sv_ship_all_data.ship_id);
				if (data.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE)
				{
					// 中型艦発見.
					target = span;
					UnityEngine.GameObject go = target.gameObject;
					UnityEngine.Transform tr = go.transform;
					UIGrid grid = tr.parent.GetComponent<UIGrid>();
					// Scrolls the list so the ship is in view. The icon's local x divided by the
					// grid cell width gives its column: x 480 with cellWidth 160 gives index 3,
					// and the cast drops any fraction.
					SortieSelect.m_window.SetShipScrollPosition((int)(tr.localPosition.x / grid.cellWidth));

					// 指差しの指示.
					UISprite spr = target.GetButtonSprite();
					m_tutorial.m_arrow.SetTarget(spr, UIAnchor.Side.Top, new UnityEngine.Vector3(0f, 0f, 0f));

					// フォーカスの指定.
					m_tutorial.m_focus.SetTarget(go, spr.width * 2, spr.height * 2, UnityEngine.Vector3.zero, WaitTapShip);
					break;
				}
			}
		}

		/// <summary>
		/// タッチするのを待つ
		/// </summary>
		void WaitTapShip(UnityEngine.GameObject go)
		{

			// 対象艦を押したことにする.
			UIEventListener.Get(go).onClick(go);

			// フォーカスを削除する.
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);

			// 終了.
			m_done = true;
		}
	}

	/// <summary>
	/// ソーティーマップ２のチュートリアル
	/// </summary>
	class TutorialSortieSelect1_2 : TutorialSortieSelectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TutorialSortieSelect1_2(TutorialSortieSelect1 tutorial)
			: base(tutorial)
		{
			// ソートの終了待ち
			m_proc.Func = WaitSortDone;
		}

		/// <summary>
		/// ソート終了待ち
		/// </summary>
		void WaitSortDone()
		{
			// フォーカス作成.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			// 赤or金のヒーローをフォーカス.
			List<SvUserHeroData> heroes = SortieSelect.m_window.GetPoolHero();
			SvUserHeroData span;
			SvUserHeroData target = null;
			// Picks the first pooled hero whose base data color is RED or GOLD, looking up
			// heroList by hero_id. This setup runs once, on the first Update after the command.
			var enumerator = heroes.GetEnumerator();
			while (enumerator.MoveNext())
			{
				span = enumerator.Current;

				if (BaseDataManager.GetBaseData().heroList[span.hero_id].color == (int)Hero.HeroColor.RED
					|| BaseDataManager.GetBaseData().heroList[span.hero_id].color == (int)Hero.HeroColor.GOLD
					)
				{
					// 赤or金発見.
					target = span;
					break;
				}
			}

			HeroIcon icon = SortieSelect.m_window.GetHeroIcon(target);
			// If no icon comes back, only an error is logged and no tap callback is registered, so
			// this step never sets m_done.
			if (icon != null)
			{
				UnityEngine.GameObject go = icon.gameObject;

				// 指差しの指示.
				UISprite spr = icon.GetButtonSprite();
				m_tutorial.m_arrow.SetTarget(spr, UIAnchor.Side.Top, new UnityEngine.Vector3(0f, 0f, 0f));

				// フォーカスの指定.
				m_tutorial.m_focus.SetTarget(go, spr.width * 2, spr.height * 2, UnityEngine.Vector3.zero, WaitTapHero);
			}
			else
			{
				UnityEngine.Debug.LogError("砲手を持っていない");
			}

			// 終了.
			m_proc.Func = null;
		}

		/// <summary>
		/// タッチするのを待つ
		/// </summary>
		void WaitTapHero(UnityEngine.GameObject go)
		{
			// 対象を押したことにする.
			UIEventListener.Get(go).onClick(go);

			// フォーカスを削除する.
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);

			// 終了.
			m_done = true;
		}
	}

	/// <summary>
	/// ソーティーマップ３のチュートリアル
	/// </summary>
	class TutorialSortieSelect1_3 : TutorialSortieSelectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TutorialSortieSelect1_3(TutorialSortieSelect1 tutorial)
			: base(tutorial)
		{
			// フォーカス作成.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			// Targeting the start button waits until the first Update, through m_proc, instead of
			// happening in the constructor.
			m_proc.Func = SetBattleStart;
		}

		/// <summary>
		/// 出撃ボタンを有効にする
		/// </summary>
		void SetBattleStart()
		{
			// 出撃ボタン
			UISprite button_sprite = SortieSelect.m_window.m_start_button.gameObject.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();
			// The focus size is twice the sprite's calculated bounds, cast to int: bounds of 150
			// by 60 give a 300 by 120 circle. The arrow points from the left.
			UnityEngine.Bounds bounds = button_sprite.CalculateBounds();
			m_tutorial.m_focus.SetTarget(SortieSelect.m_window.m_start_button.gameObject, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), UnityEngine.Vector3.zero, WaitTapBattleStart);
			m_tutorial.m_arrow.SetTarget(button_sprite, UIAnchor.Side.Left, new UnityEngine.Vector3(0f, 0f, 0f));

			m_proc.Func = null;
		}

		/// <summary>
		/// 出撃ボタンを押す
		/// </summary>
		void WaitTapBattleStart(UnityEngine.GameObject go)
		{
			// 出撃ボタンを押したことにする.
			SortieSelect.m_window.m_start_button.onClick(go);

			// 終了.
			m_done = true;

			// フォーカスを削除する.
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			// Here m_done is set before the highlights are destroyed, while the other steps
			// destroy them first; both happen inside the same callback.
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
		}
	}
}
