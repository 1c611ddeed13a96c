/// <summary>
/// 訓練チュートリアル
/// </summary>
public class TutorialTraining : TutorialPhaseSequenceBase
{
	SimMain					m_sim_main = null;
	ComposeMain				m_compose_main = null;
	FocusCircle				m_circle = null;
	PointingArrow			m_arrow = null;
	/// <summary>
	/// Set by each command's cases, step functions or callbacks; IsTutorialCommandDone just returns
	/// it.
	/// </summary>
	bool					m_done = false;
	/// <summary>
	/// Number of monkey-item taps in the s111 step. Wait_append_monkey resets it, and selection
	/// ends when it reaches 3.
	/// </summary>
	int						m_count = 0;
	/// <summary>
	/// Commands install a step function through Func or FuncExec. Each function then replaces or
	/// clears it to move to the next stage, and Update executes it every frame.
	/// </summary>
	Procedure				m_proc = new Procedure();
	/// <summary>
	/// Holds the 0.2 second delay before the focus, then is reused for the 1 second hold after the
	/// camera move.
	/// </summary>
	Drama.TimeCounter		timer;

	/// <summary>
	/// ドラマファイルのパス
	/// </summary>
	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/ingame/sim_07";
		}
	}

	/// <summary>
	/// チュートリアルのフェイズ番号
	/// </summary>
	public override int PhaseNumber
	{
		get
		{
			return 11;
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
	/// 開始
	/// </summary>
	public override void Begin(System.Action callbackDone)
	{
		base.Begin(callbackDone);
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public override void End()
	{
		base.End();
	}

	/// <summary>
	/// チュートリアルのコマンド
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// Every command starts unfinished, and its case or a later callback sets m_done again.
		m_done = false;

		switch (param)
		{
			// 施設にフォーカスを当てる.
			case "focus":
			{
				// 0.2秒待つ
				timer = new Drama.TimeCounter(0.2f, true);
				m_proc.Func = Init_focus;
				break;
			}
			// シミュレータへシーンを変える
			case "s105":
			{
				// s105 depends on m_circle from an earlier focus command, because
				// Init_change_scnene attaches the tap handler to that circle.
				m_proc.FuncExec = Init_change_scnene;
				break;
			}

			// 強化ボタンを押す
			case "s109":
			{
				m_proc.FuncExec = Init_tap_compose;
				break;
			}

			// 天才艦長を選択
			case "s110":
			{
				// s110 installs no step function. It relies on m_compose_main from s109, disables
				// the close button and waits for the select screen's base-selected callback, which
				// can fire on a later frame.
				m_proc.FuncExec = null;

				// 戻るボタンを消す
				m_compose_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;

				// サルを押したのを検知する
				m_compose_main.Select.m_base_selected_callback = delegate()
				{
					m_done = true;
				};
				
				break;
			}
			
			case "s111":
			{
				m_proc.FuncExec = Init_append_monkey;
				break;
			}
			
			case "s112":
			{
				m_proc.FuncExec = Init_start_compose;
				break;
			}

			case "s113":
			{
				// ゲームをリロードしてかえすぅ
				SceneManager.ChangeScene("sim", SceneManager.Type.Object, true, true, false, true, true, true);
				// The sim scene change is requested and the command reports done at once, without
				// waiting for the change to finish.
				m_done = true;
				break;
			}

			default:
			{
				// Unknown commands finish at once, so the sequence moves on after the warning.
				m_done = true;
				TutorialCommandWarning(param);
				break;
			}
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
		// The base update runs first, then the current step function.
		m_proc.Execute();
	}

	/// <summary>
	/// チュートリアルのコマンドが終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		return m_done;
	}

	/// <summary>
	/// フォーカス初期化
	/// </summary>
	void Init_focus()
	{
		//0.2秒待つ
		if(timer.IsReached == false) return;
		// Like the timer check above, each early return keeps Init_focus as the step function, so
		// it retries on the next frame until the sim scene object and a TRAINING building both
		// exist.
		if(SceneManager.GetSceneObject("sim") == null) return;
		m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();

		//訓練アイコンを探す
		SimBuilding jyuubaku = null;
		foreach(SimBuilding sb in SimBuildingManager.m_sim_building)
		{
			if(sb.m_sim_building_type == (int)SimBuilding.TYPE.TRAINING)
			{
				jyuubaku = sb;
				break;
			}
		}
		if(null == jyuubaku) return;

		GameCamera cam = m_sim_main.GetCamera;
		//いい感じにカメラ調整
		UnityEngine.Vector3 pos = jyuubaku.transform.position - cam.transform.forward * cam.m_camera_distanse * 2;
		// The camera target is the building position pulled back along the camera's forward axis
		// by twice the camera distance: a distance of 10 puts it 20 units back. The move keeps the
		// current rotation and orthographic size and uses EaseOut.
		cam.MoveHorizontal(pos, cam.transform.rotation, cam.m_camera.orthographicSize, 1f, UITweener.Method.EaseOut);

		//訓練ボタンにフォーカスを当てる
		SimIcon button = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.TRAINING);
		m_circle = FocusCircle.Create();
		// 3D focus on the training icon, 200 by 200, raised 15 units.
		m_circle.SetTarget_3D(button.gameObject, 200, 200, UnityEngine.Vector3.up * 15, 100, 100);
		timer = new Drama.TimeCounter(1f, true);		//1秒待つ
		// Update_focus holds the focus for 1 second and then marks the command done. The circle
		// stays alive so s105 can use it.
		m_proc.Func = Update_focus;
	}
	
	/// <summary>
	/// フォーカス終了
	/// </summary>
	void Update_focus()
	{
		if(timer.IsReached == false) return;
		m_done = true;
		m_proc.Func = null;
	}

	/// <summary>
	/// チュートリアルシーン作成
	/// </summary>
	void Init_change_scnene()
	{
		// Tapping the circle now calls OnTapSimIcon, which destroys the circle and arrow, forwards
		// OnClick to the tapped object and then polls for the scene change.
		m_circle.eventTouched = OnTapSimIcon;
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_circle, UIAnchor.Side.Top);
		m_proc.Func = null;
	}

	/// <summary>
	/// シミュレータアイコンタップ時コールバック
	/// </summary>
	void OnTapSimIcon(UnityEngine.GameObject go)
	{
		UnityEngine.Object.Destroy(m_circle.gameObject);
		UnityEngine.Object.Destroy(m_arrow.gameObject);

		go.SendMessage("OnClick");

		m_proc.Func = Update_change_scene;
	}

	/// <summary>
	/// シーン遷移終了調査
	/// </summary>
	void Update_change_scene()
	{
		//シーン読み込み終了
		if(SceneManager.IsDone == false) return;

		// The command finishes only once SceneManager.IsDone reports the load complete.
		m_done = true;
		m_proc.Func = null;
	}
	/// <summary>
	/// 強化ボタン初期化
	/// </summary>
	void Init_tap_compose()
	{
		//コンポーズ画面探して
		if(SceneManager.GetSceneObject("compose") == null) return;
		// If the compose scene object is missing, the early return retries on the next frame.
		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

		//強化ボタンごを取得
		UnityEngine.GameObject button = m_compose_main.Top.m_training_button.gameObject;
		UISprite sprite = button.GetComponent<UISprite>();

		//フォーカス初期化
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Right);
		m_circle.SetTarget(button, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Complete_tap_compose);

		m_proc.Func = null;
	}

	/// <summary>
	/// 強化ボタンタップ終了
	/// </summary>
	void Complete_tap_compose(UnityEngine.GameObject go)
	{
		// The real training button click is replayed first; then the highlights are removed and
		// the command ends.
		m_compose_main.Top.m_training_button.onClick(go);
		UnityEngine.Object.Destroy(m_circle.gameObject);
		UnityEngine.Object.Destroy(m_arrow.gameObject);
		m_done = true;
		m_proc.Func = null;
	}
	
	/// <summary>
	/// サル捕獲
	/// </summary>
	void Init_append_monkey()
	{
		//サル３匹与える
		SvItemData data = UserDataManager.GetItemData(100/*訓練アイテムの規定値*/, 1 /*EnemyDataの1番がサル*/);
		
		// If the user has no item with category 100 and id 1, a new record is built. In both cases
		// its count rises by 3 and it is written back as a one-element array.
		if(data == null)
		{
			data = new SvItemData();
			data.category = 100;
			data.id = 1;
		}
		data.num += 3;

		SvItemData[] datas = new SvItemData[]{ data };
		UserDataManager.SetUserItems(datas, false);

		//コンポーズ画面のヒーロー選択リストを作り直す
		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();
		// Rebuilds the training list so the added items appear, then switches the select screen to
		// material mode.
		m_compose_main.Select.m_hero_list.CreateList(ComposeSelectType.Training, null, true);
		m_compose_main.Select.SetMode(ComposeSelectMode.Material);

		// Wait_append_monkey runs on a later frame; it resets the tap count and hands off to
		// Init_select_material.
		m_proc.Func = Wait_append_monkey;
	}

	/// <summary>
	/// 一拍
	/// </summary>
	void Wait_append_monkey()
	{
		m_count = 0;	//タップ回数
		m_proc.FuncExec = Init_select_material;
	}

	/// <summary>
	/// サル選択
	/// </summary>
	void Init_select_material()
	{
		//コンポーズ画面探して
		if(SceneManager.GetSceneObject("compose") == null) return;
		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

		Compose.ComposeItemIcon[] icons = m_compose_main.Select.m_hero_list.GetItemIcons();
		Compose.ComposeItemIcon target_icon = null;
		// An empty icon list logs an error and ends the command, so the sequence does not wait on
		// a tap that cannot happen.
		if (icons == null || icons.Length == 0)
		{
			UnityEngine.Debug.LogError("サルが逃げた！");
			m_done = true;
			m_proc.Func = null;
			return;
		}
		// The target is the first icon with category 100 and id 1.
		foreach(Compose.ComposeItemIcon icon in icons)
		{
			if(icon.SvData.category == 100 && icon.SvData.id == 1)
			{
				target_icon = icon;
				break;
			}
		}

		//フォーカスアイコン取得
		UnityEngine.GameObject button = target_icon.icon.gameObject;
		UISprite sprite = target_icon.icon.GetButtonSprite();
		
		//フォーカス初期化
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Right);
		// Each tap forwards OnClick, destroys this circle and arrow, and counts itself. Below 3
		// taps Init_select_material runs again and builds a new focus, so taps 1 and 2 loop back
		// and tap 3 sets m_done.
		m_circle.SetTarget(button, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, delegate(UnityEngine.GameObject gogo) {
			gogo.SendMessage("OnClick");
			UnityEngine.Object.Destroy(m_circle.gameObject);
			UnityEngine.Object.Destroy(m_arrow.gameObject);
			m_count ++;
			
			//３匹押したのでセレクト終了、育成開始へ
			if(m_count < 3)
			{
				m_proc.FuncExec = Init_select_material;
			}
			else
			{
				m_done = true;
				m_proc.Func = null;
			}
		});
		// Cleared until the tap callback installs the function again.
		m_proc.Func = null;
	}

	/// <summary>
	/// 合成開始
	/// </summary>
	void Init_start_compose()
	{
		//コンポーズ画面探して
		if(SceneManager.GetSceneObject("compose") == null) return;
		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

		Compose.ComposeItemIcon[] icons = m_compose_main.Select.m_hero_list.GetItemIcons();
		if (icons == null || icons.Length == 0)
		{
			UnityEngine.Debug.LogError("サルが逃げた！");
			m_done = true;
			m_proc.Func = null;
			return;
		}
		
		 //フォーカスアイコン取得
		UnityEngine.GameObject button = m_compose_main.Select.m_upgrade_button.gameObject;
		UISprite sprite = m_compose_main.Select.m_upgrade_button.tweenTarget.GetComponent<UISprite>();
		
		//フォーカス初期化
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Right);
		m_circle.SetTarget(button, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Tap_start_compose);
	
		m_proc.Func = null;
	}

	/// <summary>
	/// 合成終了
	/// </summary>
	void Tap_start_compose(UnityEngine.GameObject go)
	{
		// After the upgrade click is replayed, completion waits on the result screen's finish
		// callback. The += adds this handler to any that are already there.
		m_compose_main.Select.m_upgrade_listener.onClick(go);
		UnityEngine.Object.Destroy(m_circle.gameObject);
		UnityEngine.Object.Destroy(m_arrow.gameObject);
		
		m_compose_main.Select.m_result.m_finish_callback += delegate()
		{
			m_done = true;
		};
	}
}
