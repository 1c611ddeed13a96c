/*
 * A slide-out menu tab for the island screen. LoadTab must run first: it wires every button, sets
 * labels from localization keys, and disables the ranking, picture book and help buttons when
 * their game functions are off. Opening and closing go through PlayAnim, which acts only on a
 * change of m_is_open. Opening pushes the tab onto StaticManager and routes unhandled UI input to
 * it; closing pops it and hands input back to the SimMain camera. Friend, option, mail and item
 * box close the tab before opening their window, the other buttons do not.
 */
using UnityEngine;

public class SimMainUITab : MonoBehaviour
{
    [SerializeField]
    private UIEventListener m_tab_button;
    [SerializeField]
    private GameObject m_tab_obj;

    [SerializeField]
    private UIEventListener m_friend_button;
    [SerializeField]
    private UILabel m_friend_label;

    [SerializeField]
    private UIEventListener m_option_button;
    [SerializeField]
    private UILabel m_option_label;

    [SerializeField]
    private UIEventListener m_mail_button;
    [SerializeField]
    private UILabel m_mail_label;

    [SerializeField]
    private UIEventListener m_item_box_button;
    [SerializeField]
    private UILabel m_item_box_label;

    [SerializeField]
    private UIEventListener m_picture_book_button;
    [SerializeField]
    private UILabel m_picture_bool_label;

    [SerializeField]
    private UIEventListener m_help_button;
    [SerializeField]
    private UILabel m_help_label;

    [SerializeField]
    private UIEventListener m_ranking_button;

    [SerializeField]
    private UIEventListener m_drama_collection_button;



    [SerializeField]
    private AnimationClip m_open_anim;
    [SerializeField]
    private AnimationClip m_close_anim;

    [SerializeField]
    private TweenPosition m_tween;

    /// <summary>
    /// True once the open clip has started, false once the close clip has started or PlayTween
    /// runs; PlayAnim trusts it, so it must match what the tab shows.
    /// </summary>
    public bool m_is_open = false;


    public GameObject TabButton
    {
        get
        {
            return m_tab_button.gameObject;
        }
    }

    public void LoadTab()
    {
        // Until LoadTab runs, the buttons have no handlers and the labels keep their prefab text.
        LoadFriendButton();
        LoadOptionButton();
        LoadMailButton();
        LoadItemBoxButton();
        LoadPictureBookButton();
        LoadHelpButton();

        //ランキング
        m_ranking_button.onClick = OnClickRanking;
        //ランキング機能がOFFなら開かない
        m_ranking_button.GetComponent<UIButton>().isEnabled = GameFunction.IsEnabled(GameFunction.EnableType.RANKING);

        //資料館
        m_drama_collection_button.onClick = OnClickDramaCollection;

        // A tap toggles the tab; a horizontal drag opens or closes it through OnDragTabButton.
        m_tab_button.onClick = OnClickTabButton;
        m_tab_button.onDrag = OnDragTabButton;
    }
    
    private void LoadFriendButton()
    {
        m_friend_button.onClick = OnClickFriendButton;
        m_friend_label.text = Localization.Get("SIM_UI_FRIEND");
    }
    private void LoadOptionButton()
    {
        m_option_button.onClick = OnClickOptionButton;
        m_option_label.text = Localization.Get("SIM_UI_OPTION");
    }
    private void LoadMailButton()
    {
        m_mail_button.onClick = OnClickMailButton;
        m_mail_label.text = Localization.Get("SIM_UI_MAIL_BOX");
    }
    private void LoadItemBoxButton()
    {
        m_item_box_button.onClick = OnClickItemBoxButton;
        m_item_box_label.text = Localization.Get("SIM_UI_ITEM_BOX");
    }
    private void LoadPictureBookButton()
    {
        m_picture_book_button.onClick = OnClickPicturebookButton;
        m_picture_bool_label.text = Localization.Get("SIM_UI_PICTURE_BOOK");
        //ずかんはOFFなら開かない
        m_picture_book_button.GetComponent<UIButton>().isEnabled = GameFunction.IsEnabled(GameFunction.EnableType.PICTURE_BOOK);
    }

    private void LoadHelpButton()
    {
        m_help_button.onClick = OnClickHelpButton;
        m_help_label.text = Localization.Get("SIM_UI_HELP");

        //ヘルプはOFFなら開かない
        m_help_button.GetComponent<UIButton>().isEnabled = GameFunction.IsEnabled(GameFunction.EnableType.HELP);
    }


    /// <summary>
    /// アニメ
    /// </summary>
    public void PlayAnim(bool open)
    {
        // Requests for the state the tab is already in are dropped, so a second open does not push
        // onto StaticManager twice and a second close does not pop again.
        if (m_is_open != open)
        {
            if (open)
            {
                OpenTab();
            }
            else
            {
                CloseTab();
            }
        }
    }

    /// <summary>
    /// Tab開く
    /// </summary>
    private void OpenTab()
    {
        //戻るボタンで閉じるに
        StaticManager.Push(gameObject);

        //アニメが動いてない場合
        if (!m_tab_obj.animation.isPlaying)
        {
            // The clip is played by the name of the assigned AnimationClip, so it must also be
            // registered on m_tab_obj's Animation. While any clip is still running, the open clip
            // is not started and m_is_open stays false, though the push and the input hand-over
            // still happen.
            m_tab_obj.animation.Play(m_open_anim.name);
            m_is_open = true;
        }

        //UIごとこのタブに譲る
        UICamera.fallThrough = gameObject;
    }

    /// <summary>
    /// Tab閉じる
    /// </summary>
    private void CloseTab()
    {
        //戻るボタンで閉じるを解除
        StaticManager.Pop(gameObject);

        //アニメが動いてない場合
        if (!m_tab_obj.animation.isPlaying || m_tab_obj.animation.IsPlaying(m_open_anim.name))
        {
            // A close during the open animation turns it round, so the tab ends closed, as the
            // popped stack and the input handed back below say.
            m_tab_obj.animation.Play(m_close_anim.name);
            // When a clip other than the open clip is still running, the close clip is not started
            // and the flag keeps its value.
            m_is_open = false;
        }

        //UIごと戻す
        UICamera.fallThrough = SimMain.GetSimMain().GetCamera.gameObject;
    }

    /// <summary>
    /// Slides the whole tab with its TweenPosition after delay seconds. If the tab was open it is
    /// marked closed, and input goes back to the SimMain camera only when the tab still holds
    /// UICamera.fallThrough; no clip plays and StaticManager is not popped.
    /// </summary>
    public void PlayTween(bool forward, float delay)
    {
        if (m_is_open)
        {
            if (UICamera.fallThrough == gameObject)
            {
                UICamera.fallThrough = SimMain.GetSimMain().GetCamera.gameObject;
            }
            m_is_open = false;
        }

        // The delay is set before Play so this run of the tween uses it.
        m_tween.delay = delay;
        m_tween.Play(forward);
    }

    /// <summary>
    /// タブ押下時
    /// </summary>
    private void OnClickTabButton(GameObject go)
    {
        PlayAnim(!m_is_open);
    }
    /// <summary>
    /// ダブボタンドラッグ時
    /// </summary>
    private void OnDragTabButton(GameObject go, Vector2 delta)
    {
        // Only clear horizontal movement counts: delta.x of 12 opens, -15 closes, and anything
        // from -10 to 10, such as 5, does nothing. Each drag event is judged on its own delta.
        if (delta.x > 10)
        {
            PlayAnim(true);
            return;
        }
        if (delta.x < -10)
        {
            PlayAnim(false);
            return;
        }
    }

    /// <summary>
    /// フレンドボタン押下時
    /// </summary>
    private void OnClickFriendButton(GameObject go)
    {
        // Closing first pops the StaticManager entry and returns input to the SimMain camera
        // before the friend window appears.
        CloseTab();
        // The list is the island's: made in its group, it goes with the friend's island its "Visit" changes to.
        UIManager.BeginGroup("sim");
        FriendWindow.CreateAndOpen();
        UIManager.EndGroup();
    }
    /// <summary>
    /// オプションボタン押下時
    /// </summary>
    private void OnClickOptionButton(GameObject go)
    {
        CloseTab();
        OptionWindow.CreateAndOpen();
    }
    /// <summary>
    /// プレゼント箱ボタン押下時
    /// </summary>
    private void OnClickMailButton(GameObject go)
    {
        CloseTab();
        PresentBoxWindow.CreateAndOpen();
    }
    /// <summary>
    /// 所持アイテムボタン押下時
    /// </summary>
    private void OnClickItemBoxButton(GameObject go)
    {
        CloseTab();
        // The box is the island's: made in its group, it goes with the scene its buttons change to.
        UIManager.BeginGroup("sim");
        ItemBoxWindow.CreateAndOpen();
        UIManager.EndGroup();
    }
    /// <summary>
    /// ずかんボタン押下時
    /// </summary>
    private void OnClickPicturebookButton(GameObject go)
    {
        // The dialog is made inside its own UI group, so clearing that group when the web view
        // closes removes everything created here.
        UIManager.BeginGroup("picture_book");

        GameObject window_obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/picture_book.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

        UIManager.EndGroup();

        // The prefab must carry a PictureBookWebView; assigning eventClose replaces any earlier
        // handler.
        PictureBookWebView webview = window_obj.GetComponent<PictureBookWebView>();
        webview.eventClose = () =>
        {
            UIManager.ClearGroup("picture_book");
        };
    }
    /// <summary>
    /// ヘルプボタン押下時
    /// </summary>
    private void OnClickHelpButton(GameObject go)
    {
        // Same pattern as the picture book, with the help prefab, the help group and HelpWebView.
        UIManager.BeginGroup("help");

        GameObject window_obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/help.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

        UIManager.EndGroup();

        HelpWebView webview = window_obj.GetComponent<HelpWebView>();
        webview.eventClose = () =>
        {
            UIManager.ClearGroup("help");
        };
    }

    /// <summary>
    /// ランキングボタン押下時
    /// </summary>
    private void OnClickRanking(GameObject go)
    {
        //ポイント(N)のランキングで開く
        RankingWindow.CreateAndOpen(RankingCountTypeDef.PVP_POINT, 0);
    }

    /// <summary>
    /// 資料館ウィンドウ
    /// </summary>
    private void OnClickDramaCollection(GameObject go)
    {
        // Like the ranking, picture book and help buttons, this opens its window without closing
        // the tab first.
        DramaCollectionWindow.Create();
    }


    /// <summary>
    /// While UICamera.fallThrough points at this object, NGUI sends here the clicks that hit no
    /// other collider, so tapping outside the menu closes the tab.
    /// </summary>
    private void OnClick()
    {
        CloseTab();
    }

    /// オプションから演出終了後，そのまま閉じる
    private void SendMessageBack()
    {
        CloseTab();
    }
}
