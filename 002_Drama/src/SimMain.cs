/*
 * Drives the sim scene through a per-frame state machine: Update runs the Exec step of the current
 * SIM_SEQ, and ChangeSeq switches state and runs that state's Init step once. The states go NONE,
 * then LOAD_TBL (waits for connection and data table loading), then LOAD (a coroutine loads
 * effects, UI, ground, buildings, ships, characters and chat), then INIT (a chain of check steps
 * stored in m_init_proc, run every frame), then PLAY, where ExecCommon ticks the managers. The
 * live instance is kept in a static field so other classes reach the managers through the Get
 * properties. Static helpers build and dispose asset bundle path lists by category, and scene
 * changes made through the instance first move ships and collect resources.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataTable;



public class SimMain : SceneObject
{
	// シングルトン
	private static SimMain s_sim_main;

	// カメラ
	[SerializeField] private SimCamera m_camera;

	// 背景
	[SerializeField] private SimGround m_ground;

	// 建築物
	[SerializeField] private SimBuildingManager m_building_manager;

	// キャラ
	[SerializeField] private SimCharaManager m_chara_manager;

	// スプライト用パネル
	[SerializeField] private UIPanel m_sprite_panel;

	// UIパネル
	[SerializeField] private SimUI m_sim_ui;

	// アイコンマネージャー
	[SerializeField] private SimIconManager m_icon_manager;

	// エフェクトマネージャー
	[SerializeField] private BtlEffectManager m_effect_manager;

	// 船
	[SerializeField] private FleetSetManager m_fleet_set_manager;

	// パフォーマンスの見える化
	[SerializeField] private SimPerformanceCheck m_sim_performance_check;

	// ForNGUI用のDepthを計算するため
	[SerializeField] private UIWidget	m_widget;	// ポリゴンがでないため


	/// <summary>
	/// Set false at the start of LoadCoroutine and true at its end; Exec_LOAD polls it to leave
	/// LOAD, and IsSceneLoadCompleted reports it to the scene system.
	/// </summary>
	private bool m_load_completed = false;

	/// <summary>
	/// Holds the current step of the INIT sequence: Init sets Func to CheckBootFade, and each check
	/// step replaces Func with the next step or with null. InitProc calls Execute on it every frame
	/// during INIT.
	/// </summary>
	private Procedure m_init_proc = new Procedure();

	// =============================================
	// メソッド
	// =============================================

	/* ----------------------------------
	 * ステート制御用のenum
	 */ 
	private SIM_SEQ m_seq = SIM_SEQ.NONE;

	// 外から見える状態
	public SIM_SEQ CrntSequence
	{
		get { return m_seq; }
	}

	public SimMain()
	{
	}

	// 各マネージャのオブジェクトを渡す
	public SimCamera GetCamera
	{
		get { return m_camera; }
	}

	// 各マネージャのオブジェクトを渡す
	public UIPanel GetSpritePanel
	{
		get { return m_sprite_panel; }
	}

	// 各マネージャのオブジェクトを渡す
	public SimIconManager GetIconManager
	{
		get { return m_icon_manager; }
	}


	// 各マネージャのオブジェクトを渡す
	public SimUI GetSimUI
	{
		get { return m_sim_ui; }
	}

	// 各マネージャのオブジェクトを渡す
	public BtlEffectManager GetEffectManager
	{
		get { return m_effect_manager; }
	}


	// 各マネージャのオブジェクトを渡す
	public FleetSetManager GetFleetSetManager
	{
		get { return m_fleet_set_manager; }
	}

	// 各マネージャのオブジェクトを渡す
	public SimBuildingManager GetBuildingManager
	{
		get { return m_building_manager; }
	}

	// 各マネージャのオブジェクトを渡す
	public SimCharaManager GetCharaManager
	{
		get { return m_chara_manager; }
	}

	/// <summary>
	/// Fetched from this GameObject in LoadCoroutine, so Change and SaveUnitCommunicateDone depend
	/// on loading having reached that point.
	/// </summary>
	public SimCommunication m_sim_com;
	/// <summary>
	/// Created in CheckBootFade only when a valid special quest exists after returning from the
	/// map, then polled by WaitForOpenSpecialQuest.
	/// </summary>
	private SpecialQuestTrigger sp_quest_trigger;


	/* ----------------------------------
	 * Awake(), OnDestroy()
	 */ 
	protected override void OnSingletonAwake()
	{
		s_sim_main = this;	// シングルトンを設定
		// Resetting to NONE makes the first Update move straight on to LOAD_TBL.
		m_seq = SIM_SEQ.NONE;
	}

	public static SimMain GetSimMain()
	{
		return s_sim_main;
	}

	public static SimGround GetSimGround()
	{
		return s_sim_main.m_ground;
	}

	/// <summary>
	/// With a live instance, the change goes through it so ships are moved and resources collected
	/// first. Without one, SceneManager changes scene at once. Both paths forward every argument
	/// unchanged.
	/// </summary>
	public static void ChangeSceneFromSim(string scene, SceneManager.Type type, bool user_data, bool stack, bool use_loading = true, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string, object>[] args)
	{
		if(GetSimMain() != null)
		{
			ButtonClickTextFinder.getClickInfo(scene);
			GetSimMain().ChangeScene(scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args);
		}
		else
		{
			SceneManager.ChangeScene(scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args);
		}
	}

	public void ChangeScene(string scene, SceneManager.Type type, bool user_data, bool stack, bool use_loading = true, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string, object>[] args)
	{
		// Runs as a coroutine on this object, so the scene change happens frames later, once both
		// SimCommunication coroutines have finished.
		StartCoroutine(Change(scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args));
	}

	/// <summary>
	/// Each yield waits for its nested coroutine to complete, so ships are moved, then resources
	/// collected, and only then is the scene changed.
	/// </summary>
	IEnumerator Change(string scene, SceneManager.Type type, bool user_data, bool stack, bool use_loading = true, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string, object>[] args)
	{
		// 自陣の船を避難
		yield return StartCoroutine(m_sim_com.MoveAllUserShip());

		// 資源回収
		yield return StartCoroutine(m_sim_com.CollectResourcesNow());

		// シーン遷移
		SceneManager.ChangeScene(scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args);
		yield break;
	}


	/* ----------------------------------
	 * IsSceneLoadCompleted
	 */
	public override bool IsSceneLoadCompleted(){
		return m_load_completed;
	}


	/* ----------------------------------
	 * Update(), ChangeSeq() 
	 * (非オーバーライド)
	 */
	public void Update()
	{
		// Each frame runs only the Exec step of the current state; Init steps run once, from
		// ChangeSeq. A state missing from the switch does nothing.
		switch( m_seq )
		{
			case SIM_SEQ.NONE:		Exec_NONE();		break;
			case SIM_SEQ.LOAD_TBL:	Exec_LOAD_TBL();	break;
			case SIM_SEQ.LOAD:		Exec_LOAD();		break;
			case SIM_SEQ.INIT:		Exec_INIT();		break;
			case SIM_SEQ.PLAY:		Exec_PLAY();		break;
		}
	}


	/// <summary>
	/// m_seq is set before the Init step runs, so that Init already sees the new CrntSequence.
	/// </summary>
	private void ChangeSeq( SIM_SEQ next_seq )
	{
		m_seq = next_seq;
		switch( m_seq )
		{
			case SIM_SEQ.NONE:		Init_NONE();		break;
			case SIM_SEQ.LOAD_TBL:	Init_LOAD_TBL();	break;
			case SIM_SEQ.LOAD:		Init_LOAD();		break;
			case SIM_SEQ.INIT:		Init_INIT();		break;
			case SIM_SEQ.PLAY:		Init_PLAY();		break;
		}
	}


	/* ----------------------------------
	 * 通常時のInit(), Exec()  (上で呼んでいます)
	 */

	// ======== NONE ========

	// Init函数
	private void Init_NONE()
	{
		// 飛ばし
	}

	// Exec函数
	private void Exec_NONE()
	{
		// Leaves NONE in its first frame; the next Update runs the LOAD_TBL check.
		ChangeSeq( SIM_SEQ.LOAD_TBL );	// FALLTHROUGH
	}


	// ======== LOAD_TBL ========

	private void Init_LOAD_TBL()
	{
		// 飛ばし
	}

	private void Exec_LOAD_TBL()
	{
		// Stays in LOAD_TBL, re-checking every frame, until no connection is in progress and the
		// data tables have finished loading.
		if( SceneManager.IsConnecting )
		{
			// 通信中
			return;
		}

		if( DataTableManager.IsLoading() ) {
			// DTBL読み込み中
			return;
		}

		ChangeSeq(SIM_SEQ.LOAD); // FALLTHROUGH

	}


	// ======== LOAD ========

	private void Init_LOAD()
	{
		// Touch stays locked from here until CheckBootFade unlocks it once the boot UI is gone.
		UIManager.LockTouch();
		StartCoroutine(LoadCoroutine());
	}

	private void Exec_LOAD()
	{
		// Polled each frame until LoadCoroutine sets the flag.
		if (!m_load_completed)
		{
			return;
		}

		ChangeSeq(SIM_SEQ.INIT);  // FALLTHROUGH
	}


	// ======== INIT ========

	private void Init_INIT()
	{
		// Runs once on entering INIT; after that, Exec_INIT steps the check chain and the managers
		// every frame.
		Init();
	}

	private void Exec_INIT()
	{
		InitProc();
	}


	// ======== PLAY ========

	private void Init_PLAY()
	{
		// 飛ばし
	}

	private void Exec_PLAY()
	{
		ExecCommon();
	}


	/* ----------------------------------
	 * OnSingletonDestroy()
	 */
	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		s_sim_main = null;
		// The effect manager is released after the static instance is cleared, so GetSimMain
		// already returns null at this point.
		m_effect_manager.Release();
	}




	// **********************************
	// 非オーバーライドメソッド
	// **********************************

	// *******************************
	/* @brief	アンロード対象assetbundleのリストを取得する
	 * @param	none
	 * @return	パスのリスト
	 */
	public static Dictionary<string, object> GetAssetBundleUnloadList()
	{
		// Keys are category names, mapped to the path collections each manager built. The ground
		// and building entries are skipped when the next scene is "gacha", so the result can lack
		// those keys.
		Dictionary<string, object> _path_list = new Dictionary<string, object>();

		// ミッションngui（ガチャ画面では読み込んでいない）
		if (SceneManager.NextScene.name != "gacha")
		{
			_path_list["ground"] = SimGround.GetAssetBundleLoadTargetPaths();
			_path_list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths();
		}
		_path_list["chara"] = SimCharaManager.GetAssetBundleLoadTargetPaths();

		_path_list["ship"] = FleetSetManager.GetAssetBundleLoadTargetPaths();

		_path_list["effect"] = BtlEffectManager.GetAssetBundleLoadTargetPaths(BtlEffectManager.EFF_LOAD_TYPE.SIM);

		return _path_list;
	}


	// *******************************
	/* @brief	アンロード対象assetbundleのリストを初期化
	 * @param	none
	 * @return	void
	 */
	public static void DisposeAssetBundleList()
	{
		// ミッションngui（ガチャ画面では読み込んでいない）
		if (SceneManager.NextScene.name != "gacha")
		{
			// Mirrors the unload list: ground and building paths are disposed only when the next
			// scene is not "gacha". Effect paths are not disposed here.
			SimGround.DisposeAssetBundleLoadTargetPaths();
			SimBuildingManager.DisposeAssetBundleLoadTargetPaths();
		}
		SimCharaManager.DisposeAssetBundleLoadTargetPaths();

		FleetSetManager.DisposeAssetBundleLoadTargetPaths();
	}


	// *******************************
	/* @brief	ロード対象assetbundleのリストを取得する
	 * @param	none
	 * @return	パスのリスト
	 */
	public static Dictionary<string, object> GetAssetBundleLoadList()
	{
		// Each manager's Make call runs before its Get so that the returned paths are current.
		// When the current scene is "gacha", the ground and building keys are left out. Effect
		// paths come from BtlEffectManager with the SIM load type and need no Make call here.
		Dictionary<string, object> _path_list = new Dictionary<string, object>();


		// path作成
		if (SceneManager.CurrentScene.name != "gacha")
		{
			// 背景、建築物関連（ガチャ画面では読み込んでいない）
			SimGround.MakeAssetBundleLoadTargetPaths();
			SimBuildingManager.MakeAssetBundleLoadTargetPaths();

			// load項目追加
			_path_list["ground"] = SimGround.GetAssetBundleLoadTargetPaths();
			_path_list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths();
		}

		SimCharaManager.MakeAssetBundleLoadTargetPaths();

		FleetSetManager.MakeAssetBundleLoadTargetPaths();



		// load項目追加
		_path_list["chara"] = SimCharaManager.GetAssetBundleLoadTargetPaths();

		_path_list["ship"] = FleetSetManager.GetAssetBundleLoadTargetPaths();

		_path_list["effect"] = BtlEffectManager.GetAssetBundleLoadTargetPaths(BtlEffectManager.EFF_LOAD_TYPE.SIM);


		return _path_list;
	}

	// *******************************
	/* @brief	ロード処理
	 * @param	none
	 * @return	void
	 */
	private IEnumerator LoadCoroutine()
	{
		m_load_completed = false;

		// エフェクトの読み込み開始
		m_effect_manager.Load();

		// Polls once per frame until the effect manager flags its load as ended; none of the loads
		// below start earlier.
		while (!m_effect_manager.m_load_end)
		{
			yield return null;
		}

		// UI系のロード
		m_sim_ui.Load();
		m_icon_manager.Load();

		// 地面
		m_ground.Load();
		m_building_manager.LoadBuilding();

		// The widget is registered before CalculateWidgets so that its depth is included in the
		// calculation.
		m_camera.AddWidgets(m_widget);
		m_camera.CalculateWidgets();

		// 通信コンポーネント追加
		m_sim_com = GetComponent<SimCommunication>();

		//船のロード
		yield return StartCoroutine(m_fleet_set_manager.Load());

		//キャラのロード
		m_chara_manager.Load();

		// チャットビューを初期化するぜ
		ChatViewController.Instance.Load();

		// Set last, so Exec_LOAD leaves LOAD only after every step above, including the ship
		// coroutine.
		m_load_completed = true;
	}

	// ドラマのリクエストをs_sim_mainからする
	public void RequestDrama(UnitCommunicate commu)
	{
		// The hero's hero_id is registered as the replacement character before the drama named in
		// commu is loaded. A coroutine then waits for the drama to finish.
		SvUserHeroData user_hero = UserDataManager.Heroes[commu.user_hero_id];

		// ドラマデータの登録
		SingletonBase<DramaDataManager>.Instance.SetReplaceChara(user_hero.hero_id);
		SingletonBase<DramaDataManager>.Instance.Load(commu.drama_name, true);

		StartCoroutine(DramaPlayCoroutine(commu));
	}

	private IEnumerator DramaPlayCoroutine(UnitCommunicate commu)
	{
		

		// Checks each frame until the drama reports finished, then restarts the sim BGM.
		while (!DramaDataManager.IsFinished)
		{
			yield return null;
		}

		// 戻ってきたらBGM再生
		BgmManager.StartScene("sim");
	}

	public void SaveUnitCommunicateDone(UnitCommunicate commu)
	{
		// AWAKENING opens the awakening quest, ENCOUNTER opens the encounter drama, and the four
		// stat types open the communication by serif id. AGITO_LEVEL and PLAYER_LEVEL store
		// crnt_progress in PlayerPrefs, and RTS_RANDOM clears the hero's stored entry. Any other
		// type does nothing.
		switch (commu.type)
		{
			case UNIT_COMMU_TYPE.AWAKENING:
				// 覚醒クエスト開放
				if (commu.quest_id.HasValue)
				{
					// If the quest id is already in the user's quests, the quest is not opened
					// again and only a warning is logged.
					if (!UserDataManager.Quests.ContainsKey(commu.quest_id.Value))
					{
						m_sim_com.OpenAwakeningQuest(commu.hero_id);
					}
					else
					{
						Debug.LogWarning("複数キャラに対して同一覚醒クエストを設定しているようだ\nquest_id:" + commu.quest_id.Value);
					}
				}
				break;
			case UNIT_COMMU_TYPE.ENCOUNTER:
				m_sim_com.OpenDramaEncount(commu.hero_id);
				break;
			case UNIT_COMMU_TYPE.HERO_LEVEL:
				m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
				break;
			case UNIT_COMMU_TYPE.CREW_TOTAL_LEVEL:
				m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
				break;
			case UNIT_COMMU_TYPE.HERO_ATK:
				m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
				break;
			case UNIT_COMMU_TYPE.HERO_HP:
				m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
				break;
			case UNIT_COMMU_TYPE.AGITO_LEVEL:
			case UNIT_COMMU_TYPE.PLAYER_LEVEL:

				string key = SimUnitCommunicationManager.GetPlayerPrefsKey(commu.type);
				// Progress is kept under a per-type key; for example, PLAYER_LEVEL with
				// crnt_progress 5 stores 5 under that type's key.
				PlayerPrefs.SetInt(key, commu.crnt_progress);
				break;
			case UNIT_COMMU_TYPE.RTS_RANDOM:
				// 情報削除
				SimUnitCommunicationManager.m_rts_random[commu.user_hero_id] = null;
				break;
		}
	}

	/* ----------------------------------
	 * Init()  
	 * (非オーバーライド)
	 */
	private void Init()
	{
		// Starts the sim BGM, initialises ground, UI and effects, and wakes each ship. It then
		// points m_init_proc at CheckBootFade, so the check chain begins on the next Exec_INIT.
		BgmManager.StartScene("sim");

		m_ground.Init();
		m_sim_ui.Init();
		m_effect_manager.Init();

		// 船を動かす
		foreach (SimShip ship in m_fleet_set_manager.m_ship_list)
		{
			// 起こす
			ship.PlayWakeEffect();
		}

		m_init_proc.Func = CheckBootFade;
		ChatViewController.Instance.Init();
	}

	private void CheckBootFade()
	{
		// Waits while the boot UI instance still exists; touch stays locked until then.
		if(BootUI.Instance != null)
		{
			return;
		}
		// Manage Boot Fadeはtutorialより先にわざとしているのです
		UIManager.UnlockTouch();

		// A tutorial skips every popup and goes straight to PLAY. Otherwise the first matching
		// check wins: the login bonus chain, then the PvP ranking reward, then a special quest
		// when the previous scene was the map, else PLAY.
		TutorialManager.RequestIngameTutorial_SIM();
		if (TutorialManager.IsTutorial)
		{
			// ロードのスタブを移動チュートリアルで使用している
			ChangeSeq(SIM_SEQ.PLAY);
		}
		else
		{
			if (LoginBonus.Check())
			{
				m_init_proc.Func = CheckLoginBonus;
			}
			else if (PvPRankingRewardInfo.Check( ))
			{
				m_init_proc.Func = CheckPvPRankingReward;
			}
			else
			{
				if ( SceneManager.PrevScene.name == "map" )	{
					var qd = SpecialQuestTrigger.GetValidQuestData( );
					if ( qd	!=	null) {
						sp_quest_trigger = new SpecialQuestTrigger( qd );
						m_init_proc.Func = WaitForOpenSpecialQuest;
						// Returns without entering PLAY; WaitForOpenSpecialQuest takes over as the
						// step.
						return;
					}
				}
				ChangeSeq( SIM_SEQ.PLAY );
			}
		}
	}

	private void CheckLoginBonus()
	{
		// Login bonus, helped info and today info are shown in that fixed order, each started only
		// after the previous one reports done.
		if(!LoginBonus.IsDone())
		{
			return;
		}

		HelpedInfo.Check();
		m_init_proc.Func = CheckHelpedInfo;
	}

	private void CheckHelpedInfo()
	{
		if (!HelpedInfo.IsDone())
		{
			return;
		}

		TodayInfo.Check();
		m_init_proc.Func = CheckTodayInfo;
	}

	private void CheckTodayInfo()
	{
		if (!TodayInfo.IsDone())
		{
			return;
		}

		// The PvP reward check runs after the last info popup, so the reward can follow the login
		// chain as well as appear on its own.
		if (PvPRankingRewardInfo.Check())
		{
			m_init_proc.Func = CheckPvPRankingReward;
		}
		else
		{
			m_init_proc.Func = null;
			ChangeSeq(SIM_SEQ.PLAY);
		}
	}

	private void CheckPvPRankingReward()
	{
		// Polled each frame; PLAY begins once the reward display is done.
		if (PvPRankingRewardInfo.IsDone)
		{
			m_init_proc.Func = null;
			ChangeSeq(SIM_SEQ.PLAY);
		}
	}

	private void WaitForOpenSpecialQuest() {
		if ( !sp_quest_trigger.IsDone() ) 
			return;

		// Clears Func and opens the quest without calling ChangeSeq, so the sequence stays in
		// INIT, with only ExecCommon doing work each frame.
		m_init_proc.Func = null;
		m_sim_com.OpenSpecialQuest( sp_quest_trigger.QuestData.id );
	}

	/* ----------------------------------
	 * InitProc()  
	 * (非オーバーライド)
	 */
	private void InitProc()
	{
		// The current check step runs before the managers tick, so the managers keep updating
		// during INIT just as in PLAY.
		m_init_proc.Execute();
		ExecCommon();
	}

	/* ----------------------------------
	 * 非オーバーライド
	 * 上の他に、CHARA_TYPEによって場合分けするときは
	 * これを使ってもいい
	 */
	private void ExecCommon()
	{
		// Ticks the managers in a fixed order: characters, ships, buildings, ground, icons,
		// effects.
		m_chara_manager.Exec();
		m_fleet_set_manager.Exec();
		m_building_manager.Exec();
		m_ground.Exec();
		m_icon_manager.Exec();
		m_effect_manager.Exec();
	}

	/* ----------------------------------
	 * 終了確認ダイアログを開く
	 */
	private void SendMessageBack()
	{
		ApplicationQuitConfirmDialog.Open();
	}

}
