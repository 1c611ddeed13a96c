/// <summary>
/// Kind of list a tab menu item belongs to (SelectTabItemPart.m_tab_menu_type); no member is
/// named yet.
/// </summary>
public enum SELECT_TAB_MENU_TYPE
{
}
