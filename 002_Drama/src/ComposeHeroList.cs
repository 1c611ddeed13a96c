/*
 * Runs the scrollable compose picker that shows the user's material items followed by all owned
 * heroes. The picker works in one virtual index space: indices below the item count are items, and
 * the rest map to heroes. CreateList builds wrapper entries (ComposeItemIcon, ComposeHeroIcon)
 * that hold selection state, situations and handlers. The dynamic scroll's in, out and refresh
 * callbacks bind pooled UI icons to those wrappers as slots move. SetMode sets each wrapper's
 * handlers and unable-select flags for the current step and then refreshes. Icon clicks are traced
 * back to their wrapper by id and forwarded to that wrapper's handler. FillterEvolve narrows both
 * lists to one rarity until Base mode rebuilds them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Compose;

public class ComposeHeroList : MonoBehaviour
{
    [SerializeField]
    private UIScrollBar m_scroll_bar;

    [SerializeField]
    private GameObject m_cursor;

    [SerializeField]
    private SortButton m_sort_button;

    [SerializeField]
    private UILabel m_hero_count;

    [SerializeField]
    private UIDynamicContent m_dynamic_scroll;

    /// <summary>
    /// The list-wide handler from CreateList; SetMode installs it as the long-push handler.
    /// </summary>
    private Action<ComposeIconBase> m_hero_list_callback;
    private SortListHero m_sort_list;

    /// <summary>
    /// Always placed before m_heroes in scroll order, so every scroll index below m_items.Count is
    /// an item.
    /// </summary>
    private List<ComposeItemIcon> m_items;
    private List<ComposeHeroIcon> m_heroes;

    private ComposeSelectMode m_mode;
    private ComposeSelectType m_type;
    /// <summary>
    /// Set by FillterEvolve. While set, IsEvolveUnableSelect allows every hero, and SetMode's Base
    /// case rebuilds the unfiltered list.
    /// </summary>
    private bool m_filltered = false;
    /// <summary>
    /// True only while CreateList runs, so a sort callback arriving then doesn't Reset the scroll
    /// before Initialize sizes it.
    /// </summary>
    private bool m_initializing = false;

    private void SetHeroCount()
    {
        string text = Localization.Get("HERO_LIST_HERO_COUNT");
        m_hero_count.text = string.Format(text, UserDataManager.Heroes.Count, UserDataManager.Param.hero_max);
    }

    /// <summary>
    /// Training keeps PARTS_ATTACK and MEDAL_ENEMYSAL items; any other type keeps MEDAL_DEVELOP.
    /// Entries with a zero count are dropped.
    /// </summary>
    private void CreateItemList(ComposeSelectType type)
    {
        m_items = new List<ComposeItemIcon>();
        foreach(Dictionary<int,SvItemData> dic in UserDataManager.Items.Values)
        {
            foreach(var data in dic.Values)
            {
                if(data.num == 0) continue;

                if(type == ComposeSelectType.Training)
                {
                    // 限界突破ならこうげきパーツ、さるおんな
                    if(data.category == (int)NetworkDefine.Category.PARTS_ATTACK || data.category == (int)NetworkDefine.Category.MEDAL_ENEMYSAL)
                    {
                        var item = new ComposeItemIcon();
                        item.SvData = data;
                        m_items.Add(item);
                    }
                }
                else
                {
                    // 進化ならよくぼうのメダル
                    if(data.category == (int)NetworkDefine.Category.MEDAL_DEVELOP)
                    {
                        var item = new ComposeItemIcon();
                        item.SvData = data;
                        m_items.Add(item);
                    }
                }
            }
        }

        // Order is non-empty before empty, then category ascending, then id ascending. Example:
        // (cat 3, id 5), (cat 2, id 9), (cat 2, id 1) becomes (2,1), (2,9), (3,5).
        m_items.Sort((a, b) =>
        {
            int aComp = a.SvData.num != 0 ? 0 : 1;
            int bComp = b.SvData.num != 0 ? 0 : 1;
            if (aComp == bComp)
            {
                if (a.SvData.category == b.SvData.category)
                {
                    return a.SvData.id - b.SvData.id;
                }
                return a.SvData.category - b.SvData.category;
            }
            else
            {
                return aComp - bComp;
            }
        });
    }

    /// <summary>
    /// Re-sorts only the heroes; the items keep their fixed order at the top.
    /// </summary>
    private void onSortChange(int i)   // ソートボタンを押すと呼ばれるコールバック
    {
        m_sort_list.SortContidition(i);
        m_heroes.Sort((a, b) =>
        {
            return m_sort_list.CompareFunc(a.UserData, b.UserData);
        });
        if (m_initializing == false)
        {
            m_dynamic_scroll.Reset(m_items.Count + m_heroes.Count, 0);
        }
    }
	
    /////////////
    // パブリック
    /////////////

    public void CreateList(ComposeSelectType type, Action<ComposeIconBase> hero_list_callback, bool refresh = false)
    {
        // Raised for the whole rebuild so onSortChange skips its Reset.
        m_initializing = true;

        SetHeroCount();
        m_hero_list_callback = hero_list_callback;

        CreateItemList(type);

        // New wrappers are made every time, so earlier selection marks, situations and handlers
        // are dropped.
        m_heroes = new List<ComposeHeroIcon>();
        foreach (SvUserHeroData data in UserDataManager.Heroes.Values)
        {
            var hero = new ComposeHeroIcon();
            hero.UserData = data;
            m_heroes.Add(hero);
        }

		m_sort_list = new SortListHero();
        
        if (type == ComposeSelectType.Evolve)
        {
            // The unable-select rule is only hooked up for Evolve; a Training list gets none.
            m_sort_list.UnableSelectCallback(IsEvolveUnableSelect);
        }

		m_sort_button.CreateSortList(onSortChange, Enum.GetNames(typeof(SortListHero.HeroSortCondition)));

        // The slot count covers both lists, matching the index split the scroll callbacks use.
        m_dynamic_scroll.Initialize(m_items.Count + m_heroes.Count, ScrollInEvent, ScrollOutEvent, 0, RefreshEvent);

        m_initializing = false;
    }

    // レベルが上限に達していないヒーローは選択不可
    private bool IsEvolveUnableSelect(SvUserHeroData hero)
    {
        // Once filtered by rarity every hero may be chosen, whatever its level.
        if (m_filltered)
        {
            return false;
        }

        // Returns true, meaning unable, for a hero below its rarity's level cap.
        SvHeroRarityData rarity = BaseDataManager.GetBaseData().heroRarityList[hero.rarity];
        if (hero.level < rarity.levelcap)
        {
            return true;
        }
        return false;
    }
    
    //////////////
    // スクロール
    /////////////
    
    private void RefreshEvent(int index, Transform parent)
    {
        // Slots without a parent are ignored.
        if (parent == null) return;

        Transform transform = null;
        if (index < m_items.Count)
        {
            // An icon is created only when the wrapper has none. Only a newly created icon needs
            // to be put into the slot below.
            if (m_items[index].icon == null)
            {
                m_items[index].icon = IconBase.Create<ItemIcon>(IconType.Item);
                transform = m_items[index].icon.transform;
            }
            // Items are rebound on every refresh; heroes are rebound only when first created.
            m_items[index].icon.SetItem(m_items[index].SvData);
            m_items[index].icon.eventClicked = EventClicked;
            m_items[index].icon.eventLongPush = EventLongPush;
            m_items[index].icon.Extend_UnableSelect(m_items[index].situation);
        }
        else
        {
            // Converts to a hero index. Example: with 3 items, scroll index 5 is hero 2.
            index -= m_items.Count;

            if (m_heroes[index].icon == null)
            {
                m_heroes[index].icon = IconBase.Create<HeroIcon>(IconType.Hero);
                m_heroes[index].icon.SetHero(m_heroes[index].UserData, HeroUtil.IsAwoken(m_heroes[index].UserData.hero_id));
                transform = m_heroes[index].icon.transform;
            }
            // The lock marker, selection and handlers are pushed on every refresh, so state
            // changed by SetMode appears without a rebind.
            m_heroes[index].icon.m_lock.gameObject.SetActive(m_heroes[index].UserData.is_locked == (int)NetworkDefine.LOCK_STATUS.LOCK);
            m_heroes[index].icon.SelectMode = m_heroes[index].SelectMode;
            m_heroes[index].icon.SelectedNum = m_heroes[index].SelectedNum;
            m_heroes[index].icon.eventClicked = EventClicked;
            m_heroes[index].icon.eventLongPush = EventLongPush;
            m_heroes[index].icon.Extend_UnableSelect(m_heroes[index].situation);
        }

        if (transform != null)
        {
            transform.parent = parent;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Binds a slot coming into view to its wrapper. The slot's existing first child is reused when
    /// it is the right icon type, and a child of the other type is destroyed and replaced.
    /// </summary>
    private void ScrollInEvent(int index, Transform parent)
    {
        if (parent == null) return;

        Transform transform;
        if (index < m_items.Count)
        {
            // Cleared first so a destroyed or foreign child is never left bound to the wrapper.
            m_items[index].icon = null;
            if (parent.childCount > 0)
            {
                Transform child = parent.GetChild(0);
                ItemIcon icon = child.GetComponent<ItemIcon>();
                if (icon != null)
                {
                    // 一度OFFにしないと RefreshEvent が来ないので
                    icon.gameObject.SetActive(false);
                    icon.gameObject.SetActive(true);
                    m_items[index].icon = icon;
                }
                else
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
            if (m_items[index].icon == null)
            {
                m_items[index].icon = IconBase.Create<ItemIcon>(IconType.Item);
            }
            // SetItem runs only when the reused icon shows a different category/id, which avoids
            // reloading the same item.
            if(  m_items[index].icon.SvData == null
            || (m_items[index].icon.SvData.category != m_items[index].SvData.category
            ||  m_items[index].icon.SvData.id != m_items[index].SvData.id))
            {
                m_items[index].icon.SetItem(m_items[index].SvData);
            }
            m_items[index].icon.eventClicked = EventClicked;
            m_items[index].icon.eventLongPush = EventLongPush;
            m_items[index].icon.Extend_UnableSelect(m_items[index].situation);

            transform = m_items[index].icon.transform;
        }
        else
        {
            index -= m_items.Count;

            m_heroes[index].icon = null;
            if (parent.childCount > 0)
            {
                Transform child = parent.GetChild(0);
                HeroIcon icon = child.GetComponent<HeroIcon>();
                if (icon != null)
                {
                    // 一度OFFにしないと RefreshEvent が来ないので
                    icon.gameObject.SetActive(false);
                    icon.gameObject.SetActive(true);
                    m_heroes[index].icon = icon;
                }
                else
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
            if(m_heroes[index].icon == null)
            {
                m_heroes[index].icon = IconBase.Create<HeroIcon>(IconType.Hero);
            }
            // The same check for heroes compares user_hero_id before calling SetHero.
            if(m_heroes[index].icon.UserData == null || (m_heroes[index].icon.UserData.user_hero_id != m_heroes[index].UserData.user_hero_id))
            {
                m_heroes[index].icon.SetHero(m_heroes[index].UserData, HeroUtil.IsAwoken(m_heroes[index].UserData.hero_id));
            }
            m_heroes[index].icon.SelectMode = m_heroes[index].SelectMode;
            m_heroes[index].icon.SelectedNum = m_heroes[index].SelectedNum;
            m_heroes[index].icon.eventClicked = EventClicked;
            m_heroes[index].icon.eventLongPush = EventLongPush;
            m_heroes[index].icon.Extend_UnableSelect(m_heroes[index].situation);

            transform = m_heroes[index].icon.transform;
        }

        // Unlike RefreshEvent, this always reparents and resets the transform, because the icon
        // may be new or reused.
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Unbinds the wrapper but keeps the slot's first child so ScrollInEvent can reuse it.
    /// </summary>
    private void ScrollOutEvent(int index, Transform parent)
    {
        if (index < m_items.Count)
        {
            m_items[index].icon = null;
        }
        else
        {
            index -= m_items.Count;

            m_heroes[index].icon = null;
        }
        // 先頭以外の子は破棄する
        if (parent.childCount > 1)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink while
            // this loop runs.
            for (int i = 1; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Routes by exact runtime type; any icon that is not a HeroIcon is cast to ItemIcon.
    /// </summary>
    private void EventClicked(IconBase icon)
    {
        if (icon.GetType() == typeof(HeroIcon))
        {
            HeroIcon hero = (HeroIcon)icon;
            // Heroes match on user_hero_id, and items match on category plus id. A missing wrapper
            // or a null handler makes the click a no-op.
            ComposeHeroIcon compose_icon = m_heroes.Find(
                (ComposeHeroIcon a) =>
                {
                    return a.UserData.user_hero_id == hero.UserData.user_hero_id;
                });
            if (compose_icon != null && compose_icon.eventClicked != null)
            {
                compose_icon.eventClicked(compose_icon);
            }
        }
        else
        {
            ItemIcon item = (ItemIcon)icon;
            ComposeItemIcon compose_icon = m_items.Find(
                (ComposeItemIcon a) =>
                {
                    return a.SvData.category == item.SvData.category && a.SvData.id == item.SvData.id;
                });
            if (compose_icon != null && compose_icon.eventClicked != null)
            {
                compose_icon.eventClicked(compose_icon);
            }
        }
    }

    /// <summary>
    /// Same routing as EventClicked, but invokes each wrapper's long-push handler.
    /// </summary>
    private void EventLongPush(IconBase icon)
    {
        if (icon.GetType() == typeof(HeroIcon))
        {
            HeroIcon hero = (HeroIcon)icon;
            ComposeHeroIcon compose_icon = m_heroes.Find(
                (ComposeHeroIcon a) =>
                {
                    return a.UserData.user_hero_id == hero.UserData.user_hero_id;
                });
            if (compose_icon != null && compose_icon.eventLongPush != null)
            {
                compose_icon.eventLongPush(compose_icon);
            }
        }
        else
        {
            ItemIcon item = (ItemIcon)icon;
            ComposeItemIcon compose_icon = m_items.Find(
                (ComposeItemIcon a) =>
                {
                    return a.SvData.category == item.SvData.category && a.SvData.id == item.SvData.id;
                });
            if (compose_icon != null && compose_icon.eventLongPush != null)
            {
                compose_icon.eventLongPush(compose_icon);
            }
        }
    }

    /// <summary>
    /// Keeps only the items whose training data rarity equals the argument and the heroes with that
    /// rarity. Entries dropped here are gone until CreateList rebuilds them.
    /// </summary>
    public void FillterEvolve(int rarity)
    {
        List<ComposeItemIcon> newList = new List<ComposeItemIcon>();
        for (int j = 0; j < m_items.Count; j++)
        {
            SvItemTrainingData training = BaseDataManager.GetItemTraningData(m_items[j].SvData.category,m_items[j].SvData.id);
            if (training.rarity == rarity)
            {
                newList.Add(m_items[j]);
            }
        }
        m_items = newList;

        List<ComposeHeroIcon> new_herolist = new List<ComposeHeroIcon>();
        for (int j = 0; j < m_heroes.Count; j++)
        {
            if (m_heroes[j].UserData.rarity == rarity)
            {
                new_herolist.Add(m_heroes[j]);
            }
        }
        m_heroes = new_herolist;
        m_filltered = true;

        // Re-applies the last sort condition, since the new list keeps the old order.
        m_heroes.Sort((a, b) =>
        {
            return m_sort_list.CompareFunc(a.UserData, b.UserData);
        });

        m_dynamic_scroll.Reset(m_items.Count + m_heroes.Count, 0);
    }

    /// <summary>
    /// Stores type and mode so SetNoMoreMaterial can re-apply them. Each case sets the handlers and
    /// situations on every wrapper, and Refresh then pushes them to the visible icons.
    /// </summary>
    public void SetMode(ComposeSelectType type, ComposeSelectMode mode, Action<ComposeIconBase> callback)
    {
        m_mode = mode;
        m_type = type;
        switch (mode)
        {
            //素体選択可能、カーソルあり
            case ComposeSelectMode.Base:
                m_cursor.SetActive(true);

                if(m_filltered)
                {// フィルタを解除する
                    // Rebuilding also replaces every wrapper, so the loops below work on fresh
                    // entries.
                    CreateList(m_type, m_hero_list_callback, true);
                    m_filltered = false;
                }

                // アイテム
                foreach (var item in m_items)
                {
                    // In Base mode items cannot be chosen, only long-pressed.
                    item.eventClicked = null;
                    item.eventLongPush = m_hero_list_callback;
                    item.situation = ItemIconExtend_UnableSelect.Situation.CantCompose; //選べない
                }
                // 主人公
                foreach (var heroIcon in m_heroes)
                {
                    heroIcon.eventClicked = callback;
                    heroIcon.eventLongPush = m_hero_list_callback;
                    heroIcon.situation = (m_type == ComposeSelectType.Training) ? HeroIconExtend_UnableSelect.Situation.ComposeBaseCantSelect : HeroIconExtend_UnableSelect.Situation.ComposeBaseEvolveCantSelect;
                    if (heroIcon.SelectMode == HeroIcon.Marker.Multi)
                    {
                        // Multi selection counts are cleared when going back to choosing a base.
                        heroIcon.SelectedNum = 0;
                    }
                }
                break;
            //主人公選択は可能、カーソルあり
			//主人公に対して素材を指定したとき
            case ComposeSelectMode.Material:
                m_cursor.SetActive(true);
                int select_heroIndex = -1;
                for (int i = 0; i < m_heroes.Count; i++)
                {
                    // The selected base is the Single-marked hero with count 1; if several match,
                    // the last one wins.
                    if (m_heroes[i].SelectMode == HeroIcon.Marker.Single && m_heroes[i].SelectedNum == 1)
                    {
                        select_heroIndex = i;
                    }
                }

                for (int i = 0; i < m_heroes.Count; i++)
                {
                    // A null callback keeps the existing click handlers; SetNoMoreMaterial relies
                    // on this to re-apply the mode.
                    if (callback != null)
                    {
                        m_heroes[i].eventClicked = callback;
                    }
                    m_heroes[i].eventLongPush = m_hero_list_callback;

                    HeroIconExtend_UnableSelect.Situation situation = ((m_type == ComposeSelectType.Training) ? HeroIconExtend_UnableSelect.Situation.ComposeMaterialTrainingCantSelect : HeroIconExtend_UnableSelect.Situation.ComposeMaterialEvolveCantSelect) | HeroIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;

                    // 素体と交配対象素体は合成できない
                    if (select_heroIndex != -1 && i != select_heroIndex && m_type == ComposeSelectType.Training)
                    {
                        SvUserHeroData materialHeroData = m_heroes[select_heroIndex].UserData;
                        SvHeroRarityData materialRarity = BaseDataManager.GetBaseData().heroRarityList[materialHeroData.rarity];
                        SvHeroRarityData rarityMax = BaseDataManager.GetBaseData().heroRarityList[materialHeroData.rarity - materialHeroData.evolve_count];
                        if (materialHeroData.level == materialRarity.levelcap && materialHeroData.slot_num < rarityMax.max_slot_num)
                        {
                            int materialHero = BaseDataManager.GetBaseData().heroList[materialHeroData.hero_id].personal_id;
                            int hero = BaseDataManager.GetBaseData().heroList[m_heroes[i].UserData.hero_id].personal_id;
                            if (materialHero != hero)
                            {
                                situation |= HeroIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
                            }
                        }
                    }

                    m_heroes[i].situation = situation;
                }

                for (int i = 0; i < m_items.Count; i++)
                {
                    if (callback != null)
                    {
                        m_items[i].eventClicked = callback;
                    }
                    m_items[i].eventLongPush = m_hero_list_callback;

                    ItemIconExtend_UnableSelect.Situation situation = ItemIconExtend_UnableSelect.Situation.ComposeConsumeSelect;
                    // A MEDAL_ENEMYSAL item whose rarity is below the selected hero's init_rarity
                    // is flagged as too low.
                    if (m_items[i].SvData.category == (int)NetworkDefine.Category.MEDAL_ENEMYSAL && select_heroIndex != -1)
                    {
                        SvItemTrainingData data = BaseDataManager.GetItemTraningData(m_items[i].SvData.category, m_items[i].SvData.id);
                        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[m_heroes[select_heroIndex].UserData.hero_id];
                        if (data.rarity < hero_data.init_rarity)
                        {
                            situation |= ItemIconExtend_UnableSelect.Situation.ComposeMonkeyLadyRarityLow;
                        }
                    }

                    if (select_heroIndex != -1 && m_type == ComposeSelectType.Training)
                    {
                        SvUserHeroData materialHeroData = m_heroes[select_heroIndex].UserData;
                        SvHeroRarityData materialRarity = BaseDataManager.GetBaseData().heroRarityList[materialHeroData.rarity];
                        SvHeroRarityData rarityMax = BaseDataManager.GetBaseData().heroRarityList[materialHeroData.rarity - materialHeroData.evolve_count];
                        // When the selected hero is at its level cap with free slots, every item
                        // except MEDAL_ENEMYSAL is flagged, since only that category adds a slot.
                        if (materialHeroData.level == materialRarity.levelcap && materialHeroData.slot_num < rarityMax.max_slot_num && m_items[i].SvData.category != (int)NetworkDefine.Category.MEDAL_ENEMYSAL)
                        {
                            situation |= ItemIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
                        }
                    }

                    m_items[i].situation = situation;
                }
                break;
            //主人公選択可能、カーソルなし
            case ComposeSelectMode.HeroInfo:
                // Info mode hides the cursor, allows every entry to be clicked and turns long
                // press off.
                m_cursor.SetActive(false);
                // アイテム
                foreach (var item in m_items)
                {
                    item.eventClicked = callback;
                    item.eventLongPush = null;
                    item.situation = ItemIconExtend_UnableSelect.Situation.None;
                }
                //主人公
                foreach (var heroIcon in m_heroes)
                {
                    heroIcon.eventClicked = callback;
                    heroIcon.eventLongPush = null;
                    heroIcon.situation = HeroIconExtend_UnableSelect.Situation.None;
                }
                break;
        }
        Refresh();
    }

    public void Refresh()
    {
        m_dynamic_scroll.RefreshItem();
    }

    public void SetNoMoreMaterial(bool nomore)
    {
        // Flags every entry but does not call Refresh, so visible icons change only on a later
        // refresh.
        if (nomore)
        {
            m_cursor.SetActive(false);
            
            for (int i = 0; i < m_items.Count; i++)
            {
                m_items[i].situation = ItemIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
            }
            for (int i = 0; i < m_heroes.Count; i++)
            {
                m_heroes[i].situation = HeroIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
            }
        }
        else
        {
            // Re-applies the stored mode with a null callback, which Material mode treats as
            // keeping the current click handlers.
            SetMode(m_type, m_mode, null);
        }
    }
    
    /// <summary>
    /// Linear search by user_hero_id; returns null when the hero isn't listed, for example after
    /// FillterEvolve.
    /// </summary>
    public ComposeHeroIcon GetHeroIcon(SvUserHeroData hero)
    {
        for (int i = 0; i < m_heroes.Count; ++i)
        {
            if (m_heroes[i].UserData.user_hero_id == hero.user_hero_id)
            {
                return m_heroes[i];
            }
        }
        return null;
    }

    public ComposeHeroIcon[] GetHeroIcons()
    {
        // A new array holding the same wrapper objects, so changes to them still affect the list.
        return m_heroes.ToArray();
    }

    public ComposeItemIcon[] GetItemIcons()
    {
        return m_items.ToArray();
    }

    public void Close()
    {
        m_sort_button.Close();
    }
}
