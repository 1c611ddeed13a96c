/*
 * Runs the game's tutorials through one singleton that holds at most one active phase object,
 * ticks it each frame and is called back when that phase finishes. Intro tutorials form a chain. A
 * finished intro phase reports its number to the server and the next phase is derived from it.
 * Canned user data from JSON then replaces the player's data, and the next phase starts either at
 * once or after a scene change, through the static SceneChanged and fade callbacks. In-game
 * tutorials are requested in groups, and the first one that is not yet completed and whose
 * game-state condition holds is started. In-game completion is kept as bits of a 64-bit mask, one
 * bit per enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Valletor.Scripts.Heroes;
using Valletor.Scripts.Trackers;

/// <summary>
/// Phase classes are looked up by the enum name as a string. Intro and in-game identifiers
/// therefore share one key space in m_phase_def, and a name used in both enums would make the
/// initializer throw on the duplicate key. m_json names the JSON asset to load for an intro phase;
/// a playable phase and the drama before it share one asset. m_start_scene gives the scene to
/// switch to, and m_no_need_scene_change lists the phases that start without any switch.
/// </summary>
public class TutorialManager : SingletonBase<TutorialManager>
{
	//! 全チュートリアルクリア済み
	public const long INGAME_COMPLETE = 0x7FFFFFFFFFE;

	//! 無効ビット
	public const long INGAME_INVALID_BIT = 1;

	//! チュートリアルかどうか
	private static bool isTutorial = false;

	/// <summary>
	/// Set when a phase is created or an intro begins. Cleared when an in-game phase is saved, when
	/// the intro reaches End, when BeginPhase gets an unknown name, or by ForceSuspendTutorial.
	/// Outside the debug path, RequestTutorial_Ingame refuses to start anything while this is true.
	/// </summary>
	public static bool IsTutorial { get { return TutorialManager.isTutorial; } }

	//! チュートリアル完了中かどうか（true:チュートリアル中でなくても true）
	private static bool isIntroDone = true;

	/// <summary>
	/// Starts true, so a player who never enters the intro reads as done. Only BeginTutorial_Intro
	/// clears it, and only reaching End or ForceSuspendTutorial sets it back.
	/// </summary>
	public static bool IsIntroDone { get { return TutorialManager.isIntroDone; } }

	//! 遷移後開始チュートリアル
	private static TutorialIntroDef s_reqNextPhase = TutorialIntroDef.None;

	//! 終了後開始チュートリアル
	private static TutorialIntroDef s_waitPhase = TutorialIntroDef.None;

	//! 現在のチュートリアル
	private TutorialPhaseBase m_current_phase;

	//! インゲームチュートリアル進行度
	private long ingame_progress;

	//! 再起動中かどうか
	private bool is_reboot;

	//! チュートリアル定義
	private readonly Dictionary<string, Type> m_phase_def = new Dictionary<string, Type>()
	{
		{ TutorialIntroDef.TutorialDownload.ToString()         , typeof( TutorialTutorialDownload )   },
		{ TutorialIntroDef.DataTransferConfirmation.ToString() , typeof( TutorialDataTransfer )       },
		{ TutorialIntroDef.MAP_1.ToString()                    , typeof( TutorialMap1 )               },
		{ TutorialIntroDef.MAP_2.ToString()                    , typeof( TutorialMap2 )               },
		{ TutorialIntroDef.RTS_1.ToString()                    , typeof( TutorialRTS1 )               },
		{ TutorialIntroDef.RTS_2.ToString()                    , typeof( TutorialRTS2 )               },
		{ TutorialIntroDef.Drama_1_1a.ToString()               , typeof( TutorialDrama_1_1a )         },
		{ TutorialIntroDef.Drama_1_1b.ToString()               , typeof( TutorialDrama_1_1b )         },
		{ TutorialIntroDef.Drama_1_2a.ToString()               , typeof( TutorialDrama_1_2a )         },
		{ TutorialIntroDef.Drama_1_2b.ToString()               , typeof( TutorialDrama_1_2b )         },
		{ TutorialIntroDef.SIM_1.ToString()                    , typeof( TutorialSim1 )               },
		{ TutorialIntroDef.OpMovie.ToString()                  , typeof( TutorialOpening )            },
		{ TutorialIntroDef.InputName.ToString()                , typeof( TutorialInputName )          },
		{ TutorialIntroDef.WaitDownload.ToString()             , typeof( TutorialFirstDownload )      },
		{ TutorialIntroDef.GameSummary.ToString()              , typeof( TutorialGameSummary )        },
		
		{ TutorialIngameDef.MAP_EarnResource.ToString()        , typeof( TutorialEarnResourceMap )    },
		{ TutorialIngameDef.SIM_EarnResource.ToString()        , typeof( TutorialEarnResourceSim )    },
		{ TutorialIngameDef.SIM_TreatCrew.ToString()           , typeof( TutorialTreatCrew1 )         },
		{ TutorialIngameDef.SIM_Training.ToString()            , typeof( TutorialTraining )           },
		{ TutorialIngameDef.SIM_ShipObj.ToString()             , typeof( TutorialShipObj )            },
		{ TutorialIngameDef.MAP_Scout.ToString()               , typeof( TutorialScoutMap )           },
		{ TutorialIngameDef.SIM_Scout.ToString()               , typeof( TutorialScoutSim )           },
		{ TutorialIngameDef.SIM_Scout2.ToString()              , typeof( TutorialScoutSim2 )          },
		{ TutorialIngameDef.SIM_RaiseResource.ToString()       , typeof( TutorialRaiseResourceLimit ) },
		{ TutorialIngameDef.MAP_PvP.ToString()                 , typeof( TutorialPvP )                },
		{ TutorialIngameDef.RTS_CrewDrop.ToString()            , typeof( TutorialCrew )               },
		{ TutorialIngameDef.SIM_Awakening.ToString()           , typeof( TutorialSimAwakening )       },
		{ TutorialIngameDef.SIM_HeroType.ToString()            , typeof( TutorialSimHeroType )        },
		{ TutorialIngameDef.SIM_Landmark.ToString()            , typeof( TutorialSimLandmark )        },
		{ TutorialIngameDef.SIM_DailyMission.ToString()        , typeof( TutorialDaylyMission )       },
		{ TutorialIngameDef.SIM_Chat.ToString()                , typeof( TutorialChat )               },
		{ TutorialIngameDef.RTS_WantedPoster.ToString()        , typeof( TutorialWantedPoster )       },
		{ TutorialIngameDef.RTS_ShipDesignDrawing.ToString()   , typeof( TutorialShipDesignDrawing )  },
		{ TutorialIngameDef.MAP_SortieSelect.ToString()        , typeof( TutorialSortieSelect1 )      },
		{ TutorialIngameDef.MAP_SortieSelect2.ToString()       , typeof( TutorialSortieSelect2 )      },
		{ TutorialIngameDef.MAP_SortieSelect3.ToString()       , typeof( TutorialSortieSelect3 )      },
		{ TutorialIngameDef.SIM_DefenseSetting.ToString()      , typeof( TutorialDefenseSetting )     },
		{ TutorialIngameDef.RTS_Fort.ToString()                , typeof( TutorialFort )               },
		{ TutorialIngameDef.RTS_Monster.ToString()             , typeof( TutorialMonster )            },
		{ TutorialIngameDef.RTS_TreasureShip.ToString()        , typeof( TutorialTreasureShip )       },
		{ TutorialIngameDef.MAP_EventArea.ToString()           , typeof( TutorialEventArea )          },
		{ TutorialIngameDef.MAP_ShareQuest.ToString()          , typeof( TutorialShareQuest )         },
		{ TutorialIngameDef.MAP_Expedition.ToString()          , typeof( TutorialExpedition )         },
		{ TutorialIngameDef.MAP_Resource.ToString()            , typeof( TutorialResource )           },
		{ TutorialIngameDef.SIM_ShipDesignDrawing.ToString()   , typeof( TutorialSimShipDesignDrawing ) },
		{ TutorialIngameDef.MAP_ResourceShip.ToString()        , typeof( TutorialMapResourceShip )    },
		{ TutorialIngameDef.SIM_ResourceShip.ToString()        , typeof( TutorialSimResourceShip )    },
		{ TutorialIngameDef.RTS_Lose.ToString()                , typeof( TutorialLose )               },
		{ TutorialIngameDef.SIM_CanEvolve.ToString()           , typeof( TutorialCanEvolve )          },
		{ TutorialIngameDef.SIM_Evolution.ToString()           , typeof( TutorialEvolve )             },
		{ TutorialIngameDef.SIM_TreatCrew2.ToString()          , typeof( TutorialTreatCrew2 )         },
		{ TutorialIngameDef.SIM_ResourceShip2.ToString()       , typeof( TutorialSimResourceShip2 )   },
		{ TutorialIngameDef.MAP_WeeklyQuest.ToString()         , typeof( TutorialWeeklyQuest )        },
		{ TutorialIngameDef.RTS_BossArea01.ToString()          , typeof( TutorialRTSBossArea01 )      },
		{ TutorialIngameDef.RTS_Color.ToString()               , typeof( TutorialRTSColor )           },
		{ TutorialIngameDef.MAP_Hard.ToString()                , typeof( TutorialMapHard )            },
	};

	

	//! ユーザーデータ定義
	private readonly Dictionary<TutorialIntroDef, string> m_json = new Dictionary<TutorialIntroDef, string>()
	{
		{ TutorialIntroDef.Drama_1_1a   , "UserData_RTS1" },
		{ TutorialIntroDef.RTS_1        , "UserData_RTS1" },
		{ TutorialIntroDef.Drama_1_1b   , "UserData_Map1" },
		{ TutorialIntroDef.MAP_1        , "UserData_Map1" },
		{ TutorialIntroDef.Drama_1_2a   , "UserData_RTS2" },
		{ TutorialIntroDef.RTS_2        , "UserData_RTS2" },
		{ TutorialIntroDef.Drama_1_2b   , "UserData_Map2" },
		{ TutorialIntroDef.MAP_2        , "UserData_Map2" },
		{ TutorialIntroDef.SIM_1        , "UserData_Sim1" },
		{ TutorialIntroDef.OpMovie      , "UserData_Sim1" },
		{ TutorialIntroDef.InputName    , "UserData_Sim1" },
	};

	//! シーン遷移先リスト
	private readonly Dictionary<TutorialIntroDef, string> m_start_scene = new Dictionary<TutorialIntroDef, string>()
	{
		{ TutorialIntroDef.None,						string.Empty },
		{ TutorialIntroDef.MAP_1,						"map" },
		{ TutorialIntroDef.MAP_2,						"map" },
		{ TutorialIntroDef.RTS_1,						"battle" },
		{ TutorialIntroDef.RTS_2,						"battle" },
		{ TutorialIntroDef.SIM_1,						"sim" },
		{ TutorialIntroDef.OpMovie,						"opening" },
		{ TutorialIntroDef.InputName,					"user_name_input" },
		{ TutorialIntroDef.WaitDownload,				"boot" },
		{ TutorialIntroDef.GameSummary,					"map" },
	};

	//! シーン遷移不要なチュートリアル
	private readonly List<TutorialIntroDef> m_no_need_scene_change = new List<TutorialIntroDef>()
	{
		TutorialIntroDef.Drama_1_1a,
		TutorialIntroDef.Drama_1_1b,
		TutorialIntroDef.Drama_1_2a,
		TutorialIntroDef.Drama_1_2b,
		TutorialIntroDef.DataTransferConfirmation,
		TutorialIntroDef.TutorialDownload,
	};

	#region 通信

	/// <summary>
	/// One connection carries every progress notification; SceneChangeFadeOutDone aborts it when a
	/// reboot is pending.
	/// </summary>
	private ConnectBase m_connect = new ConnectBase();

	#endregion

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
	}

	/// <summary>
	/// Reboot teardown is deferred to the fade-out: OnReboot only raises the flag. Here the active
	/// phase gets OnReboot and is dropped, any in-flight request is aborted and the flag is
	/// cleared. When the flag is not set, a normal scene change leaves the phase running.
	/// </summary>
	public static void SceneChangeFadeOutDone()
	{
		if (TutorialManager.Instance.is_reboot)
		{
			if (TutorialManager.Instance.m_current_phase != null)
			{
				TutorialManager.Instance.m_current_phase.OnReboot();
				TutorialManager.Instance.m_current_phase = null;
			}

			if (TutorialManager.Instance.m_connect.IsConnecting)
			{
				TutorialManager.Instance.m_connect.Abort();
			}

			TutorialManager.Instance.is_reboot = false;
		}
	}

	/**
	 * シーン切り替え完了
	 */
	public static void SceneChanged(string scene_name)
	{
		// The request was stored by ChangeSceneThenStartPhase before the switch. Its user data is
		// loaded and the phase begun only now, once the new scene exists; scene_name itself is not
		// consulted.
		if (s_reqNextPhase != TutorialIntroDef.None)
		{
			// 仮ユーザーデータロード
			TutorialManager.Instance.LoadUserData(s_reqNextPhase);
			TutorialManager.Instance.Process_Intro(s_reqNextPhase);
		}
		// Cleared even when it was already None, so each request starts at most one phase.
		s_reqNextPhase = TutorialIntroDef.None;
	}

	/// <summary>
	/// Process_Intro marks every intro phase with SetWaitForFadein(true), and this forwards the end
	/// of the fade-in to it. With no active phase it does nothing.
	/// </summary>
	public static void SceneChangeFadeInDone()
	{
		if (TutorialManager.Instance.m_current_phase != null)
		{
			TutorialManager.Instance.m_current_phase.SceneChangeFadeInDone();
		}
	}

	/// <summary>
	/// Only sets the flag; the teardown itself waits for the next SceneChangeFadeOutDone.
	/// </summary>
	public static void OnReboot()
	{
		TutorialManager.Instance.is_reboot = true;
	}

	/**
	 * 仮実装、ダミー通信
	 */
	public static bool DummyCommunication( ServerWebRequestFunctions func, System.Action<bool, ServerWebResponse> callback )
	{
		// Passes the runtime type of the request, not the request object, so the phase only learns
		// which kind of request was made. Returns false when no phase is active.
		if( TutorialManager.Instance.m_current_phase != null ) {
			return TutorialManager.Instance.m_current_phase.DummyCommunication( func.GetType(), callback );
		}

		return false;
	}

	//! ヒーローのガチャ情報　ヘッド用
	SvUserHeroData m_tutorial_hero_data;
	/// <summary>
	/// Hero passed to BeginTutorial_Intro, with its user_hero_id forced to -1; LoadUserData inserts
	/// it after swapping in the canned user data.
	/// </summary>
	public SvUserHeroData GachaHero { get { return m_tutorial_hero_data; } }


	/**
	 * チュートリアル用User_dataを補完する
	 */
	public void LoadUserData( TutorialIntroDef progress )
	{
		// Phases without an m_json entry, such as TutorialDownload, GameSummary or None, leave the
		// current user data untouched. Example: Drama_1_1b and MAP_1 both load "UserData_Map1", so
		// loading again after the scene switch gives the same data.
		if( m_json.ContainsKey( progress ) )
		{
			StringBuilder builder = new StringBuilder();
			UserData user_data = new UserData();
			TextAsset text_asset = TutorialJSONLoader.Load( m_json[progress] );
			ServerSimpleJSON simple_json = new ServerSimpleJSON( text_asset.text, true );
			ServerResponseParseHelper.ParseStruct_UserData( ( Dictionary<string, object> )simple_json.parse(), "user_data", ref user_data, ref builder );

			// The name in the canned data is replaced with a localized one before the data is
			// installed.
			user_data.param.name = Localization.Get( "TUTORIAL_USER_NAME" );
			UserDataManager.SetUserData( user_data, true );

			// Compares the enum's numeric value, so only intro phases whose value exceeds 10 also
			// get the hero from BeginTutorial_Intro. This depends on the order in which the enum
			// is declared.
			if( 10 < ( int )progress )
			{
				UserDataManager.InsertHero( this.m_tutorial_hero_data, null );
			}
		}
	}

	/**
	 * 進捗を保存
	 */
	public void SaveProgress(TutorialType type, int phase)
	{
		// Reached through OnPhaseFinished, so m_current_phase is still set on entry. Intro
		// progress is sent as phase + 1, the same value GetNextIntro moves to; for example,
		// finishing phase 4 sends 5.
		if (type == TutorialType.Intro)
		{
			// With the debug intro switch on, the chain advances without any server notification.
			if (DebugTutorial.Instance != null && DebugTutorial.Instance.intro.do_debug)
			{
				Advance_Intro();
			}
			else
			{
				// While s_waitPhase holds a resume point, the download phase that runs before it
				// sends no notification.
				if( s_waitPhase == TutorialIntroDef.None )
				{
					m_connect.Request(GameNotifyTutorialPhaseRequest.Create(phase + 1));
				}

				// Advance_Intro destroys the finished phase and starts the next one; the intro
				// path does not clear isTutorial here.
				Advance_Intro();
			}
		}
		else
		{
			if (DebugTutorial.Instance != null && DebugTutorial.Instance.ingame.do_debug)
			{
				// Debug in-game runs only reset the selection and set no completion bit, so the
				// same tutorial can run again.
				DebugTutorial.Instance.ingame.selected_index = 0;
			}
			else
			{
				int val = phase;
				m_connect.Request(GameNotifyIngameTutorialRequest.Create(val));
				// Marks the tutorial done locally at once. For a long left operand, C# uses only
				// the low six bits of the shift count, so for non-negative values % 64 yields the
				// same bit as the plain shifts elsewhere. Example: phase 5 sets 0x20.
				ingame_progress |= INGAME_INVALID_BIT << (phase % 64);
			}

			// In-game phases end here rather than in Advance_Intro. Clearing the running flag here
			// lets the next request start a phase.
			m_current_phase.OnDestroy();
			m_current_phase = null;
			isTutorial = false;
		}
	}

	/// <summary>
	/// Phases are created with Activator rather than attached to a GameObject, so they are ticked
	/// from this Unity per-frame call.
	/// </summary>
	private void Update()
    {
		if (m_current_phase != null)
		{
			m_current_phase.Update();
		}
	}

	/// <summary>
	/// Activator builds the phase with its parameterless constructor, and Begin receives
	/// OnPhaseFinished as the completion callback. An unknown name clears isTutorial and leaves
	/// m_current_phase as it was.
	/// </summary>
	private void BeginPhase(string phase)
	{
		if (m_phase_def.ContainsKey(phase))
		{
			TutorialManager.isTutorial = true;

			m_current_phase = (TutorialPhaseBase)Activator.CreateInstance(m_phase_def[phase]);
			m_current_phase.Begin(OnPhaseFinished);
		}
		else
		{
			TutorialManager.isTutorial = false;
		}
	}

	/// <summary>
	/// Reads the type and number from the phase before SaveProgress destroys it.
	/// </summary>
	private void OnPhaseFinished()
	{
		SaveProgress(m_current_phase.TutorialType, m_current_phase.PhaseNumber);
	}

	#region 開始

	/**
	 * 新規ユーザーの導入チュートリアル開始点
	 */
	public static void BeginTutorial_Intro( int from, SvUserHeroData user_hero_data )
	{
		// The hero id is overwritten with -1 before the hero is stored for LoadUserData to insert.
		if( user_hero_data != null )
		{
			user_hero_data.user_hero_id = -1;
			TutorialManager.Instance.m_tutorial_hero_data = user_hero_data;
		}

		TutorialManager.isIntroDone = false;
		TutorialManager.isTutorial = true;

		TutorialIntroDef from_enum;
		// from is the saved resume point. Values of 13 and up start there directly. Values 2 to 12
		// start from TutorialDownload and park the saved point in s_waitPhase, and values of 1 or
		// less are cast directly. Example: from = 5 runs TutorialDownload first, with no scene
		// switch, and when it finishes GetNextIntro returns phase 5.
		if( from >= 13 ) {
			from_enum = ( TutorialIntroDef )from;
		}
		else if( from > 1 ) {
			// ダウンロード1行目以降はダウンロード分ずらして保存する
			TutorialManager.s_waitPhase = ( TutorialIntroDef )from;
			from_enum = TutorialIntroDef.TutorialDownload;
		}
		else {
			from_enum = ( TutorialIntroDef )from;
		}
		// Loads for s_reqNextPhase, not from_enum. With no request pending that is None, which has
		// no m_json entry; a scene-change phase gets its data later in SceneChanged.
		TutorialManager.Instance.LoadUserData( TutorialManager.s_reqNextPhase );
		// Phases in m_no_need_scene_change start in the current scene; all others go through a
		// scene switch and start in SceneChanged.
		if (TutorialManager.Instance.m_no_need_scene_change.Contains(from_enum))
		{
			TutorialManager.Instance.Process_Intro(from_enum);
		}
		else
		{
			TutorialManager.Instance.ChangeSceneThenStartPhase(from_enum);
		}
	}

	/**
	 * シーン変更後にフェーズ開始
	 */
	public void ChangeSceneThenStartPhase(TutorialIntroDef from)
	{
		// Only a phase listed in m_start_scene is stored as the pending request. An unlisted phase
		// switches to "sim" with a warning, and no phase starts after that switch.
		string next_scene;
		if (TutorialManager.Instance.m_start_scene.ContainsKey(from))
		{
			s_reqNextPhase = from;
			next_scene = TutorialManager.Instance.m_start_scene[from];
		}
		else
		{
			next_scene = "sim";
			Debug.LogWarning("シーン遷移先を定義してください:" + from.ToString());
		}
		// シーン変更
		SceneManager.ChangeScene(
			next_scene,
			SceneManager.Type.Object,
			false,			// ロード画面を挿入するかどうか
			true,			// フェードを入れる
			false,			// カーソルを消さない
			true,			// isResidentSceneをリセットする
			true,			// isResidentAssetをリセットする
			true			// 重複（2重遷移）を排除する
		);
	}

	/// <summary>
	/// A resume point left by BeginTutorial_Intro is used once and then cleared. Otherwise the next
	/// intro is the current phase number plus one, so intro enum values must follow play order.
	/// Example: PhaseNumber 7 gives (TutorialIntroDef)8.
	/// </summary>
	private TutorialIntroDef GetNextIntro()
	{
		if( s_waitPhase != TutorialIntroDef.None )
		{
			TutorialIntroDef ret = s_waitPhase;
			s_waitPhase = TutorialIntroDef.None;
			return ret;
		}
		return ( TutorialIntroDef )( m_current_phase.PhaseNumber + 1 );
	}

	/// <summary>
	/// The next phase is worked out before OnDestroy because GetNextIntro reads the current phase
	/// number. The no-scene-change list is checked before m_start_scene, and End needs neither.
	/// </summary>
	private void Advance_Intro()
	{
		ValletorTrackingController.Instance.trackTutorialStep(m_current_phase.TutorialType.ToString(), m_current_phase.PhaseNumber.ToString());

		TutorialIntroDef next = GetNextIntro();

		// 現在のチュートリアル終了
		m_current_phase.OnDestroy();
		m_current_phase = null;

		// Also loaded for phases that start after a scene switch, and SceneChanged loads that data
		// again.
		TutorialManager.Instance.LoadUserData( next );
		if( TutorialManager.Instance.m_no_need_scene_change.Contains( next ) ) {
			Process_Intro( next );
		}
		else if( TutorialManager.Instance.m_start_scene.ContainsKey( next ) ) {
			ChangeSceneThenStartPhase( next );
		}
		else if( next == TutorialIntroDef.End ) {
			// Ending the intro clears both flags and unloads the "tutorial" asset bundle.
			TutorialManager.isTutorial = false;
			TutorialManager.isIntroDone = true;

			// チュートリアル アーカイブをUnload
			AssetBundleManager.Unload("tutorial");
		}
		else {
			// A value that is in neither list and is not End starts nothing, and the chain stops
			// with no active phase.
			Debug.LogWarning( "シーン遷移必要か不必要か定義してください:" + next.ToString() );
		}
	}

	/**
	 * 強制終了させる
	 */
	public void ForceSuspendTutorial()
	{
		// Only the two flags change; m_current_phase is not destroyed.
		TutorialManager.isTutorial = false;
		TutorialManager.isIntroDone = true;
	}

	/**
	 * チュートリアル開始
	 */
	private void Process_Intro(TutorialIntroDef phase)
	{
		BeginPhase(phase.ToString());
		m_current_phase.SetWaitForFadein(true);
	}

	#endregion

	#region リクエスト

	//! シミュレーターチュートリアル
	public static bool RequestIngameTutorial_SIM()
	{
		// Argument order is priority: the first listed tutorial that is not done and whose
		// condition holds is started, so at most one starts per call.
		return RequestTutorial_Ingame(
			TutorialIngameDef.SIM_ResourceShip,
			TutorialIngameDef.SIM_ResourceShip2,
			TutorialIngameDef.SIM_Training,
			TutorialIngameDef.SIM_TreatCrew,
			TutorialIngameDef.SIM_TreatCrew2,
			TutorialIngameDef.SIM_Awakening,
			TutorialIngameDef.SIM_Landmark,
			TutorialIngameDef.SIM_DefenseSetting,
			TutorialIngameDef.SIM_EarnResource,
			TutorialIngameDef.SIM_Scout,
			TutorialIngameDef.SIM_Scout2,
			TutorialIngameDef.SIM_CanEvolve);
	}

	//! マップチュートリアル
	public static bool RequestIngameTutorial_MAP()
	{
		return RequestTutorial_Ingame(TutorialIngameDef.MAP_PvP, TutorialIngameDef.MAP_ShareQuest, TutorialIngameDef.MAP_Expedition, TutorialIngameDef.MAP_ResourceShip, TutorialIngameDef.MAP_Hard);
	}

	//! 週末クエストのみ
	public static bool RequestIngameTutorial_QuestEnd()
	{
		return RequestTutorial_Ingame(TutorialIngameDef.MAP_WeeklyQuest);
	}

	//! 戦闘チュートリアル
	public static bool RequestIngameTutorial_RTS()
	{
		return RequestTutorial_Ingame(TutorialIngameDef.RTS_Fort, TutorialIngameDef.RTS_Monster, TutorialIngameDef.RTS_TreasureShip, TutorialIngameDef.RTS_BossArea01, TutorialIngameDef.RTS_Color);
	}

	/**
	 * 複数チュートリアルをキャンセル済みにする
	 */
	public static void SetProgress_Ingame(TutorialIngameDef[] phase)
	{
		// Starts from the current mask, so bits already set stay set; an empty array stores the
		// mask unchanged.
		long progress = TutorialManager.Instance.ingame_progress;
		foreach (var ingame_def in phase)
		{
			// Each value is used as a shift count (1 << phase), matching the checks elsewhere,
			// and its bit is added to the existing progress.
			progress |= INGAME_INVALID_BIT << (int)ingame_def;
		}

		SetProgress_Ingame(progress);
	}

	//! 進行度を保存
	public static void SetProgress_Ingame(long progress)
	{
		// Replaces the whole mask, so unlike the array overload it can also clear bits.
		TutorialManager.Instance.ingame_progress = progress;
	}

	//! チュートリアルリクエスト_インゲーム
	public static bool RequestTutorial_Ingame(params TutorialIngameDef[] phase )
	{
		// When a debug number is set and matches one of the requested values, that tutorial starts
		// at once, ignoring IsTutorial and the completion bits. Otherwise the normal checks
		// follow.
		if (DebugTutorial.Instance != null && 0 < DebugTutorial.Instance.IngameNumber)
		{
			TutorialIngameDef next = TutorialIngameDef.None;
			foreach( var ingame_def in phase )
			{
				if (( int )ingame_def == DebugTutorial.Instance.IngameNumber)
				{
					next = ingame_def;
					break;
				}
			}
			if (next != TutorialIngameDef.None)
			{
				TutorialManager.Instance.Process_Ingame(next);
				return true;
			}
		}

		// Only one phase can be active, so a running tutorial blocks every request.
		if (IsTutorial)
		{
			return false;
		}

		TutorialIngameDef next_phase = TutorialIngameDef.None;

		foreach (var ingame_def in phase)
		{
			// 完了通知済みのものはタグ立てしない
			if ((TutorialManager.Instance.ingame_progress & (INGAME_INVALID_BIT << (int)ingame_def)) != 0) {
				continue;
			}

			// Each case sets do_tutorial from the current game state. Values with no case, or with
			// an empty body such as SIM_RaiseResource and SIM_HeroType, leave it false and are
			// never chosen here.
			bool do_tutorial = false;
			switch (ingame_def)
			{
				case TutorialIngameDef.SIM_TreatCrew:
					{
						do_tutorial = false;
						// 未治療ヒーローがいるか
						var crews = UserDataManager.Crews;
						foreach (var crew in crews.Values)
						{
							// A crew entry whose user_hero_id is 0 makes this tutorial eligible.
							if (crew.user_hero_id == 0)
							{
								do_tutorial = true;
								break;
							}
						}
					}
					break;

				case TutorialIngameDef.SIM_TreatCrew2:
					{
						// Needs the first crew tutorial done and at least one crew entry.
						if (IsIngameTutorialDone(TutorialIngameDef.SIM_TreatCrew) && 0 < UserDataManager.Crews.Count)
						{
							do_tutorial = true;
						}
					}
					break;

				case TutorialIngameDef.SIM_Scout:
				{
					// A quest missing from UserDataManager.Quests leaves do_tutorial false;
					// otherwise it becomes true once is_cleared is above 0. The other quest-id
					// cases follow the same pattern.
					if (UserDataManager.Quests.ContainsKey(104)) {
						do_tutorial = 0 < UserDataManager.Quests[104].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.MAP_Scout:
				{
					if (UserDataManager.Quests.ContainsKey(104)) {
						do_tutorial = 0 < UserDataManager.Quests[104].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.SIM_Scout2:
				{
					if (UserDataManager.Quests.ContainsKey(104)) {
						do_tutorial = 0 < UserDataManager.Quests[104].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.MAP_EarnResource:
				{
					if (UserDataManager.Quests.ContainsKey(202)) {
						do_tutorial = 0 < UserDataManager.Quests[202].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.SIM_EarnResource:
				{
					// Because of &&, UpdateUserResource(1) runs only when quest 202 exists, and
					// its result must also be above 0.
					if (UserDataManager.Quests.ContainsKey(202) && SimFunc.UpdateUserResource(1) > 0) {
						do_tutorial = 0 < UserDataManager.Quests[202].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.SIM_RaiseResource:
				{
				}
				break;

				case TutorialIngameDef.SIM_ShipObj:
				{
					do_tutorial = true;
				}
				break;

				case TutorialIngameDef.SIM_HeroType:
				{
				}
				break;

				case TutorialIngameDef.SIM_Awakening:
				{
					foreach (var hero_data in UserDataManager.Heroes.Values)
					{
						// Any hero at level 10 or higher qualifies.
						if (hero_data.level >= 10)
						{
							do_tutorial = true;
							break;
						}
					}
				}
				break;
										
				case TutorialIngameDef.SIM_Training:
                {
					if (UserDataManager.Quests.ContainsKey(106))
					{
						do_tutorial = 0 < UserDataManager.Quests[106].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.SIM_CanEvolve:
				{
					foreach (var hero_data in UserDataManager.Heroes.Values)
					{
						// The hero's rarity indexes heroRarityList, and a hero at or above that
						// rarity's levelcap qualifies.
						var rarity = BaseDataManager.GetBaseData().heroRarityList[(int)hero_data.rarity];
						if (hero_data.level >= rarity.levelcap)
						{
							do_tutorial = true;
							break;
						}
					}
				}
				break;

				case TutorialIngameDef.SIM_Evolution:
				{
					do_tutorial = true;
				}
				break;

				case TutorialIngameDef.MAP_PvP:
				{
					if (UserDataManager.Quests.ContainsKey(110))
					{
						do_tutorial = 0 < UserDataManager.Quests[110].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.RTS_CrewDrop:
				{
					int CREW_KILL_QUEST_ID = 108;	
					// Needs quest 108 cleared and a non-empty crew list.
					if (UserDataManager.Quests.ContainsKey(CREW_KILL_QUEST_ID) && 0 < UserDataManager.Quests[CREW_KILL_QUEST_ID].is_cleared)
					{
						var crews = UserDataManager.Crews;
						do_tutorial = (crews != null && 0 < crews.Count);
					}
				}
				break;

				case TutorialIngameDef.SIM_Landmark:
				{
					// ランドマークのレベルが1以上か
					foreach (SvLandmarkAllData data in UserDataManager.Landmarks.Values)
					{
						// Only the landmark with id 11 is checked.
						if (data.landmark_id == 11 && 0 < data.level)
						{
							do_tutorial = true;
							break;
						}
					}
				}
				break;

				case TutorialIngameDef.SIM_DailyMission:
				{
					// いまのところ特に条件無い
					do_tutorial = true;
				}
				break;

				case TutorialIngameDef.SIM_Chat:
				{
					// いまのところ特に条件無い
					do_tutorial = true;
				}
				break;

				case TutorialIngameDef.SIM_DefenseSetting:
				{
					// Needs MAP_PvP done and a pvp_cost above 0.
					if (IsIngameTutorialDone(TutorialIngameDef.MAP_PvP) && 0 < UserDataManager.Param.pvp_cost)
					{
						do_tutorial = true;
					}
				}
				break;

				case TutorialIngameDef.RTS_ShipDesignDrawing:
				{
					// Qualifies when GetItemDatas(17) returns a non-empty list; the next case does
					// the same with 18.
					var item_datas = UserDataManager.GetItemDatas(17);
					do_tutorial = (item_datas != null && 0 < item_datas.Count);
				}
				break;

				case TutorialIngameDef.RTS_WantedPoster:
				{
					var item_datas = UserDataManager.GetItemDatas(18);
					do_tutorial = (item_datas != null && 0 < item_datas.Count);
				}
				break;

				case TutorialIngameDef.MAP_SortieSelect:
				{
					// 射手タイプを持っている事
					foreach( var ship_data in UserDataManager.Ships.Values )
					{
						// Only built ships (level not 0) are checked. The outer break stops at the
						// first ship on the MIDDLE sortie line, whether or not a cannoneer is
						// found.
						if( ship_data.level == 0 ){ continue; }

						var ship_param = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
						if( ship_param.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE )
						{
							// The scan covers every owned hero, not only the heroes on this ship.
							foreach( var hero_data in UserDataManager.Heroes.Values )
							{
								var hero_param = DataTableManager.GetData<ClHeroData>( hero_data.hero_id );
								var unit_type_param = DataTableManager.GetData<ClUnitTypeData>( hero_param.unit_type );
								if( unit_type_param.unit_type == UNIT_TYPE.CANNONEER )
								{
									// The check itself changes user data: the ship is taken out of
									// the sortie, and the hero in its first soldier slot is
									// removed from it.
									ship_data.sortie_index = -1; // 出撃させないで
									if( ship_data.soldiers != null && 0 < ship_data.soldiers.Length && ship_data.soldiers[0].hero.hero_id != 0 )
									{
										UserDataManager.RemoveHeroFromShip( ship_data.soldiers[0].hero.user_ship_id, ship_data.soldiers[0].hero );
									}
									do_tutorial = true;
									break;
								}
							}

							break;
						}
					}
				}
				break;

				case TutorialIngameDef.MAP_SortieSelect2:
				{
					// 調査が終わってる事
					if (IsIngameTutorialDone(TutorialIngameDef.SIM_Scout))
					{
						do_tutorial = true;
					}
				}
				break;

				case TutorialIngameDef.MAP_SortieSelect3:
				{
					// 討伐クエストが終わってる事
					if (UserDataManager.Quests.ContainsKey(107) && 0 < UserDataManager.Quests[107].is_cleared)
					{
						do_tutorial = true;
					}
				}
				break;

				case TutorialIngameDef.RTS_Fort:
				{
					// 戦闘データから砦検出
					if( GameWork.s_btl_start_data != null)
					{
						// Scans the ships under player_data index 1 of the battle start data; with
						// no battle start data the case stays false. RTS_Monster below does the
						// same for MONSTER.
						foreach( var ship_data in GameWork.s_btl_start_data.player_data[1].ship_data )
						{
							BTL_SHIP_TYPE type = ShipUtil.GetShipType( ship_data.ship_all_data.ship_id );
							if( type == BTL_SHIP_TYPE.FORT )
							{
								do_tutorial = true;
								break;
							}
						}
					}
				}
				break;

				case TutorialIngameDef.RTS_Monster:
				{
					// 戦闘データから獣検出
					if( GameWork.s_btl_start_data != null)
					{
						foreach( var ship_data in GameWork.s_btl_start_data.player_data[1].ship_data )
						{
							BTL_SHIP_TYPE type = ShipUtil.GetShipType( ship_data.ship_all_data.ship_id );
							if( type == BTL_SHIP_TYPE.MONSTER )
							{
								do_tutorial = true;
								break;
							}
						}
					}
				}
				break;

				case TutorialIngameDef.RTS_TreasureShip:
				{
					var btl_main = BtlMain.GetBtlMain();
					if (btl_main != null)
					{
						// Needs an active battle with a positive GetSPTreasureShipCount.
						do_tutorial = (0 < btl_main.GetSPTreasureShipCount());
					}
				}
				break;

				case TutorialIngameDef.RTS_BossArea01:
				{
					var btl_main = BtlMain.GetBtlMain();
					if (btl_main != null)
					{
						var quest_data = QuestUtil.GetLastBaseQuest();
						// Qualifies only inside a battle whose last base quest has id 110;
						// RTS_Color below does the same with 307.
						if ( quest_data != null && quest_data.id == 110 )
						{
							do_tutorial = true;
						}
					}
				}
				break;

				case TutorialIngameDef.RTS_Color:
				{
					var btl_main = BtlMain.GetBtlMain();
					if (btl_main != null)
					{
						var quest_data = QuestUtil.GetLastBaseQuest();
						if (quest_data != null && quest_data.id == 307 )
						{
							do_tutorial = true;
						}
					}
				}
				break;
				
				case TutorialIngameDef.MAP_EventArea:
				{
					do_tutorial = true;
				}
				break;
				
				case TutorialIngameDef.MAP_ShareQuest:
				{
					// Qualifies when any user quest of kind 8 exists.
					if (QuestUtil.GetUserQuestsByKind(8).Count != 0)
					{
						do_tutorial = true;
					}
				}
				break;
				
				case TutorialIngameDef.MAP_Expedition:
				{
					if( UserDataManager.Quests.ContainsKey( 212 ) )
					{
						do_tutorial = 0 < UserDataManager.Quests[212].is_cleared;
					}
				}
				break;
				
				case TutorialIngameDef.MAP_Resource:
				{
					do_tutorial = true;
				}
				break;

				case TutorialIngameDef.SIM_ShipDesignDrawing:
				{
					do_tutorial = true;
				}
				break;

				case TutorialIngameDef.MAP_ResourceShip:
				{
					// 建造していない資源船があるか
					foreach( var ship_data in UserDataManager.Ships.Values )
					{
						// Ships with no table entry are skipped, and any unbuilt (level 0)
						// RESOURCE_GOLD ship qualifies.
						var ship_param = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
						if( ship_param != null ){
							if( ship_param.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD ){
								if( ship_data.level == 0 ){
									do_tutorial = true;
									break;
								}
							}
						}
					}
				}
				break;

				case TutorialIngameDef.SIM_ResourceShip:
				{
					// Requires MAP_ResourceShip done; after that, a RESOURCE_GOLD ship of any
					// level qualifies.
					if( IsIngameTutorialDone( TutorialIngameDef.MAP_ResourceShip ) )
					{
						// 建造済みの資源船があるか
						foreach( var ship_data in UserDataManager.Ships.Values )
						{
							var ship_param = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
							if( ship_param.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD ){
								do_tutorial = true;
							}
						}
					}
				}
				break;

				case TutorialIngameDef.SIM_ResourceShip2:
				{
					// Requires SIM_ResourceShip done and a RESOURCE_GOLD ship at level 1.
					if( IsIngameTutorialDone( TutorialIngameDef.SIM_ResourceShip ) )
					{
						// 建造済みの資源船があるか
						foreach( var ship_data in UserDataManager.Ships.Values )
						{
							var ship_param = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
							if( ship_param.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD ){
								if( ship_data.level == 1 ){
									do_tutorial = true;
								}
							}
						}
					}
				}
				break;

				case TutorialIngameDef.MAP_WeeklyQuest:
				{
					if( UserDataManager.Quests.ContainsKey( 207 ) )
					{
						do_tutorial = 0 < UserDataManager.Quests[207].is_cleared;
					}
				}
				break;

				case TutorialIngameDef.RTS_Lose:
				{
					do_tutorial = true;
				}
				break;

				case TutorialIngameDef.MAP_Hard:
				{
					// This break leaves the switch with do_tutorial false when a map scene is
					// loaded on a series other than 1. When there is no MapMain, the check goes
					// on.
					if ( SingletonBase<MapMain>.Instance != null && 1 != SingletonBase<MapMain>.Instance.m_map_func.GetMapSeries() )
					{
						break;
					}

					// Takes the first id of map series 6. The case qualifies when that map is
					// enabled and the player's area flag for it is true.
					var stage_1st = DataTableManager.GetData<MapSeries>( 6 ).GetIds()[ 0 ];
					if ( BaseDataManager.GetMapEnable( stage_1st ) )
					{
						if ( UserDataManager.Areas.ContainsKey( stage_1st ) && UserDataManager.Areas[ stage_1st ] == true )
						{
							do_tutorial = true;
						}
					}
				}
				break;
			}

			// The first qualifying tutorial wins and later ones are not checked, so a later case's
			// side effects, such as those of MAP_SortieSelect, happen only when every earlier case
			// failed.
			if( do_tutorial )
			{
				next_phase = ingame_def;
				break;
			}
		}

		if (next_phase != TutorialIngameDef.None)
		{
			TutorialManager.Instance.Process_Ingame(next_phase);
			return true;
		}
		else
		{
			return false;
		}
	}

	/**
	 * チュートリアル開始
	 */
	private void Process_Ingame(TutorialIngameDef phase)
	{
		BeginPhase(phase.ToString());
		// Button locks are applied after the phase has begun.
		UIButtonLock_Tutorial.ApplyAllLocks();
	}
	#endregion

	#region 外部から参照用
	public static bool IsIngameTutorialDone( TutorialIngameDef phase )
	{
		// Tests the bit for the phase's enum value; for example, value 3 tests the mask 0x8.
		return ( ( TutorialManager.Instance.ingame_progress & ( INGAME_INVALID_BIT << ( int )phase ) ) != 0 );
	}

	public static bool IsIngameTutorialPlaying( TutorialIngameDef phase )
	{
		// True only while the running phase is an in-game phase with exactly that number.
		return ( TutorialManager.isTutorial && TutorialManager.Instance.m_current_phase != null &&
			TutorialManager.Instance.m_current_phase.TutorialType == TutorialType.Ingame &&
			TutorialManager.Instance.m_current_phase.PhaseNumber == ( int )phase );
	}

	#endregion
}
