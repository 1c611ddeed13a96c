/*
 * Plays a scripted drama scene by pulling commands from a CommandParser one at a time and running
 * each through the handler mapped to its command type. Awake builds one shared DramaProperty and
 * hands it to every handler. Start loads the parser's assets and calls Initialize, and the panel
 * fade-in (or an immediate Begin when fading is off) starts the ProceedScene coroutine. Commands
 * whose branch tag is not chosen are skipped, taps release commands that wait for input, and the
 * skip button fast-forwards through ExecuteSkip. The END handler's callback fades the panel out,
 * after which the player either tears itself down or, without a SceneManager, replays from the
 * first command.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Drama;

public class DramaPlayer : MonoBehaviour
{
    private const float PANEL_FADE_SEC = 0.5f;
    public event Action eventFadeIn;
    public event Action eventFadeOut;
    public event Action eventBegins;
    public event Action eventFinished;
    public const string SKIP_BUTTON_KEY = "Show_Skip_Button";
    public bool letter_box_visible = true;
    public bool do_panel_fade = true;
    public bool auto_click = false;
    public bool auto_select = false;
    public static bool s_do_typing = true;
    public static bool s_force_main_chara_unawaken = false;

    /// <summary>
    /// Shared by every instance: reset on creation, in Initialize and before each command in
    /// ProceedScene, set by End, and read by IsTapEnable and IsFinished.
    /// </summary>
    private static bool s_is_finished = false;

    // パーツ
    [SerializeField] private DramaLogViewer m_logviewer;
    public DramaFade m_fade;
    [SerializeField] private Transform m_scaling_node;
    [SerializeField] private Transform m_transform_node;
    [SerializeField] private Transform m_top_node;
    [SerializeField] private Transform m_center_node;
    [SerializeField] private Transform m_bottom_node;
    [SerializeField] private Transform m_left_node;
    [SerializeField] private Transform m_right_node;
    [SerializeField] private TalkerCharacter m_left;
    [SerializeField] private TalkerCharacter m_right;
    [SerializeField] private TalkerNarration m_narration;
    [SerializeField] private TalkerTextBox m_text_box;
    [SerializeField] private TalkerBalloon m_outside;
    [SerializeField] private UIPlayTween m_buttons_tween;
    [SerializeField] private UIEventListener m_skip_btn;
    [SerializeField] private UIEventListener m_log_btn;
    [SerializeField] private BgHandler m_hdl_bg;
    [SerializeField] private PutObjHandler m_hdl_put_obj;
    [SerializeField] private SelectionHandler m_hdl_selection;
    [SerializeField] private TweenHandler m_hdl_tween;
    [SerializeField] private BoxCollider m_tap_collider;
    [SerializeField] private UIEventListener m_tap_detector;
    // コマンドハンドラー
    private EffectHandler m_hdl_effect = new EffectHandler();
    private InitHandler m_hdl_init = new InitHandler();
    private EndHandler m_hdl_end = new EndHandler();
    private FadeHandler m_hdl_fade = new FadeHandler();
    private NarrationHandler m_hdl_narration = new NarrationHandler();
    private PutCharaHandler m_hdl_put_chara = new PutCharaHandler();
    private SeHandler m_hdl_se = new SeHandler();
    private CharaBranchSetHandler m_hdl_chara_branch_set = new CharaBranchSetHandler();
    private SelectionSetHandler m_hdl_selection_set = new SelectionSetHandler();
    private TalkHandler m_hdl_talk = new TalkHandler();
    private BgmHandler m_hdl_bgm = new BgmHandler();
    private WaitHandler m_hdl_wait = new WaitHandler();
    private AwakeningHandler m_hdl_awaken = new AwakeningHandler();
    private TutorialHandler m_hdl_tutorial = new TutorialHandler();
    private TalkSysHandler m_hdl_talk_sys = new TalkSysHandler();
    private TalkOutsideHandler m_hdl_talk_out = new TalkOutsideHandler();
    private ExplanationHandler m_hdl_explanation = new ExplanationHandler();
    private SceneChangeHandler m_hdl_scene_change = new SceneChangeHandler();
    private HeroJoinInHandler m_hdl_join_in = new HeroJoinInHandler();
    private ClearHandler m_hdl_clear = new ClearHandler();
    // コマンドハンドラーマップ
    private Dictionary<COMMAND, CommandHandler> m_cmd_handlers;
    public CommandParser m_parser;
    /// <summary>
    /// True while ProceedScene may be waiting for a tap; OnClick_TapCollider clears it.
    /// </summary>
    private bool m_wait_for_tap = false;
    /// <summary>
    /// Index of the next command to read from the parser; ProceedCommand advances it past every
    /// command it reads, including skipped ones.
    /// </summary>
    private int m_crnt_cmd_index = 0;
    /// <summary>
    /// The running ProceedScene coroutine, kept so skip and replay can stop it; null when none is
    /// running.
    /// </summary>
    private IEnumerator m_procceding_scene = null;
    // プロパティ
    private DramaProperty m_prop = new DramaProperty();
    private UIComponentFader m_panel_fader;

    #region unity methods
    void Awake()
    {
        // Registers this object with StaticManager; OnDestroy pops it again.
        StaticManager.Push(gameObject);
        s_is_finished = false;

        m_prop.position = m_scaling_node;
        m_prop.textures = new Dictionary<string, Texture2D>();
        m_prop.texts = new Dictionary<string, DramaTextData>();
        m_prop.effects = new Dictionary<string, UnityEngine.Object>();
        m_prop.alignment_nodes = new Dictionary<ALIGNMENT, Transform>();
        m_prop.alignment_nodes.Add(ALIGNMENT.BOTTOM, m_bottom_node);
        m_prop.alignment_nodes.Add(ALIGNMENT.CENTER, m_center_node);
        m_prop.alignment_nodes.Add(ALIGNMENT.TOP, m_top_node);
        m_prop.alignment_nodes.Add(ALIGNMENT.LEFT, m_left_node);
        m_prop.alignment_nodes.Add(ALIGNMENT.RIGHT, m_right_node);
        m_prop.characters = new Dictionary<CHARA_POS, TalkerCharacter>();
        m_prop.characters.Add(CHARA_POS.LEFT, m_left);
        m_prop.characters.Add(CHARA_POS.RIGHT, m_right);
        m_prop.tex_obj = m_hdl_put_obj.m_center_small;
        m_prop.fade = m_fade;
        m_prop.buttons = m_buttons_tween.gameObject;
        m_prop.talkers = new Dictionary<TALKER, IDramaTalker>();
        m_prop.talkers.Add(TALKER.LEFT, m_left as IDramaTalker);
        m_prop.talkers.Add(TALKER.RIGHT, m_right as IDramaTalker);
        m_prop.talkers.Add(TALKER.NARRATION, m_narration as IDramaTalker);
        m_prop.talkers.Add(TALKER.TEXT_BOX, m_text_box as IDramaTalker);
        m_prop.talkers.Add(TALKER.OUTSIDE, m_outside as IDramaTalker);
        m_prop.selected_tags = new List<string>();
        m_prop.sel_set_pool = new List<SelectionSetCommand>();
        m_prop.chara_branch_tags = new List<string>();
        m_prop.log = new LogRecord();
        m_cmd_handlers = new Dictionary<COMMAND, CommandHandler>()
        {
            {COMMAND.BG, m_hdl_bg},
            {COMMAND.BGM, m_hdl_bgm},
            {COMMAND.EFFECT, m_hdl_effect},
            {COMMAND.TUTORIAL, m_hdl_tutorial},
            {COMMAND.AWAKENING, m_hdl_awaken},
            {COMMAND.END, m_hdl_end},
            {COMMAND.FADE, m_hdl_fade},
            {COMMAND.INIT, m_hdl_init},
            {COMMAND.NARRATION, m_hdl_narration},
            {COMMAND.PUT_CHARA, m_hdl_put_chara},
            {COMMAND.PUT_OBJ, m_hdl_put_obj},
            {COMMAND.SE, m_hdl_se},
            {COMMAND.SELECTION, m_hdl_selection},
            {COMMAND.SELECTION_SET, m_hdl_selection_set},
            {COMMAND.TALK, m_hdl_talk},
            {COMMAND.TALK_OUT, m_hdl_talk_out},
            {COMMAND.TWEEN_SCREEN, m_hdl_tween},
            {COMMAND.WAIT, m_hdl_wait},
            {COMMAND.TALK_SYS, m_hdl_talk_sys},
            {COMMAND.CLEAR, m_hdl_clear},
            {COMMAND.EXPLANATION, m_hdl_explanation},
            {COMMAND.SCENE_CHANGE, m_hdl_scene_change},
            {COMMAND.JOIN_IN, m_hdl_join_in},
            {COMMAND.CHARA_BRANCH_SET, m_hdl_chara_branch_set}
        };
        // Every handler gets the same property object, so state one handler writes is visible to
        // all the others.
        foreach (var pair in m_cmd_handlers) {
            pair.Value.m_prop = m_prop;
        }
        // The END handler reports its finish here, which starts the fade-out path in
        // OnEndCommandExecuted.
        m_hdl_end.eventFinishFade = OnEndCommandExecuted;
        m_hdl_talk.m_hdl_put_chara = m_hdl_put_chara;
        m_hdl_narration.m_hld_talk = m_hdl_talk;
        // Tutorial and explanation handlers can switch the tap collider on and off while they run.
        m_hdl_tutorial.eventEnableDramaTouch = EnableTouch;
        m_hdl_explanation.eventEnableDramaTouch = EnableTouch;

        // The panel starts invisible; Initialize later fades it in or sets its alpha straight to
        // 1.
        this.gameObject.GetComponent<UIPanel>().alpha = 0.0f;
        m_panel_fader = this.gameObject.AddComponent<UIComponentFader>();
        m_panel_fader.eventFadeEnd += OnPanelFadeDone;
        m_tap_detector.onClick = OnClick_TapCollider;
        m_logviewer.SetActive(false);
    }

    void Start()
    {
        // Without the letterbox, the buttons and letterbox are hidden and the transform node is
        // anchored to the bottom of the screen.
        if (!letter_box_visible) {
            m_buttons_tween.gameObject.SetActive(false);
            m_scaling_node.GetComponent<UILetterBox>().SetVisible(false);
            m_transform_node.gameObject.AddComponent<UIAnchor>().side = UIAnchor.Side.Bottom;
        }

        // コライダーサイズをスクリーンサイズに合わせて調情（ドラマ前に表示している画面に対してタップをブロックしたいので）
        if (collider != null) {
            var bc = collider as BoxCollider; // QuestFadeLayer.prefab にアタッチされていて動的にサイズを調整したいため
            var root = NGUITools.FindInParents<UIRoot>(gameObject);
            float h = root.activeHeight;
            // Width keeps the screen's aspect ratio at the UI root's active height; for a
            // 1920x1080 screen and an active height of 640, w is about 1137.8.
            float w = (float)Screen.width / (float)Screen.height * h;
            bc.size = new Vector3(w, h);
        }

        EnableTouch(true);

        if (FingerGestureHandler.Instance != null) {
            // Swipe gestures stay off while the drama runs; End turns them back on.
            FingerGestureHandler.Events[(int)FingerGestureHandler.Evt.Swip].Enabled = false;
        }

        if (m_skip_btn != null) {
            m_skip_btn.onClick = OnSkipClicked;
            SetSkipButtonEnabled();
        }
        if(m_log_btn != null) {
            m_log_btn.onClick = OnLogClicked;
        }

        // Jsonデータを読み込む
        m_prop.Load(m_parser.GetLoadAssets());
        m_hdl_selection.SetAutoSelect(auto_select);
        // Initialize depends on the assets loaded above, which come from the parser that
        // Instantiate assigns before Start runs.
        Initialize();
    }

    /// <summary>
    /// Toggles the full-screen tap collider that receives the taps handled in OnClick_TapCollider.
    /// </summary>
    private void EnableTouch(bool enable)
    {
        m_tap_collider.enabled = enable;
    }

    void OnDestroy()
    {
        StaticManager.Pop(gameObject);
        // When destroyed before finishing, listeners are dropped first so eventFinished does not
        // fire, then End unloads and restores swipes.
        if (!s_is_finished)
        {
            eventFinished = null;
            End();
        }
    }

    #endregion

    /// <summary>
    /// ProceedCommand picks the first executable command; if it returns null the coroutine ends at
    /// once.
    /// </summary>
    private void Begin()
    {
        if (eventBegins != null) {
            eventBegins();
        }
        if (letter_box_visible) {
            m_buttons_tween.Play(true);
        }
        m_procceding_scene = ProceedScene(ProceedCommand());
        StartCoroutine(m_procceding_scene);
    }

    /// <summary>
    /// Unloads data, restores swipes, fires eventFinished once and clears it, marks the drama
    /// finished, then destroys the object.
    /// </summary>
    public void End()
    {
        Unload();
        if (FingerGestureHandler.Instance != null) {
            FingerGestureHandler.Events[(int)FingerGestureHandler.Evt.Swip].Enabled = true;
        }
        if (this.eventFinished != null) {
            this.eventFinished();
            this.eventFinished = null;
        }

        s_is_finished = true;

        // The object was named in Instantiate; when UIManager knows it by that name it is
        // destroyed through UIManager, otherwise directly.
        GameObject wnd_ui = UIManager.GetUIObject(this.gameObject.name);
        if (wnd_ui == null)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            UIManager.DestroyUIObject(wnd_ui);
        }
    }

    public void SetSkipButtonEnabled()
    {
        // スキップボタンをちらつかせるかどうか
        bool isActive = (PlayerPrefs.GetInt(DramaPlayer.SKIP_BUTTON_KEY) == 1 || TutorialManager.IsIntroDone);

        foreach (Transform child in m_skip_btn.gameObject.transform) {
            child.gameObject.SetActive(isActive);
        }
    }

    #region prepare
    /// <summary>
    /// Resets playback to the first command; the replay path in OnPanelFadeDone reuses it. Selected
    /// choice tags are cleared, but character branch tags are kept.
    /// </summary>
    private void Initialize()
    {
        s_is_finished = false;
        m_wait_for_tap = true;
        m_crnt_cmd_index = 0;
        m_prop.selected_tags.Clear();

        foreach (IDramaTalker t in m_prop.talkers.Values) {
            t.Init();
        }

        // コマンドハンドラーの初期化
        foreach (var pair in m_cmd_handlers) {
            pair.Value.Init();
        }
        if (eventFadeIn != null) {
            eventFadeIn();
        }
        if (do_panel_fade)
        {
            // The end of this fade arrives in OnPanelFadeDone, which then calls Begin.
            m_panel_fader.StartFade(UIComponentFader.DIRECTION.IN, PANEL_FADE_SEC);
        }
        else
        {
            m_panel_fader.SetAlpha(1.0f);
            Begin();
        }
    }

    /// <summary>
    /// With do_panel_fade off, End is not reached from here, so the owner has to end the drama, as
    /// DramaSceneMain does through eventFadeOut and OnDestroy.
    /// </summary>
    private void OnEndCommandExecuted()
    {
        if (eventFadeOut != null) {
            eventFadeOut();
        }
        SeManager.StopSE();
        if (do_panel_fade)
        {
            m_panel_fader.StartFade(UIComponentFader.DIRECTION.OUT, PANEL_FADE_SEC);
        }
    }


    /// <summary>
    /// A finished fade-in starts playback. After a fade-out the player ends when a SceneManager
    /// exists; otherwise the scene is stopped and a clear fade on m_fade replays it through
    /// Initialize.
    /// </summary>
    private void OnPanelFadeDone(UIComponentFader.DIRECTION dir)
    {
        if (dir == UIComponentFader.DIRECTION.IN)
        {
            Begin();
        }
        else if (dir == UIComponentFader.DIRECTION.OUT)
        {
            if (SceneManager.Instance != null)
            {
                End();
            }
            else
            {
                if (m_procceding_scene != null)
                {
                    StopCoroutine(m_procceding_scene);
                    m_procceding_scene = null;
                }

                m_fade.SetDoneDelegate(() =>
                {
                    // The delegate unregisters itself first so it fires only once.
                    m_fade.SetDoneDelegate(null);
                    Initialize();
                });
                m_fade.Begin(Color.clear, 1.0f, 0.0f);
            }
        }
    }

    private void Unload()
    {
        // Disposing and nulling the parser makes any later ProceedCommand return null.
        m_prop.Unload();
        if (m_parser != null) {
            m_parser.Dispose();
            m_parser = null;
        }

        DramaDataManager dataManager = DramaDataManager.Instance;
        if (dataManager != null)
        {
            dataManager.UnloadCurrent();
        }
    }
    #endregion

    #region Scene process
    /// <summary>
    /// A command runs if it has no branch tag, or if its tag matches a selected choice tag or a
    /// character branch tag.
    /// </summary>
    private bool IsExcutableCommand(ICommand cmd)
    {
        if (cmd.Branch == string.Empty || cmd.Branch == "") {
            return true;
        }
        foreach (var tag in m_prop.selected_tags) {
            if (cmd.Branch == tag) {
                return true;
            }
        }
        foreach (var chara_tag in m_prop.chara_branch_tags) {
            if (cmd.Branch == chara_tag) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the next executable command. An END is returned even when its branch does not match,
    /// because the loop stops on it. Example: commands [TALK with branch A, TALK with no branch]
    /// and no tags selected: index 0 is skipped, index 1 is returned, and the index becomes 2.
    /// Returns null when the parser is gone or has no more commands.
    /// </summary>
    private ICommand ProceedCommand()
    {
        ICommand cmd = null;
        do {
            if (m_parser == null) {
                return null;
            }
            cmd = m_parser.GetCommand(m_crnt_cmd_index);
            if (cmd == null) {
                return null;
            }
            ++m_crnt_cmd_index;
            if (IsExcutableCommand(cmd)) {
                break;
            }
        }
        while (cmd.CmdType != COMMAND.END);
        return cmd;
    }

    /// <summary>
    /// The handler's Execute iterator is stepped once per frame. Handlers that need a tap then wait
    /// for OnClick_TapCollider before OnFinishTapInputed runs and the next command is read.
    /// </summary>
    private IEnumerator ProceedScene(ICommand from)
    {
        ICommand cmd = from;
        while (cmd != null) {
            s_is_finished = false;
            var handler = m_cmd_handlers[cmd.CmdType];
            var itr = handler.Execute(cmd);
            while (itr.MoveNext()) {
                yield return null;
            }
            if (handler.NeedTapToFinishCommand) {
                // Set right before waiting so taps made while the command was still executing do
                // not release this wait.
                m_wait_for_tap = true;
                while (m_wait_for_tap) {
                    yield return null;
                }
                handler.OnFinishTapInputed();
                m_wait_for_tap = true;
            }
            cmd = ProceedCommand();
        }
    }
    #endregion

    void Update()
    {
        // The put-object handler is driven from here every frame.
        m_hdl_put_obj.Update();

        if (auto_click) {
            // Auto-click sends a tap every frame, still gated by IsTapEnable.
            OnClick_TapCollider(null);
        }
    }

    /// <summary>
    /// Taps count only while the drama is unfinished and the global fade, the loading screen and
    /// this player's own fade are all done.
    /// </summary>
    private bool IsTapEnable()
    {
        if (s_is_finished) {
            return false;
        }
        if (!Fade.IsDone) {
            return false;
        }
        if (!Loading.IsDone) {
            return false;
        }
        if (!m_fade.IsDone) {
        return false;
        }
        return true;
    }

    #region action callbacks
    private void OnLogClicked(GameObject btn)
    {
        SeManager.PlaySelect();
        // The log viewer is shown and filled from the log record in the shared property.
        m_logviewer.SetActive(true);
        m_logviewer.Set(m_prop.log);
    }

    /// <summary>
    /// Does nothing when no scene is running; otherwise fades m_fade from transparent to black and
    /// continues in OnSkipFadeDone.
    /// </summary>
    private void OnSkipClicked(GameObject go)
    {
        if (m_procceding_scene == null) {
            return;
        }
        SeManager.PlaySelect();
        m_fade.SetDoneDelegate(OnSkipFadeDone);
        m_fade.SetColor(new Color(0f, 0f, 0f, 0f));
        m_fade.Begin(Color.black, 0.5f, 0.0f);
    }

    private void OnSkipFadeDone()
    {
        // The skip is dropped when no scene coroutine is running when the skip fade ends.
        if (m_procceding_scene == null) {
            m_fade.SetDoneDelegate(null);
            return;
        }
        StopCoroutine(m_procceding_scene);
        m_procceding_scene = null;
        m_fade.SetDoneDelegate(null);

        // The coroutine is stopped and every talker reset before fast-forwarding.
        foreach (var talker in m_prop.talkers) {
            talker.Value.Init();
        }
        ICommand cmd;
        bool continue_flg = true;
        // Each command's ExecuteSkip runs in order until one returns false; that command is where
        // playback resumes. If the parser runs out first, the scene stays stopped.
        do {
            cmd = ProceedCommand();
            if (cmd == null) {
                return;
            }
            continue_flg = m_cmd_handlers[cmd.CmdType].ExecuteSkip(cmd);
        } while (continue_flg);

        // A non-END stop point restarts ProceedScene at that command, which then executes it
        // normally; stopping on END hides the scaling node instead.
        if (cmd.CmdType != COMMAND.END) {
            m_procceding_scene = ProceedScene(cmd);
            StartCoroutine(m_procceding_scene);
        }
        else {
            m_scaling_node.gameObject.SetActive(false);
        }
    }


    private void OnClick_TapCollider(GameObject go)
    {
        if (!IsTapEnable()) {
            return;
        }
        // Shows the talk handler's serif and releases any tap wait in ProceedScene.
        m_hdl_talk.DisplaySerif();
        m_wait_for_tap = false;
    }
    #endregion

    public void SetTutorialCallback(Action<string> eventExecTutorial, Func<bool> isFinished)
    {
        // The tutorial handler calls these to run a tutorial and to check whether it has finished.
        var tut_hdl = m_hdl_tutorial;
        tut_hdl.eventExecTutorial = eventExecTutorial;
        tut_hdl.isFinished = isFinished;
    }

    public static bool IsFinished()
    {
        return s_is_finished;
    }
    #region static methods
    /// <summary>
    /// Resets the shared finished flag, creates the drama prefab through UIManager under a name
    /// built from the parser's hash code, which End uses to find it again, and assigns the parser
    /// so Start can load from it.
    /// </summary>
    public static DramaPlayer Instantiate(CommandParser parser)
    {
        s_is_finished = false;

        const string STR_PREFAB = "Assets/Resources/Prefabs/Interfaces/drama.prefab";
        GameObject go = UIManager.Create(
                STR_PREFAB,
                PANEL_TYPE.UI_DRAMA,
                UIAnchor.Side.Center,
                "drama" + parser.GetHashCode().ToString()
                );
        DramaPlayer script = go.GetComponent<DramaPlayer>();
        script.m_parser = parser;
        go.SetActive(true);
        go.transform.localPosition = Vector3.zero;

        return script;
    }

    #endregion

    private void SendMessageBack()
    {
        // Opens the application quit confirmation dialog.
        ApplicationQuitConfirmDialog.Open();
    }
}
