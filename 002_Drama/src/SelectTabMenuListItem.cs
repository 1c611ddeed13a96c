/*
 * Pairs a row's data with its on-screen part, null when scrolled out.
 */
using UnityEngine;
/**
<SelectTabMenuList>のスクロールviewのD&D内部で使用するデータ.
外部で編集することは想定していない.
*/
public class SelectTabMenuListItem
{
    public TabItemData ItemData;
    public SelectTabItemPart icon;
}
