/*
 * Runs the friend-visit sim scene as a per-frame state machine: Update calls the Exec_ step of the
 * current SIM_SEQ, and ChangeSeq switches the state and runs its Init_ step once. The order is
 * NONE, LOAD_TBL, LOAD, INIT, PLAY. LOAD starts LoadCoroutine and waits for m_load_completed; INIT
 * sets up BGM, ground, effects and ship wakes; PLAY updates fleet and effects each frame. The
 * running instance is published through a static field between singleton awake and destroy, and
 * static helpers build the asset bundle path lists the scene loads and unloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 学校訪問
/// </summary>
public class FriendSimMain : SceneObject {

	#region メンバ

	// シングルトン
	static FriendSimMain s_friend_sim_main = null;

	// カメラ
	[SerializeField]
	private SimCamera m_camera = null;
	// エフェクト＆連携演出管理
	[SerializeField]
	private BtlEffectManager m_effect_manager = null;

	// 艦隊設定クラス
	[SerializeField]
	private FleetSetManager m_fleet_set_manager = null;

	// 地面
	[SerializeField]
	private SimGround m_ground = null;
	// 施設管理クラス
	[SerializeField]
	private SimBuildingManager m_building_manager = null;
	// キャラクター管理クラス
	[SerializeField]
	private SimCharaManager m_chara_manager = null;

	// 学校訪問の UI
	[SerializeField]
	private FriendSimUI m_friend_sim_ui = null;

	// カメラに登録するウィジェット
	[SerializeField]
	UIWidget	m_widget;


	// ロード完了
	private bool m_load_completed;




	// 学校訪問のシーケンス
	private SIM_SEQ m_seq;



	#endregion

	#region property

	// シングルトンインスタンス取得処理
	public static FriendSimMain GetFriendSimMain { 
		// Returns null before OnSingletonAwake and after OnSingletonDestroy.
		get { return s_friend_sim_main; }
	}

	// カメラ情報取得
	public SimCamera GetCamera {
		get { return m_camera; }
	}

	// エフェクト情報取得
	public BtlEffectManager GetEffectManager {
		get{ return m_effect_manager; }
	}


	// 艦隊情報
	public FleetSetManager GetFleetSetManager{
		get{ return m_fleet_set_manager; }
	}

	// 施設管理クラスの取得
	public SimBuildingManager GetBuildingManager
	{
		get{ return m_building_manager; }
	}

	// キャラクター管理クラスの取得
	public SimCharaManager GetCharaManager
	{
		get{ return m_chara_manager; }
	}

	// 地面クラスの取得
	public SimGround GetSimGround
	{
		get{ return m_ground; }
	}

	#endregion



	#region WONDERFUL_JOURNEY


	protected override void OnSingletonAwake()
	{
		s_friend_sim_main = this;
		// Starting from NONE, the first two Update calls pass through NONE and LOAD_TBL, whose
		// steps only advance, before loading begins.
		m_seq = SIM_SEQ.NONE;
	}


	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		s_friend_sim_main = null;

		// エフェクトマネージャのメモリ解放
		m_effect_manager.Release();
	}


	public override bool IsSceneLoadCompleted()
	{
		// False until LoadCoroutine finishes, since the field starts false and is set true only at
		// the coroutine's end.
		return m_load_completed;
	}


	// Update is called once per frame
	public void Update() {

		switch (m_seq)
		{
			case SIM_SEQ.NONE:
			{
				Exec_NONE();
			}
			break;

			case SIM_SEQ.LOAD_TBL:
			{
				Exec_LOAD_TBL();
			}
			break;

			case SIM_SEQ.LOAD:
			{
				Exec_LOAD();
			}
			break;

			case SIM_SEQ.INIT:
			{
				Exec_INIT();
			}
			break;

			case SIM_SEQ.PLAY:
			{
				Exec_PLAY();
			}
			break;
		}

	}


	// シーケンスの初期化
	private void ChangeSeq(SIM_SEQ next_seq)
	{
		// The state is stored before its Init_ step runs. An Init_ step that itself calls
		// ChangeSeq, as INIT does through Init, therefore leaves the later state in place.
		m_seq = next_seq;
		switch (m_seq)
		{
			// 初期状態
			case SIM_SEQ.NONE:
			{
				Init_NONE();
			}
			break;

			// テーブルロード
			case SIM_SEQ.LOAD_TBL:
			{
				Init_LOAD_TBL();
			}
			break;

			// アセットロード
			case SIM_SEQ.LOAD:
			{
				Init_LOAD();
			}
			break;

			// 初期化
			case SIM_SEQ.INIT:
			{
				Init_INIT();
			}
			break;

			// メイン処理
			case SIM_SEQ.PLAY:
			{
				Init_PLAY();
			}
			break;
		}
	}



	///
	/// シーケンス：None
	/// 
	private void Init_NONE()
	{

	}
	private void Exec_NONE()
	{
		ChangeSeq(SIM_SEQ.LOAD_TBL);
	}


	///
	/// シーケンス：テーブルロード
	/// 
	private void Init_LOAD_TBL()
	{

	}
	private void Exec_LOAD_TBL()
	{
		ChangeSeq(SIM_SEQ.LOAD);
	}


	///
	/// シーケンス：アセットロード
	/// 
	private void Init_LOAD()
	{
		// リソースロード開始
		StartCoroutine(LoadCoroutine());
	}
	private void Exec_LOAD()
	{

		// アセットロード完了まで待機
		if (!m_load_completed)
		{
			return;
		}

		ChangeSeq(SIM_SEQ.INIT);
	}


	///
	/// シーケンス：初期化
	/// 
	private void Init_INIT()
	{
		// 各種初期化
		Init();
	}
	/// <summary>
	/// Not reached: Init_INIT ends in ChangeSeq(PLAY), so by the next Update the state is already
	/// PLAY.
	/// </summary>
	private void Exec_INIT()
	{

	}




	/// <summary>
	/// シーケンス：メイン
	/// </summary>
	private void Init_PLAY()
	{
	}
	/// <summary>
	/// シーケンス：メイン
	/// </summary>
	private void Exec_PLAY()
	{
		ExecCommon();
	}



	// アンロード対象のアセットバンドルリスト
	static public Dictionary<string, object> GetAssetBundleUnloadList()
	{

		// Only reads the path lists, so the Make...Friend calls in GetAssetBundleLoadList must
		// already have run for these to hold paths.
		Dictionary<string, object> list = new Dictionary<string, object>();

		// 地面生成
		list["ground"] = SimGround.GetAssetBundleLoadTargetPaths_Friend();

		// 施設モデル生成
		list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths_Friend();

		// キャラ製造
		list["chara"] = SimCharaManager.GetAssetBundleLoadTargetPaths_Friend();

		// 艦隊設定
		list["ship"] = FleetSetManager.GetAssetBundleLoadTargetPaths_Friend();

		return list;

	}


    public static void DisposeAssetBundleList()
    {
        SimGround.DisposeAssetBundleLoadTargetPaths_Friend();
        SimBuildingManager.DisposeAssetBundleLoadTargetPaths_Friend();
        SimCharaManager.DisposeAssetBundleLoadTargetPaths_Friend();
        FleetSetManager.DisposeAssetBundleLoadTargetPaths_Friend();
    }


	static public Dictionary<string, object> GetAssetBundleLoadList()
	{
		Dictionary<string, object> list = new Dictionary<string, object>();

		// Paths are built first, so each Get call below returns the list just made; the keys match
		// the unload list.
		SimGround.MakeAssetBundleLoadTargetPaths_Friend();
		SimBuildingManager.MakeAssetBundleLoadTargetPaths_Friend();
		SimCharaManager.MakeAssetBundleLoadTargetPaths_Friend();
		FleetSetManager.MakeAssetBundleLoadTargetPaths_Friend();

		// 地面生成
		list["ground"] = SimGround.GetAssetBundleLoadTargetPaths_Friend();

		// 施設モデル生成
		list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths_Friend();

		// キャラ製造
		list["chara"] = SimCharaManager.GetAssetBundleLoadTargetPaths_Friend();

		// 艦隊設定
		list["ship"] = FleetSetManager.GetAssetBundleLoadTargetPaths_Friend();

		return list;
	}


	/// <summary>
	/// ロード処理
	/// </summary>
	private IEnumerator LoadCoroutine()
	{

		m_load_completed = false;

		// エフェクトマネージャロード
		m_effect_manager.Load();

		// Polled once per frame; nothing else loads until the effect manager reports m_load_end.
		while(!m_effect_manager.m_load_end) {
			yield return null;
		}

		// 各 UI のロード
		m_friend_sim_ui.Load();

		// 地面の作成
		m_ground.Load();

		// 施設モデル読み込み
		m_building_manager.LoadBuilding();

		// Widgets are registered with the camera before its calculation step. The fleet load that
		// follows is awaited as a nested coroutine, so characters load only after it completes.
		m_camera.AddWidgets( m_widget );
		m_camera.CalculateWidgets();

		// 艦隊設定
		yield return StartCoroutine(m_fleet_set_manager.Load());

		// キャラクター読み込み
		m_chara_manager.Load();

		m_load_completed = true;

		yield break;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		// BGM
		BgmManager.StartScene("sim_friend");

		// 背景作成
		m_ground.Init();

		// エフェクトマネージャ初期化生成
		m_effect_manager.Init();

		// 航跡エフェクト再生
		SimShip ship;
		// Runs after loading, so the fleet's ship list is filled; each entry is cast to SimShip to
		// start its wake effect.
		foreach (var ships in m_fleet_set_manager.m_ship_list)
		{
			ship = ships as SimShip;
			ship.PlayWakeEffect();
		}

		// Switching to PLAY here starts the per-frame fleet and effect updates right after setup.
		ChangeSeq(SIM_SEQ.PLAY);
	}

	/// <summary>
	/// 共通の定期更新処理
	/// </summary>
	private void ExecCommon()
	{
		// 艦隊
		m_fleet_set_manager.Exec();

		// エフェクトの変動処理
		m_effect_manager.Exec();
	}


	/// <summary>
	/// ホーム画面に戻る
	/// </summary>
	private void SendMessageBack()
	{
		// Invokes the same click listener the return button uses, so going back follows
		// FriendSimMainUI's request-then-change-scene path.
		GameObject btn = m_friend_sim_ui.m_friend_sim_main_ui.AgitoButton;
		UIEventListener.Get( btn ).onClick.Invoke( btn );
	}
	#endregion
}
