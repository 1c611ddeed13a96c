/*
 * Base class for the info frames shown when an icon is touched. Subclasses implement Open and
 * Close and call SetPosition to pin the frame onto the icon. If the frame's top-left corner then
 * lies off the left or top edge of the screen, the frame is shifted back by the background's width
 * or height.
 */
using UnityEngine;

/// <summary>
/// アイコンをタッチした時に表示する情報枠の基底クラス
/// </summary>
public abstract class TouchInfoFrameBase : MonoBehaviour
{
    public UISprite m_bg;

    public abstract void Open(IconBase target_icon);
    public abstract void Close();

    /// <summary>
    /// ウィンドウをタッチしたアイコンにぴったり張り付ける
    /// </summary>
    /// <param name="icon"></param>
    protected void SetPosition(GameObject icon)
    {
        Transform wnd_trans = transform;
        wnd_trans.position = icon.transform.position;
		wnd_trans.localScale = Vector3.one;	// 親にスケールが入っていた場合差分表示される…
 
        // 画面外判定
        Vector3 screen_pos = UIManager.MainCamera.WorldToScreenPoint(m_bg.worldCorners[1]);
        if (screen_pos.x < 0)
        {
            wnd_trans.localPosition += new Vector3(m_bg.width, 0f, 0f);
        }
        if (Screen.height < screen_pos.y)
        {
            wnd_trans.localPosition += new Vector3(0f, -m_bg.height, 0f);
        }
    }
}
