/*
 * Sort button that lets an outside predicate reject a sort change and shows the selected entry's
 * label as its title.
 */
using System;
using UnityEngine;

public class RankingSortButton : SortButton
{
    public Func<int, bool> CanSortChange;
    public Action SortChangeError;

    protected override void SetTitle(int sort_count)
    {
        string str = string.Empty;

        // ソートする項目一覧の分だけ、数字が入る
        if (sort_count < m_filter_button_list.Length)
        {
            str = m_filter_button_list[sort_count].m_name.text;
        }

        m_sort_title.text = str;
    }

    protected override string GetFilterTypeButtonName(string value)
    {
        return value;
    }

    protected override void OnSortChangeButton(int sort_count)
    {
        // Both delegates must be assigned by the owner. On rejection the toggles are reset so that
        // only the entry at the current m_sort_count stays on, undoing the click, and then the
        // error callback runs.
        if (CanSortChange(sort_count))
        {
            base.OnSortChangeButton(sort_count);
        }
        else
        {
            for(int i = 0; i < m_filter_button_list.Length; i++)
            {
                m_filter_button_list[i].m_toggle.value = (i == m_sort_count);
            }

            SortChangeError();
        }
    }
}
