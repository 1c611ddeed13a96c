/*
 * Adds a row of tabs and a center label to the scroll list window. m_tabs holds one Tab per
 * TabLayout, and SetTabLayout shows only the chosen one and records it. Every toggle method looks
 * up that current layout's toggles by index and does nothing when the index is past the end.
 * SelectReserve stores a toggle index that OnOpened applies after the base open and then clears.
 * OnOpen hides the center label each time the window opens.
 */
using UnityEngine;

public class ScrollListWithTabWindow : ScrollListWindow
{

  /// <summary>
  /// 表示するタブのレイアウト
  /// </summary>
  public enum TabLayout{
    /// <summary>
    /// Each value is an index into m_tabs. Until SetTabLayout is called, m_current_layout is Two,
    /// so index 0 is used.
    /// </summary>
    Two = 0,
    Three,
    Four,
  }

  [System.Serializable]
  public class Tab
  {
    [SerializeField]
    private GameObject m_root;

    [SerializeField]
    private Toggle[] m_toggles;

    public void SetActice(bool is_active)
    {
      m_root.SetActive(is_active);
    }

    public Toggle GetToggle( int index )
    {
      // The index must not be negative. Any index at or past the end returns null, and callers
      // skip null.
      if( m_toggles.Length > index )
      {
        return m_toggles[index];
      }

      return null;
    }

    public int GetSelectedToggleIndex()
    {
      for( int i = 0; i < m_toggles.Length; i++ )
      {
        if( m_toggles[i].IsSelected() )
        {
          return i;
        }
      }

      // A result of 0 is returned both when the first toggle is selected and when none is.
      return 0;
    }

  }

  [System.Serializable]
  public class Toggle
  {
    [SerializeField]
    private UIToggle m_toggle;

    [SerializeField]
    private UILabel m_label;

    [SerializeField]
    private GameObject m_mark_root;

    [SerializeField]
    private UILabel m_marl_label;

    /// <summary>
    /// タブの切り替え
    /// </summary>
    public void Select()
    {
      m_toggle.value = true;
    }

    public bool IsSelected()
    {
      return m_toggle.value;
    }

    /// <summary>
    /// ラベルに文章をセットする
    /// </summary>
    public void SetLabelText( string label_text )
    {
      m_label.text = label_text;
    }

    public string GetLabelText()
    {
      return m_label.text;
    }

    /// <summary>
    /// チェンジイベントを設定
    /// </summary>
    public void SetChangeEvent( System.Action<bool> change_event )
    {
      // EventDelegate.Add stacks a new lambda on each call, so repeated calls fire repeated
      // handlers. Each handler plays the select sound and then passes the toggle's current value.
      EventDelegate.Add( m_toggle.onChange, () => {

        //SE
        SeManager.PlaySelect();

        change_event(m_toggle.value);
      });
    }

    /// <summary>
    /// マークに枚数をセット
    /// </summary>
    public void SetMarkLabelNum( int num )
    {
      if( m_mark_root != null )
      {
        // The mark appears only for counts above zero. The label text is still written, so 0
        // leaves "0" behind a hidden mark.
        m_mark_root.SetActive( num > 0 );
      }

      if( m_marl_label != null )
      {
        m_marl_label.text = num.ToString();
      }
    }

    public void SetEnable( bool is_enable )
    {
      // Inactive buttons are included. The label color comes from the first button; without any
      // buttons, the color is left as it was and only the toggle is switched.
      UIButton[] buttons = m_toggle.GetComponentsInChildren<UIButton>(true);
      if(buttons != null && buttons.Length > 0)
      {
        foreach (var item in buttons)
        {
          item.isEnabled = is_enable;
        }
        m_label.color = is_enable ? buttons[0].defaultColor : buttons[0].disabledColor;
      }
      m_toggle.enabled = is_enable;

    }
  }

  private TabLayout m_current_layout;

  //タブ毎のルートオブジェ
  [SerializeField]
  protected Tab[] m_tabs;

  [SerializeField]
  protected UICustomLabel m_center_label;

  /// <summary>
  /// -1 means no selection is reserved.
  /// </summary>
  private int m_select_toggle_reserve = -1;
  //初期化
  public virtual void SetTabLayout( TabLayout tab_layout )
  {
    m_current_layout = tab_layout;
    foreach( Tab tab in m_tabs )
    {
      tab.SetActice(false);
    }
    // The layout's integer value must be a valid index into m_tabs.
    m_tabs[(int)m_current_layout].SetActice(true);
  }

  public virtual void SelectToggle( int toggle_index )
  {
    var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
    if( toggle != null )
    {
      toggle.Select();
    }
  }

  public virtual void SelectReserve( int toggle_index )
  {
    m_select_toggle_reserve = toggle_index;
  }

  public virtual void SetToggleText( int toggle_index, string toggle_text)
  {
    var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
    if( toggle != null )
    {
      toggle.SetLabelText(toggle_text);
    }
  }

  public virtual string GetToggleText( int toggle_index )
  {
    var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
    if (toggle != null)
    {
      return toggle.GetLabelText();
    }
    return null;
  }

  public virtual void SetToggleChangeEvent( int toggle_index, System.Action<bool> toggle_event)
  {
    var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
    if( toggle != null )
    {
      toggle.SetChangeEvent(toggle_event);
    }
  }

  public virtual void SetToggleMarkNum( int toggle_index, int num)
  {
    var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
    if( toggle != null )
    {
      toggle.SetMarkLabelNum(num);
    }
  }

  public virtual int GetSelectedToggleIndex()
  {
    return m_tabs[(int)m_current_layout].GetSelectedToggleIndex();
  }
  public virtual void SetToggleEnable(int toggle_index, bool is_enable)
  {
    var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
    if (toggle != null)
    {
      toggle.SetEnable(is_enable);
    }
  }

  public virtual void SetCenterLabelText( string text )
  {
    if( m_center_label != null )
    {
      // A null or empty string hides the label instead of showing blank text.
      if( string.IsNullOrEmpty(text) )
      {
        m_center_label.gameObject.SetActive(false);
      }
      else
      {
        m_center_label.gameObject.SetActive(true);
        m_center_label.SetTagText(text);
      }
    }
  }

  public virtual void HideCenterLabel()
  {
    SetCenterLabelText(string.Empty);
  }

  protected override void OnOpen()
  {
    HideCenterLabel();

    base.OnOpen();
  }

  protected override void OnClosed()
  {
    // Calls base.OnClosed so the base class finishes the close sequence.
    base.OnClosed();
  }

  protected override void OnOpened()
  {
    // The base call runs first, so the scene objects are hidden before the reserved toggle is
    // selected.
    base.OnOpened();

    if( m_select_toggle_reserve != -1 )
    {
      SelectToggle( m_select_toggle_reserve );
      m_select_toggle_reserve = -1;
    }
  }
}
