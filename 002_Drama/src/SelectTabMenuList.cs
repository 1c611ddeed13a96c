/*
 * Builds the rows of the tab menu from user hero or ship data and feeds them to a dynamic scroll
 * view. Each Set or Setup method rebuilds m_items as TabItemData snapshots, and ListItems then
 * sizes the scroll to the item count. The scroll calls ScrollInEvent and ScrollOutEvent as rows
 * enter and leave the view; these bind a SelectTabItemPart to the row and record it in the item's
 * icon field. Hero lists also create a SortListHero and apply condition 0 through OnSortChange,
 * which reorders m_items and resets the scroll. Dragging a visible row upward off the UI reports
 * it through DragOutItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
タブに表示するアイテムの情報
*/
public class TabItemData
{
    public int id;
    public long personal_id; // 個体id
    public string texture_path; // アイテム画像のパス
    public string name; // 名前
    public int unit_type; // 兵種
    public int level; // レベル
    public int crew_num; //乗員数
    public int crew_capacity; //乗艦数
    public int rarity; // レアリティ
    public bool is_info_button; // 情報ボタンを表示するかどうか
    public bool is_leader; // リーダーマークを表示するかどうか
    public bool is_awoken; // 覚醒しているかどうか
    public string none_text; // テキストなしのときのテキスト
    public string text_02; // もう一つのテキスト
    public bool non_building_frame; // 未建造の枠かどうか

    /// <summary>
    /// The value -1 and empty strings mark fields that were not filled. A hero row leaves the ship
    /// fields at these defaults, a ship row leaves the hero fields, and an unknown id leaves
    /// everything.
    /// </summary>
    public TabItemData()
    {
        personal_id = -1;
        texture_path = string.Empty;
        name = string.Empty;
        unit_type = -1;
        level = -1;
        crew_num = -1;
        crew_capacity = -1;
        rarity = -1;
        is_info_button = false;
        is_leader = false;
        is_awoken = false;
        id = -1;
        none_text = string.Empty;
        text_02 = string.Empty;
        non_building_frame = false;
    }
}

/**
選択タブメニュー生成.
*/
public class SelectTabMenuList : MonoBehaviour
{
    [SerializeField]
    private UIDynamicContent m_dynamic_scroll;

    /// <summary>
    /// Handed to each part at scroll-in, so reassigning a callback only affects rows bound after
    /// the change.
    /// </summary>
    public Action<SelectTabItemPart> SelectItem;
    public Action<SelectTabItemPart> SelectInfo;
    public Action<SelectTabItemPart, Vector2> DragOutItem;

    /**
    ダイアログのタブ生成に使用するオリジナルリスト.
    m_itemsを編集し、ListItems()を実行して使用する.
    */
    public List<SelectTabMenuListItem> m_items;

    /// <summary>
    /// Null for ship lists, which makes OnSortChange skip reordering.
    /// </summary>
    private SortListHero m_sort_list_hero;

    // 上方向へのドラッグをリスト外へのドラッグと判定する角度の幅
    private float m_dragout_angle = 60f;

    /// <summary>
    /// Starts at -1. OnSortChange only acts when the requested value differs from this one.
    /// </summary>
    private int m_sort_condition = -1;

    public void SetupHeroList(long now_user_hero_id)
    {
        // Lists every hero except now_user_hero_id, whether or not that hero is aboard a ship.
        m_sort_list_hero = new SortListHero();
        m_items = new List<SelectTabMenuListItem>();

        foreach ( var ship in UserDataManager.Heroes.Values )
        {
            if (ship.user_hero_id != now_user_hero_id)
            {
                SelectTabMenuListItem data = new SelectTabMenuListItem();
                data.ItemData = GetHeroData(ship.user_hero_id);
                m_items.Add(data);
            }
        }
        ListItems(m_items);
        // Sorts by condition 0 and resets the scroll, so the first view is already ordered.
        OnSortChange(0);
    }

    public void SetOnboardHeroList(long user_ship_id)
    {
        m_sort_list_hero = new SortListHero();

        m_items = new List<SelectTabMenuListItem>();
        foreach (var ship in UserDataManager.Heroes.Values)
        {
            // Keeps only heroes that are not aboard any ship, because their user_ship_id is 0.
            if (ship.user_ship_id == user_ship_id) 
            {
                continue;
            }
            if (ship.user_ship_id != 0)
            {
                continue;
            }
            SelectTabMenuListItem data = new SelectTabMenuListItem();
            data.ItemData = GetHeroData(ship.user_hero_id);
            // Such heroes stay in the list but carry a refusal text in none_text.
            if (IsSameHeroOnboard(ship.user_hero_id))
            {
                data.ItemData.none_text = Localization.Get("CANT_SET_SAME_HERO");
            }
            m_items.Add(data);
        }
        ListItems(m_items);
        OnSortChange(0);
    }

    /// <summary>
    /// Returns true when another hero with the same personal_id is aboard a ship. Example: heroes A
    /// and B share personal_id 7 and B is on ship 5, so the check for A returns true.
    /// </summary>
    private bool IsSameHeroOnboard(long user_hero_id)
    {
        int personal_id = UserDataManager.Heroes[user_hero_id].personal_id;
        foreach (var ship in UserDataManager.Heroes.Values)
        {
            if (ship.user_hero_id != user_hero_id)
            {
                if (ship.personal_id == personal_id && ship.user_ship_id != 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetShipList()
    {
        m_sort_list_hero = null;
        m_items = new List<SelectTabMenuListItem>();

        foreach (var ship in UserDataManager.Ships.Values)
        {
            // Takes ships that are unbuilt (level 0) or unplaced (placement_id 0). Food and gold
            // resource ships are skipped until the resource ship tutorial step is done.
            if (ship.level == 0 || ship.placement_id == 0 )
            {
                ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
                if ((ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD || ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD) && !TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ResourceShip))
			    {
				    continue;
			    }
				
                SelectTabMenuListItem data = new SelectTabMenuListItem();
                data.ItemData = GetShipData(ship.key);
                m_items.Add(data);
            }
        }
        ListItems(m_items);
    }

    public void SetDockingShipList(List<long> docking_ship_ids)
    {
        // Rows keep the order of docking_ship_ids, and no filter is applied.
        m_items = new List<SelectTabMenuListItem>();
        foreach (var docking_ship_id in docking_ship_ids)
        {
            SelectTabMenuListItem data = new SelectTabMenuListItem();
            data.ItemData = GetShipData(docking_ship_id);
            m_items.Add(data);
        }
        ListItems(m_items);
    }

    
    
    private TabItemData GetHeroData(long user_hero_id)
    {
        TabItemData data = new TabItemData();
        if (UserDataManager.Heroes.ContainsKey(user_hero_id))
        {
            HeroWork work = new HeroWork(user_hero_id);
            // Stores user_hero_id in personal_id, which OnSortChange uses to look the hero up
            // again. The name field stays empty.
            data.personal_id = user_hero_id;
            data.texture_path = work.GetTexturePath(CharacterData.CHARA_TEX_SIZE.M_SIZE);
            data.unit_type = work.UnitType;
            data.level = work.Level;
            data.crew_num = HeroUtil.GetCrewNum(user_hero_id);
            data.crew_capacity = HeroUtil.GetCrewCapacity(user_hero_id);
            data.rarity = UserDataManager.Heroes[user_hero_id].rarity;
            data.is_info_button = true;
            data.is_leader = work.IsLeader;
            data.is_awoken = work.IsAwoken;
            data.id = work.HeroId;
        }
        return data;
    }

    private TabItemData GetShipData(long user_ship_id)
    {
        TabItemData data = new TabItemData();
        if (UserDataManager.Ships.ContainsKey(user_ship_id))
        {
            data.personal_id = user_ship_id;
            SvShipAllData ship_data = UserDataManager.Ships[user_ship_id];
            string texture_path = ShipBase.GetShipTexturePath(ship_data.ship_id, ship_data.level);
            data.texture_path = texture_path;
            data.name = ShipBase.GetName(ship_data.ship_id);
            data.id = ship_data.ship_id;
            // A built ship shows its level text. An unbuilt ship, at level 0, is flagged as an
            // unbuilt frame instead.
            if (ship_data.level > 0)
            {
                string format = Localization.Get("COMMON_ICON_LEVEL");
                data.text_02 = string.Format(format, ship_data.level);
            }
            else
            {
                data.non_building_frame = true;
            }
        }
        return data;
    }

    private void ListItems(List<SelectTabMenuListItem> items)
    {
        // Only the count is passed; row contents are bound later as rows scroll into view.
        m_dynamic_scroll.Initialize(items.Count, ScrollInEvent, ScrollOutEvent, 0, null);
    }

    private void ScrollInEvent(int index, Transform parent)
    {
        // Cleared first, so a row with no children or no part on parent itself ends up with a null
        // icon.
        m_items[index].icon = null;
        if (parent.childCount > 0)
        {
            SelectTabItemPart part = parent.GetComponent<SelectTabItemPart>();
            if (part != null)
            {
                part.Setup(m_items[index].ItemData, SelectItem, SelectInfo);
                // Routes the row's drag events to OnDragItem so that a drag-out can be detected.
                part.m_item_button.onDrag = OnDragItem;
                m_items[index].icon = part;
            }
        }
    }

    private void ScrollOutEvent(int index, Transform parent)
    {
        // Dropping the reference keeps OnDragItem from matching a row that is off screen.
        m_items[index].icon = null;
    }

    public void OnSortChange(int i)
    {
        if (m_sort_condition != i)
        {
            m_sort_condition = i;
            // Hero lists are reordered using the SortListHero comparison on user hero data looked
            // up by personal_id. Ship lists only get the scroll reset.
            if (m_sort_list_hero != null)
            {
                m_sort_list_hero.SortContidition(i);
                m_items.Sort((a, b) =>
                {
                    SvUserHeroData datA = UserDataManager.Heroes[a.ItemData.personal_id];
                    SvUserHeroData datB = UserDataManager.Heroes[b.ItemData.personal_id];
                    return m_sort_list_hero.CompareFunc(datA, datB);
                });
            }
            // Resetting rebinds the visible rows, so the new order shows at once.
            m_dynamic_scroll.Reset(m_items.Count, 0);
        }

    }

    private void OnDragItem(GameObject go, Vector2 delta)
    {
        if (DragOutItem != null)
        {
            Vector2 pos = Input.mousePosition;
            Vector2 hit_pos = pos;
            // The previous pointer position is rebuilt as the current position minus the drag
            // delta.
            Vector2 last_pos = pos - delta;
            RaycastHit? hit;
            // 前回触っていなくて、今触っているものがMask外のUIの場合、Dragと判定
            if (UIManager.TryGetHit(ref last_pos, out hit))
            {
                // The drag counts only when the previous point hit the UI and the current one hits
                // nothing.
                if (!UIManager.TryGetHit(ref hit_pos, out hit))
                {
                    float radian = BtlFunc.BtlATan2(delta.y, delta.x);
                    float angle = BtlFunc.RADtoDEG(radian);
                    float iine = 90f;
                    // Accepts angles strictly between 30 and 150 degrees, within 60 degrees of
                    // straight up. A purely upward drag gives 90 and passes; a sideways drag gives
                    // 0 or 180 and is rejected.
                    if (angle > iine - m_dragout_angle
                        && angle < iine + m_dragout_angle)
                    {
                        // Finds the visible row whose button is being dragged and reports its part
                        // with the current pointer position. The search stops at the first match.
                        foreach (var ship in m_items)
                        {
                            if (ship.icon != null )
                            {
                                if (ship.icon.m_item_button.gameObject == go)
                                {
                                    DragOutItem(ship.icon, pos);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
