/*
 * Shows the terms-of-use dialog: a message, a button that reveals an embedded policy web view, and
 * an accept button that sends consent to the server. Open creates the window, stores the optional
 * open and close callbacks, sets up text and handlers through Set, and opens it. A successful
 * consent request closes the dialog, and OnClosed passes the stored reply to the close callback
 * before destroying the window.
 */
using UnityEngine;

/// <summary>
/// 利用規約確認ダイアログ.
/// </summary>
public class PolicyDialog : WindowContentBase
{
    public UIEventListener m_button_accept;
    public UICustomLabel m_text_accept;
    public UIEventListener m_button_confirm;
    public UICustomLabel m_text_confirm;
    public UICustomLabel m_text;
    public Transform m_buttons;
    public GameObject prefab_policy_webview;

    private System.Action eventOpend;
    private System.Action<WindowResponse.Reply> eventClosed;
    private WindowResponse.Reply m_reply;

    private GameObject go_policy_webview; // WebViewを表示するゲームオブジェクト


    //--------------------------------------------------
    // ##【Monobehaviour】
    //--------------------------------------------------

    # region ##【Monobehaviour】

    protected override void Awake()
    {
        // The web view is created once, as a child at the dialog's origin with unit scale; Set
        // hides it until the confirm button is pressed.
        go_policy_webview = (GameObject)Instantiate(prefab_policy_webview);
        go_policy_webview.transform.parent = this.transform;
        go_policy_webview.transform.localPosition = Vector3.zero;
        go_policy_webview.transform.localScale    = Vector3.one;

    }

    #endregion

    public void Set()
    {
        go_policy_webview.gameObject.SetActive(false);
        m_text.SetTagText(Localization.Get("POLICY_PLEASE_ACCEPT"));
        // A player with no intro progress sees the first-time caption; anyone further along sees
        // the renewed-terms caption.
        if (LoginMain.Instance != null && LoginMain.Instance.tutorialData.intro_progress <= 0)
        {
            m_window_title = Localization.Get("POLICY_CAPTION");
        }
        else
        {
            m_window_title = Localization.Get("POLICY_CAPTION_RENEWED");
        }
        // No X button is offered; the accept button's successful request is what calls Close here.
        m_enable_x_button = false;
        SetWindow(m_window);
        m_button_accept.onClick  = OnClickAccept;
        m_button_confirm.onClick = OnClickConfirm;
        m_text_accept.text       = Localization.Get("POLICY_BUTTON_ACCEPT");
        m_text_confirm.text      = Localization.Get("POLICY_BUTTON_CHECK");
    }

    private void OnClickConfirm(GameObject go)
    {
        go_policy_webview.gameObject.SetActive(true);
    }

    private void OnClickAccept(GameObject go)
    {
        // The reply is set before the request so it already reads Accept when OnClosed reports it;
        // a failed request leaves the dialog open.
        m_reply = WindowResponse.Reply.Accept;
        ConnectBase c = new ConnectBase();
        c.Request(
            GameConcentToKiyakuRequest.Create(),
            (bool success, ServerWebResponse resp) =>
            {
                if (success)
                {
                    Close();
                }
            },
            false,
            true,
            null,
            null
        );
    }

    //Open時にコール
    protected override void OnOpend()
    {
        base.OnOpend();
        if (eventOpend != null)
        {
            eventOpend();
        }
    }

    //Close時にコール
    protected override void OnClosed()
    {
        base.OnClosed();
        if (eventClosed != null)
        {
            eventClosed(m_reply);
        }

        // The window is destroyed only after the close callback has received the reply.
        DestroyWindow();
    }

    public static PolicyDialog Open(System.Action opened, System.Action<WindowResponse.Reply> closed)
    {
        string resource = "Assets/Resources/Prefabs/Interfaces/Common/policy_dialog.prefab";
        PolicyDialog w = WindowBase.Create<PolicyDialog>(resource, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_policy");
        if (opened != null)
        {
            w.eventOpend = opened;
        }
        if (closed != null)
        {
            w.eventClosed = closed;
        }
        // Callbacks are stored before Open so that OnOpend can call the opened callback.
        w.Set();
        w.Open();
        return w;
    }
}
