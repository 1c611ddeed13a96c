/*
 * Ranking window that holds several scroll lists and switches which one the inherited scroll logic
 * drives.
 */
using UnityEngine;

/// <summary>
/// バトルTOPのメニュー内ランキングから開く、新規ランキング
/// </summary>
public class RankingTabListWindow : ScrollListWithTabWindow
{
    // ポイント交換所
    public UIEventListener m_point_shop_button;

    // ランキング
    public GameObject[] m_root_list;
    public UIScrollView[] m_view_list;
    public UIScrollBar[] m_bar_list;
    public UIGrid[] m_grid_list;

    protected override void OnOpen()
    {
        // List 0 is selected before base.OnOpen so that the base class opens against the first
        // list's widgets.
        ChangeScrollList(0);

        base.OnOpen();
    }

    // 対象リスト以外を非表示
    public void ChangeScrollList(int scroll)
    {
        // The four arrays are parallel by index. Showing list i rebinds the inherited
        // m_scroll_view, m_scroll_bar and m_ui_grid to that list's widgets; an index outside the
        // range hides every list and keeps the previous bindings.
        for (int i = 0; i < m_root_list.Length; i++)
        {
            if (scroll == i)
            {
                m_root_list[i].SetActive(true);  // 対象のみ表示

                // Widgetの入れ替え
                m_scroll_view = m_view_list[i];
                m_scroll_bar = m_bar_list[i];
                m_ui_grid = m_grid_list[i];

                SetDisableDragIfFits(true);
            }
            else
            {
                m_root_list[i].SetActive(false);
            }
        }
    }
}
