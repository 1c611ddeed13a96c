/*
 * Drives one battle scene from loading to leaving, using a mode state machine held in m_mode.
 * Unity's Update, LateUpdate and FixedUpdate each switch on m_mode and call an Exec, LateExec or
 * FixedExec handler, while ChangeMode stores the new mode and runs its Init handler at once,
 * inside the caller's frame. The usual path is table load, asset bundle load, the load coroutine
 * and Init. It then goes through either the PvP enemy-select and wait modes or the quest intro and
 * wait modes, then BATTLE, the PRODUCT ending, the result window, an optional friend request and
 * finally NEXT_SCENE. During play ExecPlay ticks the subsystems in a fixed order, and GameParam's
 * end flag moves the machine on, while a static instance set in Start lets other code reach the
 * scene through GetBtlMain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BtlMain : SceneObject
{
    /// <summary>
    /// Seconds the PRODUCT phase counts down before it closes the dialog and fades out; InitProduct
    /// copies this into m_result_wait and IsProductWait subtracts frame time from it.
    /// </summary>
    private const float RESULT_UI_WAIT_TIME = 3.0f;
    /// <summary>
    /// Further seconds, measured below zero on m_result_wait, that the sinking phase lasts after
    /// the fade; with 3 and 3 the result screen starts once m_result_wait reaches -3, at least 6
    /// seconds after PRODUCT begins.
    /// </summary>
    private const float RESULT_SHIP_SINK_TIME = 3f;

    /// <summary>
    /// Sized to BtlDef.PLAYER_MAX and filled in LoadCoroutine; almost every per-frame loop indexes
    /// it from 0 to PLAYER_MAX, so it must not be read before loading completes.
    /// </summary>
    public BtlPlayer[]         m_player;
    public FlyManager          m_fly_manager;
    public BtlEffectManager    m_effect_manager;
    public BtlTblLoad          m_tbl_loader;

    public BtlCamera           m_btl_camera;
    public UIWidget            m_widget; // カメラ上下移動範囲用ウィジット
    public GameObject          m_btl_world;
    public BtlSpriteManager    m_sprite_manager;
    public PathFindManager     m_path_find_manager;
    public ReplayController    m_replay_controller;
    public BtlDebugDraw        m_debug_draw;
    public SkillManager        m_skill_manager;
    public AnimationTimeScale  m_ui_anim_time_scale;
    public AnimationTimeScale  m_anim_time_scale;
    public ParticleSystemTimeScale m_ps_time_scale;

    public BATTLE_MODE         m_mode;
    public BtlStartData        m_start_data;
    public GameParam           m_game_param;

    public float               m_cannon_reload_sec = 10.0f;

    public float               m_enemy_speed;
    public Vector3             m_initial_pos_offset;   // 初期位置オフセット
    public float               m_cannon_damage_rate;
    /// <summary>
    /// Countdown for a pending pause: -1 means idle, SetStop arms it at 1, and ExecStop applies the
    /// pause when it reaches 0 and then sets it back to -1.
    /// </summary>
    public int                 m_stop_wait_frame = -1;
    /// <summary>
    /// Set true by ExecStop when a pause takes effect and false by ResetStop.
    /// </summary>
    public bool                m_stop_mode;            // 演出中フラグ
    /// <summary>
    /// Also set when a quest intro starts; InitResult reads it to skip the result window for a PvP
    /// battle that never began.
    /// </summary>
    public bool                m_is_battle_started;    // 戦闘開始フラグ (for PvP)
    public AUTO_MODE           m_auto_mode;            // AUTO状態
    public bool                m_is_fort_battle;
    /// <summary>
    /// Set in Start and returned by GetBtlMain, so it holds the most recently started instance.
    /// </summary>
    private static BtlMain     s_battle_main;
    /// <summary>
    /// Raised only at the end of LoadCoroutine; Exec_LOAD polls it to move on to INIT.
    /// </summary>
    private bool               m_load_completed = false;
    /// <summary>
    /// Remaining slow-motion time, counted down by ExecSlow; zero or less means no slow motion is
    /// active.
    /// </summary>
    private float              m_slow_timer;

    /// <summary>
    /// Reused command object that SetRandSeed fills with the seed when recording a replay.
    /// </summary>
    private ReplayCommand      m_command_rand_seed;
    /// <summary>
    /// PRODUCT countdown in seconds; it goes negative during the sinking phase that follows.
    /// </summary>
    private float              m_result_wait;
    public UIResult            m_ui_result;
    private UIResultFriend     m_ui_result_friend;
    public Ocean               m_ocean;

    /// <summary>
    /// ロード完了しているか
    /// </summary>
    public bool                IsLoadComplete { get { return m_load_completed; } }
    /// <summary>
    /// Initが完了しているか
    /// </summary>
    public bool                IsInitComplete { get; private set; }

    /// <summary>
    /// Runs before Start: builds the battle UI root under the "battle" UI group, which OnDestroy
    /// clears, and resets time speed, game speed rate and frame rate to battle values.
    /// </summary>
    void Awake()
    {

        // UI用のシーンを生成する.
        UIManager.BeginGroup("battle");
        UIManager.Create("Assets/Resources/Prefabs/Interfaces/BattleUIRoot.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
        UIManager.EndGroup();
        BtlFunc.SetTimeSpeed( 1 );
        BtlFunc.SetGameSpeedRate( 1.0f );
        SetBtlFrameRate();
    }

    void SendCompleteFadein()
    {
        // リクエスト送信
        TutorialManager.RequestIngameTutorial_RTS();
    }

    /// <summary>
    /// Undoes the scene's global changes: Time.timeScale back to 1, frame settings restored, battle
    /// UI group cleared and effects released. The same bundle paths that Init_LOAD_ASSET_BUNDLE
    /// queued are then unloaded, since both passes walk m_start_data the same way.
    /// </summary>
    void OnDestroy()
    {
        Time.timeScale = 1.0f;

        ResetBtlFrameRate();

        // battle用のUIグループを開放する.
        UIManager.ClearGroup("battle");
        m_effect_manager.Release();

        LoadAndUnloadBtlAssetBundle(load: false);
    }

    /// <summary>
    /// ロードが完了しているか.
    /// </summary>
    override public bool IsSceneLoadCompleted()
    {
        return IsLoadComplete;
    }

    /// <summary>
    /// captureFramerate makes Unity advance game time by a fixed 1/FRAME_RATE per frame whatever
    /// the real elapsed time, so battle timing is frame based; targetFrameRate asks for the same
    /// rate.
    /// </summary>
    void SetBtlFrameRate()
    {
        Application.targetFrameRate = BtlDef.FRAME_RATE;
        Time.captureFramerate = BtlDef.FRAME_RATE;
    }

    void ResetBtlFrameRate()
    {
        // 60 is the target used outside battle, and a captureFramerate of 0 returns Unity to
        // real-time deltaTime.
        Application.targetFrameRate = 60; Time.captureFramerate = 0;
    }

	/// <summary>
	/// Chooses the start data in the order GameWork, then Title, then EditMain; one of them must be
	/// set and hold two player entries, because the lines after the chain index player_data[0] and
	/// [1] directly.
	/// </summary>
	void Start()
	{
        s_battle_main          = this;
        m_game_param           = new GameParam();
        m_command_rand_seed    = new ReplayCommand();

        m_mode                 = BATTLE_MODE.NONE;
        m_load_completed       = false;
        IsInitComplete         = false;
        m_slow_timer           = 0.0f;
        m_stop_mode            = false;
        m_is_battle_started    = false;
        m_result_wait          = 0.0f;
        m_auto_mode            = AUTO_MODE.OFF;
        m_stop_wait_frame      = -1;
        BtlFunc.Init();

        if (GameWork.s_btl_start_data != null)
        {
            m_start_data = GameWork.s_btl_start_data;
        }
        else if (Title.s_btl_start_data != null)
        {
            m_start_data = Title.s_btl_start_data;
        }
        else if (EditMain.s_btl_start_data != null)
        {
            m_start_data = EditMain.s_btl_start_data;
        }

        // Player 0 always gets the attack AD type and player 1 the defense type, while ship_atk
        // follows is_player_atk: when it is true player 0's ship attacks, otherwise player 1's.
        m_start_data.player_data[0].hero_ad_type = AD_TYPE.ATTACK;
        m_start_data.player_data[1].hero_ad_type = AD_TYPE.DEFENSE;
        m_start_data.player_data[0].ship_atk     = m_start_data.is_player_atk ? true : false;
        m_start_data.player_data[1].ship_atk     = m_start_data.is_player_atk ? false : true;

        BgmManager.StartBGM(m_start_data.bgm_name);
	}

    public static BtlMain GetBtlMain()
    {
        return s_battle_main;
    }

	/// <summary>
	/// Per-frame driver; modes with no Exec work, such as NEXT_SCENE, just idle until the scene is
	/// replaced.
	/// </summary>
	public void Update()
	{
        switch( m_mode )
        {
        case BATTLE_MODE.NONE:                Exec_NONE();                break;
        case BATTLE_MODE.LOAD_TBL:            Exec_LOAD_TBL();            break;
        case BATTLE_MODE.LOAD_ASSET_BUNDLE:   Exec_LOAD_ASSET_BUNDLE();   break;
        case BATTLE_MODE.LOAD:                Exec_LOAD();                break;
        case BATTLE_MODE.INIT:                Exec_INIT();                break;
        case BATTLE_MODE.PVP_SELECT_ENEMY:    Exec_PVP_SELECT_ENEMY();    break;
        case BATTLE_MODE.PVP_BATTLE_WAIT:     Exec_PVP_BATTLE_WAIT();     break;
        case BATTLE_MODE.QUEST_BATTLE_INTRO:  Exec_QUEST_BATTLE_INTRO();  break;
        case BATTLE_MODE.QUEST_BATTLE_WAIT:   Exec_QUEST_BATLE_WAIT();    break;
        case BATTLE_MODE.BATTLE:              Exec_BATTLE();              break;
        case BATTLE_MODE.PRODUCT:             Exec_PRODUCT();             break;
        case BATTLE_MODE.RESULT:              Exec_RESULT();              break;
        case BATTLE_MODE.FRIEND_REQUEST:      Exec_FRIEND_REQUEST();      break;
        case BATTLE_MODE.NEXT_SCENE:          Exec_NEXT_SCENE();          break;
        }
	}

    /// <summary>
    /// Updateの後に呼ばれる
    /// </summary>
    public void LateUpdate()
    {
        // Only the PvP select, PvP wait and battle modes do late-frame work, which runs the
        // players' LateExec and the sprite late update after all Update calls.
        switch( m_mode )
        {
        case BATTLE_MODE.PVP_SELECT_ENEMY:    LateExec_PVP_SELECT_ENEMY();    break;
        case BATTLE_MODE.PVP_BATTLE_WAIT:     LateExec_PVP_BATTLE_WAIT();     break;
        case BATTLE_MODE.BATTLE:              LateExec_BATTLE();              break;
        }
    }

    /// <summary>
    /// 更新
    /// 物理演算前に呼ばれる.
    /// </summary>
    public void FixedUpdate()
    {
        // Physics-step work for the play modes; PRODUCT keeps calling FixedExecPlay so players
        // keep moving during the ending.
        switch (m_mode)
        {
        case BATTLE_MODE.PVP_SELECT_ENEMY:    FixedExec_PVP_SELECT_ENEMY();    break;
        case BATTLE_MODE.PVP_BATTLE_WAIT:     FixedExec_PVP_BATTLE_WAIT();     break;
        case BATTLE_MODE.QUEST_BATTLE_INTRO:  FixedExec_QUEST_BATTLE_INTRO();  break;
        case BATTLE_MODE.QUEST_BATTLE_WAIT:   FixedExec_QUEST_BATTLE_WAIT();   break;
        case BATTLE_MODE.BATTLE:              FixedExec_BATTLE();              break;
        case BATTLE_MODE.PRODUCT:             FixedExec_PRODUCT();             break;
        }
    }

	/// <summary>
	/// 次のモードに進める.
	/// </summary>
    public void ChangeMode(BATTLE_MODE next_mode)
	{
        // モードを次に進める.
        m_mode = next_mode;

        // Init handlers run synchronously here, so an Init that calls ChangeMode again, as
        // InitResult and InitFriendRequest can, overwrites m_mode before the next Update reads it.
        switch(m_mode)
        {
        case BATTLE_MODE.NONE:                Init_NONE();                break;
        case BATTLE_MODE.LOAD_TBL:            Init_LOAD_TBL();            break;
        case BATTLE_MODE.LOAD_ASSET_BUNDLE:   Init_LOAD_ASSET_BUNDLE();   break;
        case BATTLE_MODE.LOAD:                Init_LOAD();                break;
        case BATTLE_MODE.INIT:                Init_INIT();                break;
        case BATTLE_MODE.PVP_SELECT_ENEMY:    Init_PVP_SELECT_ENEMY();    break;
        case BATTLE_MODE.PVP_BATTLE_WAIT:     Init_PVP_BATTLE_WAIT();     break;
        case BATTLE_MODE.QUEST_BATTLE_INTRO:  Init_QUEST_INTRO();         break;
        case BATTLE_MODE.QUEST_BATTLE_WAIT:   Init_QUEST_BATTLE_WAIT();   break;
        case BATTLE_MODE.BATTLE:              Init_BATTLE();              break;
        case BATTLE_MODE.PRODUCT:             Init_PRODUCT();             break;
        case BATTLE_MODE.RESULT:              Init_RESULT();              break;
        case BATTLE_MODE.FRIEND_REQUEST:      Init_FRIEND_REQUEST();      break;
        case BATTLE_MODE.NEXT_SCENE:          Init_NEXT_SCENE();          break;
        }
	}

    void Init_NONE()
    {
    }
    void Exec_NONE()
    {
        // NONE only makes the first Update enter LOAD_TBL through ChangeMode.
        ChangeMode(BATTLE_MODE.LOAD_TBL);
    }

    void Init_LOAD_TBL()
    {
    }
    void Exec_LOAD_TBL()
    {
        // Polls the table loader each frame and stays in LOAD_TBL while it reports IsLoading.
        m_tbl_loader = BtlTblLoad.Instance;
        if (m_tbl_loader.IsLoading == true)
        {
            return;
        }
        ChangeMode(BATTLE_MODE.LOAD_ASSET_BUNDLE);
    }

    void Init_LOAD_ASSET_BUNDLE()
    {
        // Queues every ship and hero bundle for both players and starts loading;
        // Exec_LOAD_ASSET_BUNDLE then waits on AssetBundleManager.IsDone.
        LoadAndUnloadBtlAssetBundle(load: true);
    }
    void Exec_LOAD_ASSET_BUNDLE()
    {
        if (AssetBundleManager.IsDone == false)
        {
            return;
        }
        ChangeMode(BATTLE_MODE.LOAD);
    }

    void Init_LOAD()
    {
        // The coroutine spreads loading over several frames and raises m_load_completed at its
        // end, which Exec_LOAD polls.
        StartCoroutine(LoadCoroutine());
    }
    void Exec_LOAD()
    {
        if (m_load_completed == false)
        {
            return;
        }

        ChangeMode(BATTLE_MODE.INIT);
    }

    void Init_INIT()
    {
        // Init must run first, because it initialises the camera, GameParam and players that the
        // next two calls use.
        Init();
        m_btl_camera.SetInitCamera();
        m_game_param.SetConditionMark();
    }
    void Exec_INIT()
    {
        // Branches once, the frame after INIT, on the map start data's PvP flag.
        BATTLE_MODE next_mode = IsPvPBattle() ? BATTLE_MODE.PVP_SELECT_ENEMY : BATTLE_MODE.QUEST_BATTLE_INTRO;
        ChangeMode(next_mode);
    }

    void Init_PVP_SELECT_ENEMY()
    {
    }
    void Exec_PVP_SELECT_ENEMY()
    {
        ExecPlay();

        // PvPイントロ終わったら次のモード
        if (m_game_param.m_is_wait_end == true)
        {
            // Once GameParam reports the PvP intro wait has ended, this sends the start request
            // and switches to PVP_BATTLE_WAIT, and the dialog is closed after that.
            PushBattleStartButton();
            BtlUI.Instance.CloseDlialog();
        }
    }
    void LateExec_PVP_SELECT_ENEMY()
    {
        LateExecPlay();
    }
    void FixedExec_PVP_SELECT_ENEMY()
    {
        FixedExecPlay();
    }

    void Init_PVP_BATTLE_WAIT()
    {
    }
    void Exec_PVP_BATTLE_WAIT()
    {
        ExecPlay();
    }
    void LateExec_PVP_BATTLE_WAIT()
    {
        LateExecPlay();
    }
    void FixedExec_PVP_BATTLE_WAIT()
    {
        FixedExecPlay();
    }

    void Init_QUEST_INTRO()
    {
        // Sets the intro buttons, puts the time keeper into battle mode and clears both wait-timer
        // flags for the intro; m_is_battle_started is set here for quests.
        BtlUI.Instance.SetIntroBtlButton();
        BtlUI.Instance.timeKeeper.SetBattleMode();
        m_game_param.m_is_wait_timer_start = false;
        m_game_param.m_is_battle_wait_timer_start = false;
        m_is_battle_started = true;
    }
    void Exec_QUEST_BATTLE_INTRO()
    { 
        bool play = true;
        // The intro counts as finished only when no player reports IsPlayingIntro; a single
        // playing player keeps the mode ticking through ExecPlay.
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            if (m_player[i].IsPlayingIntro())
            {
                play = false;
                break;
            }
        }

        if (play)
        {
            for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
            {
                // EndIntro is called on every player before the mode change, so none is left in
                // its intro state.
                m_player[i].EndIntro();
            }
            ChangeMode(BATTLE_MODE.QUEST_BATTLE_WAIT);
        }
        else
        {
            ExecPlay();
        }
    }
    void FixedExec_QUEST_BATTLE_INTRO()
    {
        FixedExecPlay();
    }

    void Init_QUEST_BATTLE_WAIT()
    {
        // The fort variant of the ready camera is used when any enemy ship reports IsFort.
        BTL_CAMERA camera_mode = GetBtlMain().IsFortBattle() ? BTL_CAMERA.BATTLE_READY_FORT : BTL_CAMERA.BATTLE_READY;
        m_btl_camera.SetCamera(camera_mode);
        BtlUI.Instance.SetWaitBtlButton();
    }
    void Exec_QUEST_BATLE_WAIT()
    {
        // BattleStart switches to BATTLE before ExecPlay runs, so the frame on which the wait ends
        // already ticks in battle mode.
        if (m_game_param.m_is_battle_wait_end)
        {
            BattleStart();
        }
        ExecPlay();
        
    }
    void LateExec_QUEST_BATTLE_WAIT()
    {
        LateExecPlay();
    }
    void FixedExec_QUEST_BATTLE_WAIT()
    {
        FixedExecPlay();
    }

    void Init_BATTLE()
    {
        // Runs inside ChangeMode, so each player's BattleStart happens before the rest of
        // BtlMain.BattleStart.
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            m_player[i].BattleStart();
        }
    }
    void Exec_BATTLE()
    {
        ExecPlay();
    }
    void LateExec_BATTLE()
    {
        LateExecPlay();
    }
    void FixedExec_BATTLE()
    {
        FixedExecPlay();
    }

    void Init_PRODUCT()
    {
        InitProduct();
    }
    void Exec_PRODUCT()
    {
        ExecProduct();
    }
    void FixedExec_PRODUCT()
    {
        FixedExecPlay();
    }

    void Init_RESULT()
    {
        InitResult();
    }
    void Exec_RESULT()
    {
        ExecResult();
    }

    void Init_FRIEND_REQUEST()
    {
        InitFriendRequest();
    }
    void Exec_FRIEND_REQUEST()
    {
        ExecFriendRequest();
    }

    void Init_NEXT_SCENE()
    {
        //チュートリアルバトル終わったらすぐ遷移するので特別処理
        if (TutorialManager.IsTutorial)
        {
            return;
        }


        if (IsQuestWin())
        {
            // The skip-drama setting only suppresses the end drama when the last user quest has
            // is_cleared equal to 1; a first clear always plays it.
            bool skip_drama = GameFunction.IsSkipDrama() && QuestUtil.GetLastUserQuest().is_cleared == 1;
            SvQuestData quest_data = QuestUtil.GetLastBaseQuest();

            //dramaはOK処理の後に、その後mapに移動
            string drama_name = quest_data.end_drama_name;

            //ドラマ再生チェック NONEならそのままBackScene
            if( skip_drama == false && drama_name != "NONE" && !string.IsNullOrEmpty(drama_name) )
            {
                // A drama plays only when it is not skipped and end_drama_name is neither empty
                // nor the literal "NONE"; otherwise the scene goes straight back.
                int change_hero_id = 0;
                // Capture-awaken quests adjust the drama: a nonzero awaken_hero_personal_id takes
                // the success branch, which copies the awakening personal id from the result data
                // and swaps in the entering hero; otherwise the hero id comes from the quest's
                // personal data.
                if( quest_data.type == (int)eQuestType.CAPTURE_AWAKEN_BATTLE )
                {
                    // 覚醒成功しているかどうかでドラマシーンに入るヒーローのIDを変更するためのフラグをセット
                    // ドラマ背景のroomIDも再設定する必要がある
                    if( quest_data.awaken_hero_personal_id != 0 )
                    {
                        // 覚醒成功IDの設定
                        if( GameWork.s_btl_result_data.result_data != null )
                        {
                            HeroAwakeningScene.s_target_hero_personal_id = GameWork.s_btl_result_data.result_data.awakening_personal_id;
                        }

                        // 背景データのroomIDを変更するためのフラグ
                        if( DramaDataManager.Instance.EnteringHero != null )
                        {
                            change_hero_id = DramaDataManager.Instance.EnteringHero.hero_id;
                            DramaDataManager.Instance.SetReplaceChara( change_hero_id );
                        }
                    }
                    else
                    {
                        // 捕獲には失敗
                        HeroPersonalData personalData = BaseDataManager.GetHeroPersonalDataFromQuestID(quest_data.id);
                        change_hero_id = HeroUtil.GetUnderAwakeningQuestPlayingHeroId(personalData.m_personal_data.id);
                    }
                }
                
                DramaDataManager.Instance.RequestChangeScene_Back(drama_name);
            }
            else
            {
                SceneManager.BackScene();
            }
        }
        else
        {
            SceneManager.BackScene();
        }
    }

    /// <summary>
    /// バトル勝利か判定.
    /// </summary>
    private bool IsQuestWin()
    {
        // PvP never counts as a quest win, so a PvP battle always leaves through BackScene.
        if (IsPvPBattle())
        {
            return false;
        }

        // Otherwise the outcome is the map start data's cleared flag.
        if (!GameWork.s_map_start_data.m_is_battle_cleared)
        {
            return false;
        }

        return true;
    }

    void Exec_NEXT_SCENE()
    {
    }
    #region	Load

    /// <summary>
    /// Managers and the ocean are created first, then a frame passes; players are built as new
    /// BtlPlayer(i) and each loads its matching player_data entry. The effect manager is then
    /// awaited before the camera, skills, path agents and replay load.
    /// </summary>
    IEnumerator LoadCoroutine()
    {
        m_load_completed = false;

        // path制御.
        m_path_find_manager.Load();

        // FlyObject事前Load.
        m_fly_manager.Load();

        // エフェクト事前Load.
        m_effect_manager.Load();

        // スプライト管理
        m_sprite_manager.Load();

        //　攻撃範囲予測オブジェクト
        AttackRangePool.Load();
        SkillAttackRangePool.Load();

        // The debug menu can override the ocean model named in the start data.
        string ocean_mdl = DebugBtlMenu.UseDebugOceanMdl ? DebugBtlMenu.DebugOceanMdl : m_start_data.bg_model;
        m_ocean = BtlFunc.CreateOcean( ocean_mdl );
        yield return null;

        // Players are allocated fresh on each load, and the index given to the constructor matches
        // the array slot.
        m_player = new BtlPlayer[BtlDef.PLAYER_MAX];
        for( int i=0; i<BtlDef.PLAYER_MAX; ++i )
        {
            m_player[i] = new BtlPlayer(i);
        }

        for( int i=0; i<BtlDef.PLAYER_MAX; ++i )
        {
            m_player[i].Load( m_start_data.player_data[i] );
        }
        yield return null;

        while (!m_effect_manager.m_load_end)
        {
            //エフェクトマネージャのロード待ち
            yield return null;
        }

        // カメラ
        m_btl_camera.Load();
        // The widget gives the camera's vertical movement range, so it is added before
        // CalculateWidgets.
        m_btl_camera.AddWidgets(m_widget);
        m_btl_camera.CalculateWidgets();

        //　スキル
        m_skill_manager.Load();

        // 経路探索用のエージェントを事前に生成しておく
        PathAgentPool.Load();

            
        // リプレイ
        m_replay_controller.Load();

        // animation timescale
        m_ui_anim_time_scale = SingletonBase<UIManager>.Instance.GetComponent<AnimationTimeScale>();

        //　バトルオブジェクトの全リストを取得する
        int total_btl_obj_count = 0;
        // The total is summed only after every player has loaded, and it sizes the all-objects
        // list used by target search.
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            total_btl_obj_count += m_player[i].GetTotalBtlObjectCount();
        }
        BtlTargetSearch.CreateBtlObjectAllList(total_btl_obj_count);

        m_load_completed = true;
    }

    #endregion

    #region	Init

    /// <summary>
    /// Runs once, inside Init_INIT: resets managers, decides the fort flag from enemy ships before
    /// the ocean init, and inits players. Replay mode and the seed are fixed before per-player
    /// skill, hero and HP setup and before GameParam is set from the attack player's data.
    /// </summary>
    void Init()
    {
        m_fly_manager.Init();
        m_effect_manager.Init();

        m_btl_camera.Init();
        m_game_param.Init();
        m_replay_controller.Init();
        m_command_rand_seed.Init();

        m_skill_manager.Init();

        // Cached in a field because IsFortBattle scans the enemy ships on every call; the ocean
        // needs the flag at init.
        m_is_fort_battle = IsFortBattle();
        m_ocean.Init( m_is_fort_battle );
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
            m_player[i].Init();

        m_sprite_manager.Init();

        BtlUI.Instance.Init();

        IsInitComplete = true;

        m_stop_wait_frame = -1;

        // SetReplayMode must come before SetRandSeed, which reads the mode to decide between
        // reading and recording the seed.
        SetReplayMode();
        SetRandSeed();

        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            m_player[i].SetPassiveSkill();
            m_player[i].SetHeroParam();
            m_player[i].ApplyPassiveEffect_HP();
            m_player[i].ApplyExpeditionData();
            m_player[i].SetMyShipDeadCondition();
        }

        //　戦闘開始周りの初期化
        m_game_param.Set(
            m_start_data.battle_id,
            m_start_data.time_limit,
            m_start_data.player_data[(int)PLAYER_TYPE.ATTACK],
            m_start_data.continue_data
        );

        // Ship life gauges are refreshed after the passive HP effects above have been applied.
        for (int i = 0; i < BtlUI.Instance.m_ship_life.Length; ++i)
        {
            BtlUI.Instance.m_ship_life[i].SetHP();
        }
    }

    /// <summary>
    /// ゲーム内データのリセット
    /// </summary>
    void ResetData()
    {
        //　画像系
        m_fly_manager.Init();
        m_effect_manager.Init();

        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
            m_player[i].Reset();
    }

#endregion

    /// <summary>
    /// 更新処理
    /// </summary>
    void ExecPlay()
    {
        // Camera, skills, slow motion and the pause countdown run before players, so players see
        // this frame's speed; collision follows all movement, and GameParam runs last so its end
        // check covers the whole frame. The PROFILE_START/END pairs only bracket timing sections.
        BtlFunc.PROFILE_START( "CAMERA", BtlFunc.PROFILE_LV_CATEGORY );
        m_btl_camera.Exec();
        m_skill_manager.Exec();
        ExecSlow();
        ExecStop();
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );


        BtlFunc.PROFILE_START( "PLAYER", BtlFunc.PROFILE_LV_CATEGORY );
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            m_player[i].Exec();
        }
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );


        BtlFunc.PROFILE_START( "FLY OBJECT", BtlFunc.PROFILE_LV_CATEGORY );
        m_fly_manager.Exec();
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );

        BtlFunc.PROFILE_START("EFFECT MANAGER", BtlFunc.PROFILE_LV_CATEGORY);
        m_effect_manager.Exec();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

        BtlFunc.PROFILE_START( "SPRITE MANAGER", BtlFunc.PROFILE_LV_CATEGORY );
        m_sprite_manager.Exec();
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );


        BtlFunc.PROFILE_START("COLLISION", BtlFunc.PROFILE_LV_CATEGORY);
        Collision();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
    

        BtlFunc.PROFILE_START( "ATTACK COLLISION", BtlFunc.PROFILE_LV_CATEGORY );
        BtlFunc.PROFILE_END( 1 );

        BtlFunc.PROFILE_START("UI", BtlFunc.PROFILE_LV_CATEGORY);
        BtlUI.Instance.Exec();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

        BtlFunc.PROFILE_START( "ETC", BtlFunc.PROFILE_LV_CATEGORY );
        m_game_param.Exec();

        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );


        // When GameParam reports the battle has ended, PRODUCT begins after this frame's work, and
        // InitProduct runs inside this call.
        if( m_game_param.m_is_end )
        {
            ChangeMode( BATTLE_MODE.PRODUCT );
        }
    }

    void LateExecPlay()
    {
        BtlFunc.PROFILE_START("PLAYER LATE", BtlFunc.PROFILE_LV_CATEGORY);
        for( int i=0; i<BtlDef.PLAYER_MAX; ++i )
        {
            m_player[i].LateExec();
        }
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

        BtlFunc.PROFILE_START("SPRITE MANAGER LATE", BtlFunc.PROFILE_LV_CATEGORY);
        m_sprite_manager.LateExec();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
    }

    /// <summary>
    /// Only players do physics-step work.
    /// </summary>
    void FixedExecPlay()
    {
        BtlFunc.PROFILE_START("PLAYER LATE", BtlFunc.PROFILE_LV_CATEGORY);
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            m_player[i].FixedExec();
        }
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
    }

    /// <summary>
    /// 戦闘終了初期化
    /// </summary>
    void InitProduct()
    {
        // Normal speed is restored first, so the ending plays at 1x even if slow motion or a
        // changed speed was active.
        BtlFunc.SetTimeSpeed( 1 );
        BtlFunc.SetGameSpeedRate( 1.0f );

        UIBattleMenu.CloseWindow();

        // Replay data is saved as soon as the battle ends.
        m_replay_controller.SaveReplayWork();

        m_sprite_manager.HideSprite(BTL_SPRITE.HP_BAR_ATTACK, BTL_SPRITE.HP_BAR_DEFENSE, BTL_SPRITE.HP_BAR_LEADER_ATTACK, BTL_SPRITE.HP_BAR_LEADER_DEFENSE);
        // Status-change effects are stopped only on the side for which BtlFunc.IsPlayer is true.
        for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
        {
            if (BtlFunc.IsPlayer(i))
            {
                foreach (CharaBase c in m_player[i].m_soldier)
                {
                    c.StopStatusChangeEffect();
                }
            }
        }

        // Every side's AI is stopped; soldiers get SetGameClear(true) only on the player side and
        // only when GameParam reports a win, so enemy soldiers always get false.
        for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
        {
            m_player[i].m_ai_stop = true;

            bool is_win = false;
            if (BtlFunc.IsPlayer(i))
            {
                is_win = m_game_param.IsWin();
            }

            foreach (CharaBase c in m_player[i].m_soldier)
            {
                c.SetGameClear(is_win);
            }
        }

        // A loss opens the give-up dialog unless it is already open, and IsProductWait holds
        // PRODUCT while that dialog stays open.
        if (!BtlUI.Instance.m_is_giveup_open && !m_game_param.IsWin())
        {
            BtlUI.Instance.OpenGiveUpDialog();
        }

        // Win display and sound play only for a win that did not come from the enemy giving up.
        if (m_game_param.IsWin() && !m_game_param.m_give_up_enemy)
        {
            BtlUI.Instance.SetWinComplete();
            SeManager.PlaySE("BTL_41");
        }

        m_result_wait = RESULT_UI_WAIT_TIME;
    }

    /// <summary>
    /// 戦闘終了からの更新
    /// </summary>
    void ExecProduct()
    {
        // Same subsystem order as ExecPlay but without slow motion, pause, collision or GameParam,
        // so nothing can end the battle a second time.
        m_btl_camera.Exec();
        m_skill_manager.Exec();

        BtlFunc.PROFILE_END(1);

        BtlFunc.PROFILE_START("PLAYER", BtlFunc.PROFILE_LV_CATEGORY);
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            m_player[i].Exec();
        }
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

        BtlFunc.PROFILE_START("FLY OBJECT", 1);
        m_fly_manager.Exec();
        BtlFunc.PROFILE_END(1);

        BtlFunc.PROFILE_START("EFFECT MANAGER", 1);
        m_effect_manager.Exec();
        BtlFunc.PROFILE_END(1);

        BtlFunc.PROFILE_START("SPRITE MANAGER", BtlFunc.PROFILE_LV_CATEGORY);
        m_sprite_manager.Exec();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

        BtlFunc.PROFILE_START("UI", BtlFunc.PROFILE_LV_CATEGORY);
        BtlUI.Instance.Exec();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

        // 船沈む演出用の更新
        bool is_wait = IsProductWait();
        // IsProductWait decides when the ending is over; until then the scene keeps animating the
        // sinking ships.
        if (is_wait)
        {
            return;
        }

        

        // 戦闘終了からリザルト画面に移行
        ChangeMode(BATTLE_MODE.RESULT);
    }

    /// <summary>
    /// リザルト画面の初期化
    /// </summary>
    public void InitResult()
    {

        //--------------------------------------------------------
        // 戦闘が終了したので、戦闘開始時に生成したデータを開放する
        //--------------------------------------------------------
        for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
        {
            // Ship managers release their battle-time data before any early return, so this
            // happens for PvP too.
            m_player[i].m_ship_manager.EndBattle();
        }

        //進んだ時にUIが見えないようにここでcloseしておく
        BtlUI.Instance.ReleaseTapEvent();
        BtlUI.Instance.CloseDlialog();
        BtlUI.FadeOut();


        BtlFunc.SetTimeSpeed( 1 );
        BtlFunc.SetGameSpeedRate( 1.0f );

        UIBattleMenu.CloseWindow();

        // アリーナ敵選択に入って即ギブアップならリザルトに行かずシーン戻り
        if( IsPvPBattle() && !GetBtlMain().m_is_battle_started )
        {
            // A PvP battle left during enemy select never set m_is_battle_started, so it skips the
            // result window and goes to NEXT_SCENE.
            ChangeMode( BATTLE_MODE.NEXT_SCENE );
            return;
        }

        UIManager.BeginGroup( "result" );
        // The result window lives in its own "result" UI group, which InitFriendRequest clears
        // before opening the friend window.
        GameObject go = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Battle/result_window", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null );
        m_ui_result = go.GetComponent<UIResult>();
        UIManager.EndGroup();
    }

    /// <summary>
    /// リザルト画面での更新
    /// </summary>
    public void ExecResult()
    {
        BtlFunc.PROFILE_START("SHIP", BtlFunc.PROFILE_LV_CATEGORY);
        // Ships keep their effects running while the result UI is shown.
        for( int i = 0; i < BtlDef.PLAYER_MAX; ++i )
            m_player[i].m_ship_manager.ExecEffect();
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );

        // UIが終了するのを待つ
        if (m_ui_result.m_end)
        {
            ChangeMode(BATTLE_MODE.FRIEND_REQUEST);
        }
    }

    public void InitFriendRequest()
    {
        // クエストでないなら申請しない
        if (m_start_data.battle_id == 0)
        {
            // Only battle_id 0 reaches this; the helper comes from the attack player's start data,
            // and a null helper or a status of 3 skips the friend window.
            SvFriendProfileData helper = GetBtlPlayer(PLAYER_TYPE.ATTACK).m_start_data.helper_data;

            // helperでない　または　すでに申請 なら申請しない
            // ここはもともとのソースに直書き
            if (helper != null && helper.status != 3)
            {
                UIManager.ClearGroup("result");
                UIManager.BeginGroup("result_friend");
                GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Battle/result_friend", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
                m_ui_result_friend = go.GetComponent<UIResultFriend>();
                m_ui_result_friend.Open(helper);
                UIManager.EndGroup();

                return;
            }
        }

        // Reached whenever no friend window opened, so Exec_FRIEND_REQUEST, which reads
        // m_ui_result_friend, never runs without one.
        ChangeMode(BATTLE_MODE.NEXT_SCENE);
    }

    public void ExecFriendRequest()
    {
        BtlFunc.PROFILE_START("SHIP", BtlFunc.PROFILE_LV_CATEGORY);
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
            m_player[i].m_ship_manager.ExecEffect();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

        // UIが終了するのを待つ
        if (m_ui_result_friend.m_end)
        {
            ChangeMode(BATTLE_MODE.NEXT_SCENE);
        }
    }

    //--------------------------------------------------

    /// <summary>
    /// 当たり判定を行う.
    /// </summary>
    private void Collision()
    {
        // キャラクター同士
        for( int pl1=0; pl1<BtlDef.PLAYER_MAX; ++pl1 )
        {
            // Both outer loops run over all players, so soldiers are tested against their own side
            // as well as the other side.
            for( int pl2=0; pl2<BtlDef.PLAYER_MAX; ++pl2 )
            {
                for (int i = 0; i < m_player[pl1].m_soldier_count; ++i)
                {
                    CharaBase c1 = m_player[pl1].m_soldier[i];
                    for (int k = 0; k < m_player[pl2].m_soldier_count; ++k)
                    {
                        CharaBase c2 = m_player[pl2].m_soldier[k];
                        CharaBase.CharaCollision( c1, c2 );
                    }

                    // モンスター戦闘時、モンスターとプレイヤーの衝突判定を行う
                    if (IsMonsterBattle())
                    {
                        // In a monster battle each soldier c1 is also collided with the enemy's
                        // monster.
                        Monster monster = GetMonster();
                        if (monster != null)
                        {
                            // The collision step follows game time: at Time.timeScale 1 it is 0.2,
                            // at 0.5 it is 0.1, and at 0 it is 0.
                            float time_scale = 0.2f * Time.timeScale;
                            BtlFunc.CalcCharaMonsterCollision( c1, monster, time_scale );
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// プレイヤーの取得.
    /// </summary>
    public BtlPlayer GetBtlPlayer(PLAYER_TYPE pl_type)
    {
        // Casts the enum to its integer value, so PLAYER_TYPE values serve directly as array
        // indices.
        return GetBtlPlayer( (int)pl_type );
    }
    public BtlPlayer GetBtlPlayer(int pl_idx)
    {
        return m_player[pl_idx];
    }

    //基本使用せず、データを変更して使ってください
    public AD_TYPE GetPlayerAD(int pl_idx)
    {
        return m_player[pl_idx].m_ad;
    }
    public AD_TYPE GetOppositePlayerAD( int pl_idx )
    {
        return BtlFunc.GetOppositeAD(m_player[pl_idx].m_ad);
    }

    /// <summary>
    /// AD_TYPEから、BtlPlayerを取得する
    /// </summary>
    /// <param name="ad_type"></param>
    /// <returns></returns>
    public BtlPlayer GetBtlPlayerAD(AD_TYPE ad_type)
    {
        // Returns the first player whose AD type matches; with no match it calls the debug break
        // and falls back to player 0.
        for (int i=0; i<BtlDef.PLAYER_MAX; ++i)
        {
            if (m_player[i].m_ad == ad_type)
                return m_player[i];
        }
        //ここに来たらおかしい
        BtlFunc.DEBUG_BREAK();
        return m_player[0];
    }

    /// <summary>
    /// 相手のプレイヤーを取得する
    /// </summary>
    /// <param name="pl_idx"></param>
    /// <returns></returns>
    public BtlPlayer GetOppositeBtlPlayer(int pl_idx)
    {
        int opp_id = BtlFunc.GetOppositePlIdx(pl_idx);
        return m_player[opp_id];
    }

    public AD_TYPE GetADType(int pl_idx)
    {
        return m_start_data.player_data[ pl_idx ].hero_ad_type;
    }
    public int GetPlayerIdxADType(AD_TYPE ad_type)
    {
        // The same search, returning the player's m_index, or -1 after the debug break when
        // nothing matches.
        foreach (BtlPlayer pl in m_player)
        {
            if (pl.m_ad == ad_type)
                return pl.m_index;
        }
        BtlFunc.DEBUG_BREAK();
        return -1;
    }

    /// <summary>
    /// 船の取得.
    /// </summary>
    public Ship GetShip(int pl_idx, int ship_idx)
    {
        return m_player[pl_idx].m_ship[ship_idx];
    }

    /// <summary>
    /// 戦艦のIndex取得.
    /// </summary>
    public int GetMotherShipIdx( int pl_idx )
    {
        return m_player[pl_idx].m_mother_ship_index;
    }
    public int GetMotherShipIdx( AD_TYPE ad_type )
    {
        return GetBtlPlayerAD( ad_type ).m_mother_ship_index;
    }

    /// <summary>
    /// 戦艦の船取得.
    /// </summary>
    public Ship GetMotherShip( int pl_idx )
    {
        // The ship array comes from the player found through pl_idx's AD type, while the index
        // comes from pl_idx's own mother ship index.
        return GetBtlPlayerAD( GetPlayerAD(pl_idx) ).m_ship[GetMotherShipIdx(pl_idx)];
    }
    /// <summary>
    /// 戦艦の船取得　ADで指定（主にUIを表示する際に役立ちます）
    /// </summary>
    public Ship GetMotherShip(AD_TYPE ad_type)
    {
        return GetBtlPlayerAD(ad_type).m_ship[GetMotherShipIdx(ad_type)];
    }

    public Ship GetMotherShip( PLAYER_TYPE pl_type )
    {
        return GetBtlPlayer( pl_type ).m_ship[(int)m_player[(int)pl_type].m_mother_ship_index];
    }

    /// <summary>
    /// 船が戦艦か.
    /// </summary>
    public bool IsMotherShip( int pl_idx, int ship_idx )
    {
        // Compares against the mother ship's m_index, so ship_idx must use the same numbering as
        // that field.
        return (GetMotherShip( pl_idx ).m_index == ship_idx);
    }

    /// <summary>
    /// キャラクターの取得.
    /// </summary>
    public CharaBase GetCharaSoldier( int pl_idx, int soldier_idx )
    {
        return m_player[pl_idx].m_soldier[soldier_idx];
    }

    /// <summary>
    /// タイマーが開始しているかどうか
    /// </summary>
    /// <returns>開始済みならtrue</returns>
    public bool IsTimerStarted()
    {
        return m_game_param.m_is_timer_start;
    }

    /// <summary>
    /// タイマー開始
    /// </summary>
    public void StartTimer()
    {
        m_game_param.m_is_timer_start = true;
    }

    /// <summary>
    /// 戦闘開始待ちタイマー開始
    /// </summary>
    public void StartBattleWaitTimer()
    {
        m_game_param.m_is_battle_wait_timer_start = true;
    }

    /// <summary>
    /// スロー設定.
    /// </summary>
    public void SetSlow( float rate, float time )
    {
        // The timer is time multiplied by rate: SetSlow(0.5f, 2f) stores 1.0, which ExecSlow
        // counts down by BtlFunc.GetFrameTime(false) on each play tick.
        m_slow_timer = time * rate;

        BtlFunc.SetGameSpeedRate( rate );
    }

    /// <summary>
    /// スロー更新.
    /// </summary>
    private void ExecSlow()
    {
        if(m_slow_timer > 0.0f)
        {
            // When the timer reaches zero or below, speed returns to BtlDef.TIME_SPEED, and the
            // timer stays non-positive until SetSlow arms it again.
            m_slow_timer -= BtlFunc.GetFrameTime(false);
            if(m_slow_timer <= 0.0f)
            {
                BtlFunc.SetTimeSpeed( BtlDef.TIME_SPEED );
            }
        }
    }

    /// <summary>
    /// 一時停止.
    /// </summary>
    public void SetStop()
    {
        // The pause is not immediate: the next ExecStop counts this to 0 and applies it then.
        m_stop_wait_frame = 1;
    }

    /// <summary>
    /// 一時停止.
    /// </summary>
    private void ExecStop()
    {
        if( m_stop_wait_frame > 0 )
        {
            --m_stop_wait_frame;
            if( m_stop_wait_frame <= 0 )
            {
                m_stop_wait_frame = -1;
              
                // Game time stops, the UI animation list is recalculated and flagged, and the
                // battle-end and auto buttons are disabled; ResetStop reverses each of these
                // steps.
                BtlFunc.SetGameStop();
                m_ui_anim_time_scale.CalcAnimationList();
                m_ui_anim_time_scale.SetFlag(true);

                m_stop_mode = true;

                BtlUI.Instance.SetBtlEndButtonState(false);
                BtlUI.Instance.SetAutoButtonState(false);
            }
        }
    }

    /// <summary>
    /// 一時停止解除.
    /// </summary>
    public void ResetStop()
    {
        m_stop_mode = false;

        // Restores BtlDef.TIME_SPEED rather than whatever speed was in force before the pause.
        BtlFunc.SetTimeSpeed( BtlDef.TIME_SPEED );
        m_ui_anim_time_scale.SetFlag(false);

        BtlUI.Instance.SetBtlEndButtonState(true);
        BtlUI.Instance.SetAutoButtonState(true);
    }

    /// <summary>
    /// 海の高さの取得
    /// </summary>
    /// <returns></returns>
    public float GetOceanHeight()
    {
        // Gameplay sea level sits BtlDef.DOWN_OCEAN_HEIGHT below the ocean object; with the ocean
        // at y 0 and an offset of 0.5 this returns -0.5.
        return m_ocean.transform.position.y - BtlDef.DOWN_OCEAN_HEIGHT;
    }

    /// <summary>
    /// リプレイに関する設定
    /// </summary>
    private void SetReplayMode()
    {
        // リプレイ再生かリプレイ記録か
        // 通常の戦闘はリプレイ記録
        if (BtlDef.TEST_REPLAY)
        {
            // リプレイデータをロードしてから
            m_replay_controller.LoadReplayWork();
            // Replay work must be loaded before REPLAY mode is set, because SetRandSeed then
            // searches it for the seed command.
            m_replay_controller.SetReplayMode(REPLAY_MODE.REPLAY);
        }
        else
        {
            m_replay_controller.SetReplayMode(REPLAY_MODE.RECORD);
        }
    }

    /// <summary>
    /// リプレイの場合は前回の戦闘からランダムシードを取得
    /// レコードの場合はランダムシードを取得して記録に残す
    /// </summary>
    private void SetRandSeed()
    {
        int rand_seed = 0;
        int turn = 0;

        // The seed belongs to turn 0: a replay reads the RAND_SEED command's tmp_idx[0], while
        // recording takes the clock ticks narrowed to int and stores them as a turn-0 command, so
        // a replay reproduces the same random sequence.
        if (m_replay_controller.GetReplayMode() == REPLAY_MODE.REPLAY)
        {
            ReplayCommand command = m_replay_controller.SearchCommand(turn, REPLAY_CMD_TYPE.RAND_SEED);
            rand_seed = command.tmp_idx[0];
        }
        else
        {
            rand_seed = (int)System.DateTime.Now.Ticks;
            m_replay_controller.SetCommandRandSeed(ref m_command_rand_seed, turn, rand_seed);
            m_replay_controller.SetCommand(m_command_rand_seed);
        }

        BtlFunc.BTL_RAND_SEED(rand_seed);
    }

    /// <summary>
    /// 次の戦闘へ
    /// </summary>
    public void NextEnemy()
    {
        SceneManager.ChangeScene("next_enemy", SceneManager.Type.Object, false, false, true, false);
    }    

    /// <summary>
    /// 戦闘開始ウェイト
    /// </summary>
    public void BattleWaitStart()
    {
        // ChangeMode first runs Init_QUEST_BATTLE_WAIT, which sets the normal ready camera; the
        // boss camera set next replaces it, and the time keeper switches to wait mode.
        ChangeMode(BATTLE_MODE.QUEST_BATTLE_WAIT);

        BTL_CAMERA camera_mode = IsFortBattle() ? BTL_CAMERA.BATTLE_READY_FORT_BOSS : BTL_CAMERA.BATTLE_READY_BOSS;
        m_btl_camera.SetCamera(camera_mode);
        BtlUI.Instance.SetWaitBtlButton();
        BtlUI.Instance.timeKeeper.SetBattleWaitMode();
    }

    /// <summary>
    /// PvP戦闘かどうかを判定
    /// </summary>
    public bool IsPvPBattle() { return GameWork.s_map_start_data.m_is_pvp_battle; }

    /// <summary>
    /// 復讐戦かどうか判定
    /// </summary>
    public bool IsRevengeBattle() { return IsPvPBattle() && GameWork.s_map_start_data.m_is_revenge_battle; }

    /// <summary>
    /// 戦闘開始ボタンを押した時の処理
    /// </summary>
    public void PushBattleStartButton()
    {
        if (IsPvPBattle())
        {
            // The mode changes before the request is sent, and m_is_battle_started is set so the
            // result window is shown even if the battle ends before BattleStartForPvP runs.
            ChangeMode(BATTLE_MODE.PVP_BATTLE_WAIT);
            BtlStart.StartPvPBattle(GameWork.s_map_start_data.m_is_pvp_user_id, BattleStartForPvP);
            m_is_battle_started = true;
        }
        else
        {
            BattleWaitStart();
        }
    }

    /// <summary>
    /// 戦闘開始
    /// </summary>
    public void BattleStart()
    {
        // Returns at once when already in BATTLE, so the quest wait path and the PvP coroutine
        // cannot start the battle twice.
        if (m_mode == BATTLE_MODE.BATTLE)
        {
            return;
        }

        ChangeMode(BATTLE_MODE.BATTLE);

        // Every player ends its intro and gets AllAttack, but only the attack player enters
        // BattleStartMode.
        foreach (BtlPlayer player in m_player)
        {
            player.EndIntro();
            player.AllAttack();
        }

        BtlUI.Instance.timeKeeper.SetBattleMode();
        GetBtlPlayer(PLAYER_TYPE.ATTACK).BattleStartMode();

        // Leader HP bar names are hidden, and the status-change and defeat displays are enabled
        // now that fighting has begun.
        m_sprite_manager.SetHpBarNameFlag(BTL_SPRITE.HP_BAR_LEADER_ATTACK, false);
        m_sprite_manager.SetHpBarNameFlag(BTL_SPRITE.HP_BAR_LEADER_DEFENSE, false);
        m_sprite_manager.m_status_change_mgr.m_start_ok = true;
        BtlUI.Instance.defeatInfo.m_start_ok = true;
        BtlUI.Instance.m_achive_label.gameObject.SetActive(false);

        // 戦闘開始のSE
        SeManager.PlaySE("BTL_34");

        if (!IsPvPBattle())
        {
            // ドラモソーサリアでは敵は自動操縦
            SvQuestData data = QuestUtil.GetLastBaseQuest();
            // DRAMATIC_SORCERIA quests put the enemy under auto control; PvP enemies are switched
            // to auto in _BattleStartForPvP instead.
            if (data != null && data.type == (int)eQuestType.DRAMATIC_SORCERIA)
            {
                BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).SetAutoMode(true);
            }
        }
    }

    public void BattleStartForPvP()
    {
        // Passed as the callback to BtlStart.StartPvPBattle in PushBattleStartButton.
        StartCoroutine(_BattleStartForPvP());
    }
    private IEnumerator _BattleStartForPvP()
    {
        BtlUI.Instance.m_start_btn.gameObject.SetActive(false);
        BtlUI.Instance.m_select_btn.gameObject.SetActive(false);

        m_btl_camera.SetCamera(BTL_CAMERA.BATTLE_READY_PVP);

        // WaitForSeconds uses scaled time, so this one-second delay lengthens if Time.timeScale is
        // lowered.
        yield return new WaitForSeconds(1f);

        BtlUI.Instance.AllAttack();

        // Compares BATTLE_MODE values numerically, so whether BattleStart runs depends on the
        // declaration order of that enum's members.
        if( m_mode <= BATTLE_MODE.QUEST_BATTLE_WAIT )
        {
            BattleStart();
        }

        // The enemy is switched to auto whether or not BattleStart ran above.
        BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).SetAutoMode(true);
    }

    /// <summary>
    /// バトルに必要なアセットのロードやアンロード
    /// </summary>
    void LoadAndUnloadBtlAssetBundle(bool load)
    {
        // プレイヤーの船と敵の船の情報がある
        for( int pl_idx=0; pl_idx<m_start_data.player_data.Length; ++pl_idx )
        {
            // For each player entry, every ship's bundles are queued and then each soldier's hero
            // bundles; the awakened flag selects which hero asset set is listed.
            BtlStartPlayerData pl_data = m_start_data.player_data[ pl_idx ];
            for( int ship_idx=0; ship_idx<pl_data.ship_data.Length; ++ship_idx )
            {
                // 船のほう
                LoadAndUnloadBtlAssetBundleShip( load, pl_data.ship_data[ ship_idx ].ship_all_data, pl_idx );

                // ヒーローのほう
                for( int hero_idx=0; hero_idx<pl_data.ship_data[ ship_idx ].ship_all_data.soldiers.Length; ++hero_idx )
                {
                    SvSoldierTeamObj data     = pl_data.ship_data[ ship_idx ].ship_all_data.soldiers[ hero_idx ];
                    int hero_id               = data.hero.hero_id;
                    bool awaken = CharaHero.IsAwokenHero( data.hero );
                    LoadAndUnloadBtlAssetBundleHero(load, pl_idx, hero_id, awaken);
                }
            }
        }

        // 戦艦以外の沈むやつ
        if( GetSPTreasureShipCount() > 0 )
        {
            // Special treasure ships share one asset set, queued once under player index 1
            // whenever the count is above zero.
            LoadAndUnloadBtlAssetBundleShip( load, SPTreasureShip.SP_TREASURE_SHIP, 1 );   // プレイヤー攻撃は1>1.インデックスで敵は0>0.インデックス
        }


        if (load)
        {
            // One start or unload call after all the queuing acts on every path queued above.
            AssetBundleManager.LoadStorageOrDownloadStart();
        }
        else
        {
            AssetBundleManager.UnloadExec();
        }
    }
    
    void LoadAndUnloadBtlAssetBundleHero(bool load, int pl_idx, int hero_id, bool awaken)
    {
        // Both the hero row and its unit type row come from the data tables, which is why LOAD_TBL
        // must finish before LOAD_ASSET_BUNDLE.
        ClHeroData table_hero = DataTableManager.GetData<ClHeroData>(hero_id);
        ClUnitTypeData table_unit_type = DataTableManager.GetData<ClUnitTypeData>(table_hero.unit_type);

        var path_list = CharaHero.GetAssetPathAll(table_hero, table_unit_type, pl_idx, awaken);
        if (load)
        {
            foreach (string path in path_list)
            {
                AssetBundleManager.LoadStorageOrDownloadFile(path, useUrlPath: true);
            }
        }
        else
        {
            foreach (string path in path_list)
            {
                AssetBundleManager.UnloadFile(path);
            }
        }
    }

    void LoadAndUnloadBtlAssetBundleShip(bool load, SvShipAllData ship_all_data, int pl_idx)
    {
        // The player index is turned into a player type before the ship's asset paths are listed.
        var path_list = ShipBase.GetAssetPathAll(ship_all_data, BtlFunc.GetPlayerType(pl_idx));

        if (load)
        {
            foreach (string i in path_list)
                AssetBundleManager.LoadStorageOrDownloadFile(i, useUrlPath: true);
        }
        else
        {
            foreach (string i in path_list)
                AssetBundleManager.UnloadFile(i);
        }
    }

    private bool IsProductWait()
    {
        // Decreases on every PRODUCT frame, even while the give-up dialog is open; if the dialog
        // closes at -4, the next frame already returns false and the result starts.
        m_result_wait -= BtlFunc.GetFrameTime(false);
        if (m_result_wait <= 0.0f && !BtlUI.Instance.m_is_giveup_open)
        {
            BtlUI.Instance.CloseDlialog();
            BtlUI.FadeOut();

            // Returns false only once the countdown has passed -RESULT_SHIP_SINK_TIME with the
            // dialog closed; until then PRODUCT keeps running.
            if (m_result_wait <= -RESULT_SHIP_SINK_TIME)
            {
                return false;
            }
        }

        return true;
    }

    public int GetSPTreasureShipCount()
    {
        // The test flag forces one treasure ship.
        if( BtlDef.TEST_FORCE_SPSHIP )
        {
            return 1;
        }

		// Otherwise the count is the quest response's sp_ship_num, or 0 when there is no response.
		if (m_start_data.quest_battle_response != null)
		{
			return m_start_data.quest_battle_response.sp_ship_num;
		}
		return 0;
    }

    public bool IsShipBattle()
    {
        // Enemy ships decide the battle type; null slots are skipped and the first match returns
        // true.
        BtlPlayer p = GetBtlPlayer(PLAYER_TYPE.ENEMY);// 出現モンスター情報は敵が指定している
        foreach( var s in p.m_ship )
        {
            if (s != null && s.IsShip())
                return true;
        }
        return false;
    }
    public bool IsFortBattle()
    {
        BtlPlayer p = GetBtlPlayer(PLAYER_TYPE.ENEMY);// 出現モンスター情報は敵が指定している
        foreach (var s in p.m_ship)
        {
            if (s != null && s.IsFort())
                return true;
        }
        return false;
    }

    public bool IsMonsterBattle()
    {
        // Same scan as IsShipBattle, but testing IsMonster.
        BtlPlayer p = GetBtlPlayer(PLAYER_TYPE.ENEMY);// 出現モンスター情報は敵が指定している
        foreach (var s in p.m_ship)
        {
            if (s != null && s.IsMonster())
                return true;
        }
        return false;
    }
    //モンスターを取得する
    public Monster GetMonster()
    {
        // Returns the first enemy ship that reports IsMonster, cast to Monster, or null when there
        // is none.
        BtlPlayer p = GetBtlPlayer(PLAYER_TYPE.ENEMY);// 出現モンスター情報は敵が指定している
        foreach( var s in p.m_ship )
        {
            if (s != null && s.IsMonster())
                return (Monster)s;
        }
        return null;
    }

    //
    // クエスト固有　鯖経由の為　簡易処理
    //
    public SvMapData GetHardModeRatioMapData()
    {
        // PvP battles have no quest map data, so callers must handle a null result.
        if (IsPvPBattle())
            return null;

        return QuestUtil.GetLastMapData();
    }
}
