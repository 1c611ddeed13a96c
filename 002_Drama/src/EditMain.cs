/*
 * Runs an editor-only fleet placement scene as a sequence state machine. ChangeSeq stores the new
 * state and runs its Init_ step once, and Update runs the matching Exec_ step every frame. The
 * normal path is NONE, which waits for the data choice in OnGUI, then LOAD_TBL and
 * LOAD_SOLDIER_DATA, which poll until tables and formation data are ready, then LOAD, INIT and
 * PLAY; in PLAY the fleet manager and active cameras are ticked each frame. Reload moves into
 * RELOAD, which rebuilds the text tables and then returns to PLAY. StartBattle and EndBattle
 * either hide and show this scene around a directly spawned battle prefab, or switch scenes
 * through SceneManager.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 
 * 船配置調整シーン
 * 
 */
public class EditMain : SceneObject
{
	/// <summary>
	/// Set in OnSingletonAwake and returned by Instance; EditShip reaches the fleet set manager
	/// through it.
	/// </summary>
	private static EditMain s_main;
	/// <summary>
	/// Static, so the data choice outlives a scene change. After EndBattle returns to "edit"
	/// through SceneManager, s_selected_use_data is still true, so Exec_NONE starts loading on the
	/// first frame without showing the selection GUI again.
	/// </summary>
	public static bool s_use_product_data = true;
	public static bool s_selected_use_data;
	public static bool s_auto_align_on;
	/// <summary>
	/// Cleared here only on the boot path of EndBattle.
	/// </summary>
	public static BtlStartData s_btl_start_data = null;

	/// <summary>
	/// Created once by LoadFileManager during LOAD; Init_RELOAD relies on it existing, so a reload
	/// must come after loading.
	/// </summary>
	private static EditFileManager		FILE_MANAGER;
	
	[SerializeField]	private EditCamera			m_main_camera;
	[SerializeField]	private EditCamera			m_info_camera;
	[SerializeField]	private SimTapManager		m_tap_manager;
	[SerializeField]	private EditUI				m_edit_ui;
	[SerializeField]	private EditFleetSetManager	m_fleet_set_manager;
	
	/// <summary>
	/// Becomes true only at the end of LoadSceneData, which is what IsSceneLoadCompleted reports.
	/// </summary>
	private bool							m_load_end;
	/// <summary>
	/// Set by the first reload and never cleared in this class; exposed through IsReloaed.
	/// </summary>
	private bool							m_reloaded;
	private EDIT_SEQ						m_seq;
	private SimTapObject					m_selected_obj;
	private GameObject						m_btl_main;
	/// <summary>
	/// Added as a component in LoadEnviroment, so SetActiveBtlSortieArea needs the LOAD state to
	/// have run.
	/// </summary>
	private BtlSortieArea					m_sortie_area;
	public bool								m_victory_mode_on;

	public EditCamera MainCamera { get { return m_main_camera; } }
	public EditCamera InfoCamera { get { return m_info_camera; } }
	public EditUI EditUI { get { return m_edit_ui; } }
	public EditFleetSetManager FleetSetMng { get { return m_fleet_set_manager; } }
	public bool IsReloaed { get { return m_reloaded; } }


	/**
	 * 初期化
	 */
	protected override void OnSingletonAwake()
	{
		// Assigned before ChangeSeq so that Instance is already valid while the NONE checks run.
		s_main = this;
		m_load_end = false;
		m_reloaded = false;
		m_seq = EDIT_SEQ.NONE;
		m_selected_obj = null;
		m_victory_mode_on = false;

		ChangeSeq( m_seq );
	}

	public static EditMain Instance
	{
		get {
			return s_main;
		}
	}
	
	
	/**
	 * ロード完了したか
	 * return true : ロード完了
	 */
	public override bool IsSceneLoadCompleted()
	{
		return m_load_end;
	}


	/**
	 * 編集情報を使用してバトルを開始する.
	 */
	public void StartBattle()
	{
		// Deactivating this object stops its Update and OnGUI, so the edit state machine is paused
		// while the battle runs.
		gameObject.SetActive( false );
		this.EditUI.SetActive( false );
		SingletonBase<DebugManager>.Instance.enabled = true;
		if( IsBootScene == true )
		{
			// On the boot path the battle prefab is parented under SystemRoot instead of this
			// object, which has just been deactivated.
			m_btl_main = Instantiate( ResourceLoader.Load( "Assets/Resources/Prefabs/Scenes/battle.prefab" ) as GameObject ) as GameObject;
			m_btl_main.transform.parent = SingletonBase<SystemRoot>.Instance.transform;
		}
		else
		{
			SceneManager.ChangeScene(
				"battle", SceneManager.Type.Object, false, false, true, true, true, true,
				new KeyValuePair<string, object>[] { } );
		}
	}


	/**
	 * バトルを終了して編集画面に戻る.
	 */
	public void EndBattle()
	{
		if( IsBootScene == true )
		{
			// m_btl_main is set only by the boot path of StartBattle, so this branch expects
			// StartBattle to have run first.
			GameObject.Destroy( m_btl_main.gameObject );
			UIManager.ClearGroup( "result" );
			s_btl_start_data = null;
			gameObject.SetActive( true );
			this.EditUI.SetActive( true );
			SingletonBase<DebugManager>.Instance.enabled = false;
		}
		else
		{
			SceneManager.ChangeScene(
				"edit", SceneManager.Type.Object, false, false, true, true, true, true,
				new KeyValuePair<string, object>[] { } );
		}
	}


	/**
	 * 出撃エリアの表示設定
	 */
	public void SetActiveBtlSortieArea( bool is_actve )
	{
		// m_sortie_area is null until LoadEnviroment has run.
		if( is_actve == true )
		{
			m_sortie_area.Show();
		}
		else
		{
			m_sortie_area.Hide();
		}
	}


	/**
	 * リロード命令.
	 */
	public void Reload()
	{
		ChangeSeq( EDIT_SEQ.RELOAD );
	}


	/**
	 * ブートから起動したか.
	 */
	public static bool IsBootScene
	{
		// True when no SceneManager singleton exists, meaning the scene was opened directly and
		// not through the game's scene flow.
		get { return SingletonBase<SceneManager>.Instance == null; }
	}


	/**
	 * シーンループ.
	 */
	void Update()
	{
		// Any exception during a step shows a message in the edit UI and is then rethrown, so
		// Unity still reports it.
		try		// DataTableLoadError の例外キャッチ用
		{
			switch( m_seq )
			{
				case EDIT_SEQ.NONE:				Exec_NONE();				break;
				case EDIT_SEQ.LOAD_TBL:			Exec_LOAD_TBL();			break;
				case EDIT_SEQ.LOAD_SOLDIER_DATA:Exec_LOAD_SOLDIER_DATA();	break;
				case EDIT_SEQ.LOAD:				Exec_LOAD();				break;
				case EDIT_SEQ.INIT:				Exec_INIT();				break;
				case EDIT_SEQ.PLAY:				Exec_PLAY();				break;
				case EDIT_SEQ.RELEASE:			Exec_RELEASE();				break;
				case EDIT_SEQ.RELOAD:			Exec_RELOAD();				break;
			}
		}
		catch
		{
			if( m_edit_ui != null ) m_edit_ui.ShowError( "予期せぬエラーが発生しました.Unityを一度停止してください" );
			throw;
		}
	}


	private void ChangeSeq( EDIT_SEQ next_seq )
	{
		// Called from an Exec_ step, the Init_ of the next state runs in the same frame and its
		// Exec_ runs from the next Update. Each state therefore lasts at least one frame; for
		// example, LOAD to INIT to PLAY spans two frames.
		m_seq = next_seq;
		
		switch( m_seq )
		{
			case EDIT_SEQ.NONE:				Init_NONE();			break;
			case EDIT_SEQ.LOAD_TBL:			Init_LOAD_TBL();		break;
			case EDIT_SEQ.LOAD_SOLDIER_DATA:Init_LOAD_SOLDIER_DATA();break;
			case EDIT_SEQ.LOAD:				Init_LOAD();			break;
			case EDIT_SEQ.INIT:				Init_INIT();			break;
			case EDIT_SEQ.PLAY:				Init_PLAY();			break;
			case EDIT_SEQ.RELEASE:			Init_RELEASE();			break;
			case EDIT_SEQ.RELOAD:			Init_RELOAD();			break;
		}
	}


	private void Init_NONE()
	{
		// Outside the editor, or when asset bundles are needed, the tool logs an error, pauses and
		// asks to quit.
		if( Application.isEditor == false )
		{
			Debug.LogError( "Editorモード以外でツールは起動できません." );
			Debug.Break();
			Application.Quit();
		}

		if( ResourceLoader.NeedDownloadData == true )
		{
			Debug.LogError( "「AssetBundleを使用しない」に変更後,再度ツールを起動してください." );
			Debug.Break();
			Application.Quit();
		}

		// Inside the game's scene flow, server base data must already exist; without it this only
		// logs an error and pauses, and does not quit.
		if( IsBootScene == false )
		{
			if( BaseDataManager.GetBaseData() == null )
			{
				Debug.LogError( "サーバーと通信していません.BootStrap画面から直接起動せず,ゲーム中の画面から起動を行ってください." );
				Debug.Break();
			}
		}
		// チャットを切る.
		SingletonBase<ChatManager>.Instance.Enable = false;
	}


	private void Exec_NONE()
	{
		// Stays in NONE until one of the OnGUI data buttons is pressed.
		if( s_selected_use_data == true )
		{
			ChangeSeq( EDIT_SEQ.LOAD_TBL );
		}
	}


	private void Init_LOAD_TBL()
	{
		LoadDataTable();
	}


	private void Exec_LOAD_TBL()
	{
		if( DataTableManager.IsLoading() == true )
		{
			return;
		}
		ChangeSeq( EDIT_SEQ.LOAD_SOLDIER_DATA );
	}


	private void Init_LOAD_SOLDIER_DATA ()
	{
		// Formation data is loaded only once. On a later visit this state sees it already
		// initialized and moves on in its first Exec_.
		if ( FormationData.IsInitialized == false )
		{
			StartCoroutine( FormationData.Initialize() );
		}
	}


	private void Exec_LOAD_SOLDIER_DATA ()
	{
		if ( FormationData.IsInitialized == false )
		{
			return;
		}
	
		ChangeSeq( EDIT_SEQ.LOAD );
	}


	private void Init_LOAD()
	{
		LoadSceneData();
	}


	private void Exec_LOAD()
	{
		ChangeSeq( EDIT_SEQ.INIT );
	}


	private void Init_INIT()
	{
		Init();
	}


	private void Exec_INIT()
	{
		ChangeSeq( EDIT_SEQ.PLAY );
	}


	private void Init_PLAY()
	{
		
	}


	private void Exec_PLAY()
	{
		ExecCommon();
	}


	private void Init_RELEASE()
	{
		
	}


	private void Exec_RELEASE()
	{
		
	}

	/**
	 * テキストリソースだけ再読込
	 */
	private void Init_RELOAD()
	{
		// Copies the text files, unloads the "edit" tables and loads them again, so the tables are
		// rebuilt from the copied files. Exec_RELOAD then waits for loading to finish, calls
		// FleetSetMng.ReloadData and returns to PLAY.
		FILE_MANAGER.CopyTxtFile();
		UnloadDataTable();
		LoadDataTable();
		m_reloaded = true;
	}


	private void Exec_RELOAD()
	{
		if( DataTableManager.IsLoading() == true )
		{
			return;
		}
		FleetSetMng.ReloadData();
		ChangeSeq( EDIT_SEQ.PLAY );
	}


	/**
	 * シーンデータ情報のロード
	 */
	private void LoadSceneData()
	{
		LoadEnviroment();
		LoadUI();
		LoadFleetSet();

		LoadFileManager();

		AttackRangePool.Load();

		// Only set after every load step above has returned.
		m_load_end = true;
	}


	/**
	 * DataTableの情報をロードする.
	 */
	private void LoadDataTable()
	{
		DataTableManager.Load( "edit" );
	}
	
	
	/**
	 * DataTableの情報をアンロードする.
	 */
	private void UnloadDataTable()
	{
		DataTableManager.Unload( "edit" );
	}
	
	
	/**
	 * 外部環境情報のロード
	 */
	private void LoadEnviroment()
	{
		Ocean ocean = BtlFunc.CreateOcean( "_other_rtsarea_ocean_01_01_" );
		ocean.transform.parent = this.transform;
		// The ocean sits at the origin, so the sortie area below is placed at height 0 plus the
		// ocean's y, which is 0 here.
		ocean.transform.position = Vector3.zero;

		// 出撃エリアのオブジェクト生成
		m_sortie_area = this.gameObject.AddComponent< BtlSortieArea >();
		Vector3 area_position = Vector3.zero;
		area_position.y += ocean.transform.position.y;
		m_sortie_area.Load( area_position );
	}


	/**
	 * UIのロード
	 */
	private void LoadUI()
	{
		m_edit_ui.Load();
		EditPartsPool.Load();
	}


	/**
	 * 艦隊セットのロード
	 */
	private void LoadFleetSet()
	{
		m_fleet_set_manager.Load();
	}
	
	
	/**
	 * ファイルマネージャーのロード
	 */
	private void LoadFileManager()
	{
		// Because the field is static, a second pass through LOAD reuses the existing manager.
		if( FILE_MANAGER == null )
		{
			GameObject go = new GameObject( "EditFileManager" );
			FILE_MANAGER = go.AddComponent< EditFileManager >();
		}
	}


	/**
	 * 情報の初期化
	 */
	private void Init()
	{
		// デバッグマネージャを使わないので、切っておく
		SingletonBase<DebugManager>.Instance.enabled = false;
		
		// カメラの初期化
		MainCamera.Init();
		
		// UIの初期化
		this.EditUI.Init();
	}


	/**
	 * 共通の実行処理
	 */
	private void ExecCommon()
	{
		FleetSetMng.Exec();
		
		// Only cameras whose objects are active are ticked.
		if( MainCamera.gameObject.activeSelf == true )	MainCamera.Exec(false);
		if( InfoCamera.gameObject.activeSelf == true )		InfoCamera.Exec(false);
	}
	
	
	/**
	 * タップイベントが発生する
	 */
	private void OnTapEvent()
	{
		SimTapObject tap_object = null;
		if( tap_object != null )
		{
			if( m_selected_obj != null ) m_selected_obj.Cancel();
			m_selected_obj = tap_object;
			m_selected_obj.OnTapEvent();
		}
	}
	

	private void OnGUI()
	{
		// The selection GUI is drawn only until a data type is chosen.
		if( s_selected_use_data == true )
		{
			return;
		}
		
		// Centred area half the screen's size; for example, 1920x1080 gives a rectangle at (480,
		// 270) sized 960x540.
		GUILayout.BeginArea( new Rect( Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2 ) );
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label( "SELECT DATA TYPE", GUILayout.MinHeight( 20 ) );
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		if( GUILayout.Button( "PRODUCT DATA", GUILayout.MinHeight( 80 ) ) == true )
		{
			s_use_product_data = true;
			s_selected_use_data = true;
		}
		if( GUILayout.Button( "DEBUG DATA", GUILayout.MinHeight( 80 ) ) == true )
		{
			s_use_product_data = false;
			s_selected_use_data = true;
		}
		// The return-to-sim button appears only inside the game's scene flow, where SceneManager
		// exists.
		if( IsBootScene == false )
		{
			if( GUILayout.Button( "BACK SIM", GUILayout.MinHeight( 80 ) ) == true )
			{
				SceneManager.ChangeScene(
					"sim", SceneManager.Type.Object, false, true, true, true, true, true,
					new KeyValuePair<string, object>[] { } );
			}
		}
		GUILayout.EndArea();
	}
}
