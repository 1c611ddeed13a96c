// Stand-in for the unity-webview plug-in's WebViewObject (a native web view over the game screen): there
// is no browser here. The URL and the calls are logged; the view keeps its URL, visibility and settings.
// A message from a page (CallFromJS, how the native view calls back) goes to the callback given to Init.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    Callback m_callback;
    string m_url;
    bool m_visible;
    bool m_transparent;

    public void Init(Callback cb = null, bool transparent = false)
    {
        m_callback = cb;
        m_transparent = transparent;
    }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void LoadURL(string url)
    {
        m_url = url;
        Debug.Log("WebViewObject.LoadURL " + url);
    }

    public void SetVisibility(bool v) { m_visible = v; }

    public void SetTransparentBackground(bool transparent) { m_transparent = transparent; }

    public void CallFromJS(string message)
    {
        if (m_callback != null) m_callback(message);
    }
}
