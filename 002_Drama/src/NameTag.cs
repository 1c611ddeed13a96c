/*
 * Shows a speaker's name tag with a tween: a new non-empty name activates the object and plays the
 * tween forward, an empty name clears the label and plays the tween in reverse, and the current
 * name again does nothing. SetInitialPos rewinds and disables the tween and clears the label.
 */
using UnityEngine;

public class NameTag : MonoBehaviour
{
	public UISprite m_bg;
    public UILabel m_label;

    private UITweener m_tweener;

    #region unity methods

    void Awake()
    {
        m_tweener = gameObject.GetComponent<UITweener>();
        gameObject.SetActive(false);
    }

    #endregion

    public void SetName(string name)
    {
        if (name == string.Empty || name == "") {
            m_label.text = string.Empty;
            Close();
        }
        else if (m_label.text != name) {
            gameObject.SetActive(true);
            m_label.text = name;
            Open();
        }
    }

    public void SetInitialPos()
    {
        if (m_tweener != null) {
            m_tweener.tweenFactor = 0.0f;
            m_tweener.Sample(0.0f, false);
            m_tweener.enabled = false;
            m_label.text = string.Empty;
        }
    }

    private void Open()
    {
        if( m_tweener != null){
            m_tweener.enabled = true;
            m_tweener.tweenFactor = 0.0f;
            m_tweener.Sample(0.0f, false);
            m_tweener.PlayForward();
        }
    }

    /// <summary>
    /// Only reverses the tween; the object stays active.
    /// </summary>
    public void Close()
    {
        if (m_tweener != null) {
            m_tweener.tweenFactor = 1.0f;
            m_tweener.Sample(1.0f, false);
            m_tweener.PlayReverse();
        }
    }

}
