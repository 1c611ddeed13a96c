/*
 * Fills one reward row: a single item icon under m_icon_root, up to two item name labels, and the
 * rank range that earns the reward.
 */
using UnityEngine;

public class RankingRewardCell : MonoBehaviour
{
    // アイテム情報: Icon
    public UILabel m_item_name1;
    public UILabel m_item_name2;

    // 報酬条件: Text
    public UILabel m_rank;

    // 報酬: Icon
    public Transform m_icon_root;

    /// <summary>
    /// items must contain at least one element, since items[0] is read unconditionally; only the
    /// first two items get a name label.
    /// </summary>
    public void SetupCell(int rank_min, int rank_max, SvItemData[] items)
    {
        ItemIcon cat = IconBase.Create<ItemIcon>(IconType.Item);

        // 2個目以降は?に見せるので、ボタンは無効化
        cat.SetButtonStyle(false);

        // 2個以上は?マークに
        if (items.Length == 1)
        {
            cat.SetItem(items[0]);            
        }
        else
        {
            // With more than one item, the icon gets the placeholder id -1 instead of a real item,
            // and its button was already disabled above so it cannot be tapped.
            cat.SetItem(-1, 0, 0);            
        }

        // 賞品名
        m_item_name1.text = ItemUtil.GetItemName(items[0].category, items[0].id) + "×" + items[0].num;
        if (items.Length >= 2)
        {
            m_item_name2.text = ItemUtil.GetItemName(items[1].category, items[1].id) + "×" + items[1].num;            
        }
        else
        {
            m_item_name2.text = string.Empty;
        }

        // Icon調整        
        Transform category_transform = cat.transform;
        category_transform.parent = m_icon_root;
        category_transform.localPosition = Vector3.zero;
        category_transform.localRotation = Quaternion.identity;
        category_transform.localScale = Vector3.one;

        // ランク条件
        if (rank_min == rank_max)
        {
            m_rank.text = string.Format(Localization.Get("RANKING_INFO_RANK"), rank_min);
        }
        else
        {
            // Example: rank_min 4 and rank_max 10 format the same localized pattern twice and join
            // the results with ～; equal bounds print a single rank.
            m_rank.text = string.Format(Localization.Get("RANKING_INFO_RANK"), rank_min) + "～" + string.Format(Localization.Get("RANKING_INFO_RANK"), rank_max);
        }
    }
}
