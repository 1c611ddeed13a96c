/*
 * Full window whose content is an NGUI scroll view holding a UIGrid list, plus fixed anchor points
 * for elements that do not scroll. AddChild puts items into the grid, and RemoveChild destroys
 * them. OnOpen empties the grid and scrolls back to the start before the base open runs. As a
 * result, anything added before OnOpen is destroyed, and items must be added afterwards.
 */
using System;
using UnityEngine;
/// <summary>
/// 上下にスクロール可能なフルウィンドウ
/// </summary>
public class ScrollListWindow : FullWindowBase {

  /// <summary>
  /// Each value indexes m_anchors, so the array needs one entry per anchor before Max. Max is a
  /// count, not a position.
  /// </summary>
  public enum Anchor{

    TOP = 0,
    Center,
    Bottom,

    Max,
  };

  [SerializeField]
  protected Transform[] m_anchors;

  //スクロールビュー
  [SerializeField]
  public UIScrollView m_scroll_view;

  //スクロールバー
  [SerializeField]
  public UIScrollBar m_scroll_bar;

  //UIGrid
  [SerializeField]
  public UIGrid m_ui_grid;

  //固定位置リストに子供を追加
  public void AddAnchorChild(Transform child,Anchor anchor)
  {
    child.parent = m_anchors[(int)anchor];

    child.localPosition = Vector3.zero;
    child.localScale = Vector3.one;
    child.localRotation = Quaternion.identity;
  }

  /// <summary>
  /// スクロールリストに子供を追加
  /// </summary>
  public virtual void AddChild(Transform child)
  {
    m_ui_grid.AddChild(child);

    // The grid's parenting keeps the item's old world transform. Resetting the local values lets
    // the item sit at the grid's origin.
    child.localPosition = Vector3.zero;
    child.localScale = Vector3.one;
    child.localRotation = Quaternion.identity;
  }

  /// <summary>
  /// スクロールリストに子供を取り除く
  /// </summary>
  public virtual void RemoveChild(Transform child)
  {
    if( !m_ui_grid )
      return;

    m_ui_grid.RemoveChild(child);
    // Removed items are destroyed, not returned for reuse.
    UnityEngine.Object.Destroy(child.gameObject);
  }

  /// <summary>
  /// スクロールリストの子供全てを消滅
  /// </summary>
  public virtual void RemoveChildAll()
  {
    if( !m_ui_grid )
      return;

    foreach(Transform child in m_ui_grid.GetChildList())
    {
      RemoveChild(child);
    }
  }

  /// <summary>
  /// 子供の個数を取得します
  /// </summary>
  public virtual int GetChildCount()
  {
    // Counts every direct child of the grid, including inactive ones.
    return m_ui_grid.transform.childCount;
  }

  /// <summary>
  /// グリッドのカスタムソート関数登録
  /// </summary>
  public virtual void SetCustomSort( BetterList<Transform>.CompareFunc func )
  {
    m_ui_grid.sorting = UIGrid.Sorting.Custom;
    m_ui_grid.onCustomSort = func;
  }

  public virtual void ResetPostion()
  {
    // スプリングを止める
    SpringPanel springPanel = m_scroll_view.GetComponent<SpringPanel>();
    // Stops any spring that is still moving, which would otherwise drag the view away from the
    // reset position.
    if (springPanel != null)
    {
      springPanel.enabled = false;
    }

    m_scroll_view.ResetPosition();
    m_scroll_view.UpdateScrollbars();
  }

  public virtual void SetScrollBarValue( float val )
  {
    m_scroll_bar.value = val;
  }

  public virtual void SetScrollBarEnable( bool enable )
  {
    m_scroll_bar.gameObject.SetActive(enable);
  }

  /// <summary>
  /// ドラッグを可能/不可能にする
  /// </summary>
  public void SetDisableDragIfFits( bool is_enable )
  {
    // Passing true means dragging is turned off when the content fits inside the panel.
    m_scroll_view.disableDragIfFits = is_enable;
  }

  public void SetRepositionNow()
  {
    m_ui_grid.repositionNow = true;
  }

  public Transform GetListNode()
  {
    return m_ui_grid.transform;
  }

  protected override void OnOpen()
  {
    // The list is cleared before the scroll position is reset, so the reset uses the empty bounds.
    RemoveChildAll();

    ResetPostion();
    base.OnOpen();
  }

  protected override void OnClosed()
  {

    // Calls base.OnClosed so the base class finishes the close sequence.
    base.OnClosed();
  }
}
