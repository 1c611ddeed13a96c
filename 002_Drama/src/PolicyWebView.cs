/*
 * Shows the policy URL in a web view, hides itself when closed and notifies eventClose. SetVisible
 * records the wanted visibility, so that when the object is reactivated, OnEnable shows and
 * reloads the page only if it was last set visible.
 */
using UnityEngine;

public class PolicyWebView : ActionWebView
{
    public System.Action eventClose;
    private bool is_visible = true;
    
    // 初期化
    protected override void Start()
    {
        
        // The URL must be set before base.Start, which loads it.
        m_URL = NetworkContext.policyWebURL;

        base.Start();
         m_webViewObject.SetTransparentBackground(false);

        //×ボタンを押したとき
        ButtonCloseDelegate +=  () => {
            gameObject.SetActive(false);
            if(eventClose != null)
                eventClose();
            };
    }

    public override void OnClickWebView(string msg)
    {
        if (ButtonCloseDelegate != null)
        {
            ButtonCloseDelegate();
        }
        if(eventClose != null)
                eventClose();
    }

    /// <summary>
    /// WebViewの表示状態を入れ替える.
    /// </summary>
    public void SetVisible(bool b)
    {
        m_webViewObject.SetVisibility(b);
        is_visible = b;
    }

    /// <summary>
    /// 設置時のリフレッシュ. webviewの仕様上各UnityCanvasを渡り歩いた時リセットされてしまう為.
    /// </summary>
    void OnEnable()
    {
        if (m_webViewObject != null && is_visible)
        {
            m_webViewObject.SetVisibility(true);
            m_webViewObject.LoadURL(m_URL);
        }
    }
}
