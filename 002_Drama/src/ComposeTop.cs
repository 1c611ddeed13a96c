/*
 * Drives the compose top screen. Awake requests a background texture. When the sequence manager
 * calls OnBeginScene, the screen assigns that background, stores the manager, plays the enter
 * animation, hooks up both buttons and shows a character portrait with a rotating line of
 * dialogue. Each button plays the select sound and asks the stored sequencer to switch to the
 * training or evolve sequence, so OnBeginScene must run before any click.
 */
using UnityEngine;
using Compose;

// ==========================================
/**
 * 合成TOP
 */
// ==========================================
public class ComposeTop : MonoBehaviour, IComposeComponent
{
    [SerializeField]
    public UIEventListener m_training_button;

    [SerializeField]
    private UIEventListener m_initiation_button;

    [SerializeField]
    private UILabel m_chara_serif;

    [SerializeField]
    private GameObject m_chara_serif_root;

    [SerializeField]
    private UITexture m_chara_texture;

    [SerializeField]
    private UITexture m_bg;

    /**
     *  TOP演出通知用
     */
    private IComposeSequenceManager m_sequencer;

    // アニメーション名
    private readonly string[] COMPOSE_TOP_ANIMATION = new string[]  {
        "ComposeTopEnter",
         "ComposeTopExit",
    };

    // キャラセリフ
    private readonly string[] CHARACTER_SERIF_KEY = new string[] {
        "COMPOSE_TOP_SERIF_0",
        "COMPOSE_TOP_SERIF_1",
    };

    // キャラセリフの位置
    private static int s_index_serif = 0;

    /// <summary>
    /// BG_PATH plus BG_NAME forms the single asset key used both by the request in Awake and by the
    /// load in OnBeginScene.
    /// </summary>
    private const string BG_NAME = "bg_42.png";

    private const string BG_PATH = "Assets/Download/Textures/Drama/Bg/";

    // Use this for initialization
    private void Awake() 
    {
        // Requests the background file before OnBeginScene, which reads it back through
        // ResourceLoader using the same path.
        AssetBundleManager.LoadFile(BG_PATH + BG_NAME, false);
    }

    // TOP初期化
    public void OnBeginScene(IComposeSequenceManager sequencer)
    {
        // 背景
        m_bg.mainTexture = ResourceLoader.Load(BG_PATH + BG_NAME) as Texture2D;

        // 演出運行通知設定
        m_sequencer = sequencer;

        // 入場演出運行
        PlayAnim(true);

        // イベント
        SetEvent();

        // キャラセット
        SetCharacter();
    }

    // クリックイベント
    private void SetEvent()
    {
        // トレーニング開始
        m_training_button.onClick = OnClickTraining;

        // 進化開始
        m_initiation_button.onClick = OnClickInitiation;
    }

    // キャラセット
    private void SetCharacter()
    {
        // TOPキャラセット
        string path = HeroUtil.GetTexturePath(10100020, CharacterData.CHARA_TEX_SIZE.L_SIZE);
        m_chara_texture.mainTexture = ResourceLoader.Load(path) as Texture2D;
        // チュートリアル中
        if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training) == true)
        {
            // セリフ非表示
            m_chara_serif_root.SetActive(false);
        }

        // セリフセット
        string key = CHARACTER_SERIF_KEY[s_index_serif];
        // s_index_serif is static, so the line shown advances across all instances and visits.
        // With two keys, visits show SERIF_0, then SERIF_1, then SERIF_0 again. The text is still
        // set during the tutorial, even though its root is hidden.
        m_chara_serif.text = Localization.Get(key);
        // 次のセリフへ
        s_index_serif++;
        // 位置が最大値に達した
        if (s_index_serif == CHARACTER_SERIF_KEY.Length)
        {
            // 位置初期化
            s_index_serif = 0;
        }
    }

    // トレーニング選択
    private void OnClickTraining(GameObject go)
    {
        // サウンド
        SeManager.PlaySelect();

        // トレーニング選択シーケンスへ
        m_sequencer.ChangeSeq(ComposeSeqence.TRAINING);

    }

    // 進化選択
    private void OnClickInitiation(GameObject go)
    {
        // サウンド
        SeManager.PlaySelect();

        // 進化選択シーケンスへ
        m_sequencer.ChangeSeq(ComposeSeqence.EVOLVE);

    }

    // アニメーション再生
    public void PlayAnim(bool is_enter)
    {
        string anim_name = string.Empty;
        // 入場
        if (is_enter)
        {
            // Index 0 is the enter clip and index 1 the exit clip. Portrait visibility is only
            // decided on enter, so exiting leaves it as it was.
            anim_name = COMPOSE_TOP_ANIMATION[0];
            // チュートリアル中
            if( TutorialManager.IsTutorial == true )
            {
                // 非表示
                m_chara_texture.gameObject.SetActive(false);
            }
            else
            {
                m_chara_texture.gameObject.SetActive(true);
            }
        }
        // 退場
        else
        {
            anim_name = COMPOSE_TOP_ANIMATION[1];
        }

        // Needs an Animation component on this GameObject that holds clips with these names.
        this.animation.Play(anim_name);
    }
}
