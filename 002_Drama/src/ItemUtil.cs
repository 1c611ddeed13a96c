/*
 * Static helpers turn an item's kind and id into display text, usage rules and acquisition hints
 * for the item box and reward dialogs. GetItemName and GetItemExplanation look up the item master
 * by kind, then pick a data source from its name_type or item_def_id, reading ship, hero, landmark
 * or training data keyed by the id. CreateItemText builds a reward line from GetItemName, and both
 * ShowItemGetDialog overloads join such lines into a confirm dialog. CanUse, GetUseButtonText and
 * GetItemMax combine the same master with the user's ships, heroes and items, while
 * GetMethodString searches quest series for a quest that drops the item. There is no state of its
 * own; every method reads the global data managers at call time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム関する便利クラス.
/// </summary>
public class ItemUtil
{

    /// <summary>
    /// アイテム名を取得.
    /// </summary>
    /// <returns>String.</returns>
    /// <param name="item_kind">アイテム種別.</param>
    /// <param name="item_id">アイテムID.</param>
    public static string GetItemName(int item_kind, int item_id)
    {
        // Fallback name, returned when the master is missing, the name type is unknown, or the
        // per-type lookup returns null.
        string ret = "アイテム";
        // item_kind is the key into the item master table; item_id only selects the entry inside
        // the chosen type below.
        ClItemData item = DataTableManager.GetData<ClItemData>(item_kind);
        if(item == null)
        {

            // A missing master row warns and breaks in debug builds, then returns the fallback
            // name.
            BtlFunc.DEBUG_WARNING("アイテムデータが見つかりません : " + item_kind);
            BtlFunc.DEBUG_BREAK();
            return ret;
        }

        // item_id means a different thing in each branch: a ship id, a ship object id, a hero id,
        // a landmark id, or a plain sub-id.
        if (item.name_type == ITEM_NAME_TYPE.LOCALTEXT)
        {
            ret = Localization.Get(item.name_id);
        }
        else if (item.name_type == ITEM_NAME_TYPE.SHIP)
        {
            SvShipData data = BaseDataManager.GetSvShipData(item_id);
            if (data != null)
            {
                ret = data.ship_name;
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.SHIP_OBJECT)
        {
            SvShipObjectData data = BaseDataManager.GetSvShipObjectData(item_id);
            if (data != null)
            {
                ret = data.obj_name;
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.HERO)
        {
            SvHeroData data = CharaHero.GetSvHeroData(item_id);
            if (data != null)
            {
                ret = HeroUtil.GetName(data.id);
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.CREW)
        {
            // Every crew item gets the same name, whatever item_id is.
            ret = Localization.Get("ITEM_CREW");
        }
        else if (item.name_type == ITEM_NAME_TYPE.LANDMARK)
        {
            ClLandmarkData data = DataTableManager.GetData<ClLandmarkData>(item_id);
            ret = DataTableManager.GetText(data.name);
        }
        else if (item.name_type == ITEM_NAME_TYPE.STAMINA)
        {
            // Only id 0 selects the full-restore name; any other id gets the regular stamina name.
            if (item_id == 0)
            {
                //満タンアイテム
                ret = Localization.Get("ITEM_STAMINA_FULL");
            }
            else
            {
                //スタミナアイテム
                ret = Localization.Get("ITEM_STAMINA");
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.PVP)
        {
            //PVPパスアイテム
            ret = Localization.Get("ITEM_PVP");
        }
        else if(item.name_type == ITEM_NAME_TYPE.HERO_WANTED_POSTER)
        {
            SvHeroData data = CharaHero.GetSvHeroData(item_id);
            if(data != null)
            {
                // The poster name fills the single slot of the name_id format with the hero name
                // and unit type, e.g. "HeroName(TypeName)"; the unit type is found by indexing
                // unitTypeList with the hero's unit_type.
                ClHeroData cldata = DataTableManager.GetData<ClHeroData>(item_id);
                SvUnitTypeData typeData = BaseDataManager.GetBaseData().unitTypeList[cldata.unit_type];
                string unitTypeName = typeData.name;
                ret = string.Format(Localization.Get(item.name_id), HeroUtil.GetName(data.id) + "(" + unitTypeName + ")");
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.SHIP_DRAWING)
        {
            SvShipData data = BaseDataManager.GetSvShipData(item_id);
            if(data != null)
            {
                // Same pattern as the poster: the localized format gets the ship name.
                ret = string.Format(Localization.Get(item.name_id), data.ship_name);
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.TRAINING_ITEM)
        {
            //訓練アイテム
            SvItemTrainingData data = BaseDataManager.GetItemTraningData(item_kind, item_id);
            // Training and resource ticket data are looked up by both item_kind and item_id, and
            // the name is taken straight from that row.
            if (data != null)
            {
                ret = data.name;
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.RESOURCE_TICKET)
        { 
            //リソースチケット
            SvItemResourceTicketData data = BaseDataManager.GetItemResourceTicketData(item_kind, item_id);
            if (data != null)
            {
                ret = data.name;
            }
        }
        else
        {
            // An unknown name type warns in debug builds but still returns the fallback name.
            BtlFunc.DEBUG_WARNING("アイテム名前タイプが見つかりません : " + item_kind);
            BtlFunc.DEBUG_BREAK();
        }

        return ret;
    }

    /// <summary>
    /// アイテム使用可否の取得.
    /// </summary>
    /// <returns><c>true</c>, if use was caned, <c>false</c> otherwise.</returns>
    /// <param name="item">Item.</param>
    public static bool CanUse(SvItemData item)
    {
        // The master row is fetched first, but it is only used for the last rule; the two special
        // categories are decided before it.
        ClItemData item_master = DataTableManager.GetData<ClItemData>(item.category);
        if (item.category == (int)ITEM_KIND.HERO_WANTED_POSTER)
        {
            //ヒーロー指名手配状は、持ち数が昇格に必要な数以上の場合のみ、使用可能
            SvHeroData user_hero = BaseDataManager.GetBaseData().heroList[item.id];
            // Usable only when the held count reaches the hero's wanted_poster requirement, e.g.
            // holding 10 against 10 is true, 9 is false; the hero is found by indexing heroList
            // with item.id.
            return item.num >= user_hero.wanted_poster;
        }
        else if (item.category == (int)ITEM_KIND.SHIP_DRAWING)
        {
            //船の設計図は、所有している船のレベルアップに必要な数を持っている場合のみ、使用可能
            foreach (SvShipAllData ship in UserDataManager.Ships.Values)
            {
                // Only owned ships of this id with level above 0 and below SHIP_LEVEL_MAX count;
                // the next level's req_drawings decides, and a requirement of 0 never qualifies.
                // E.g. a level 3 ship whose level 4 needs 20 drawings is usable with 25 held.
                if (ship.level > 0 && ship.level < SimDef.SHIP_LEVEL_MAX && ship.ship_id == item.id)
                {
                    SvShipLevelData next_level = BaseDataManager.GetSvShipLevelData(item.id, ship.level + 1);
                    if(next_level.req_drawings != 0 && item.num >= next_level.req_drawings)
                        return true;
                }
            }
            // No owned ship of this id can be upgraded with the held drawings.
            return false;
        }

        // Every other item is usable exactly when its master has a nonzero item_def_id.
        return item_master.item_def_id == 0 ? false : true;
    }

    /// <summary>
    /// ボタンに表示するテキストかえす.
    /// </summary>
    /// <param name="item">Item.</param>
    public static string GetUseButtonText(SvItemData item)
    {
        ClItemData item_master = DataTableManager.GetData<ClItemData>(item.category);
        string ret = string.Empty;
        // The switch uses the master's item_def_id, not the category, and any kind not listed gets
        // an empty string.
        switch (item_master.item_def_id)
        {
            case (int)ITEM_KIND.STAMINA_ITEM:
            case (int)ITEM_KIND.STAMINA_FULL_ITEM:
            case (int)ITEM_KIND.LANDMARK:
            case (int)ITEM_KIND.PVP_ITEM:
                ret = Localization.Get("ITEM_BOX_BUTTON_USE");
                break;
            case (int)ITEM_KIND.HERO_WANTED_POSTER:     //ヒーロー指名手配書
                ret = Localization.Get("ITEM_BOX_BUTTON_SCOUT");
                break;
            case (int)ITEM_KIND.SHIP_DRAWING:     //船の設計図
                ret = Localization.Get("ITEM_BOX_BUTTON_UPGRADE");
                break;
            case (int)ITEM_KIND.GACHA_REAPLING:   //ヒーロー加入書、大砲発射券
            case (int)ITEM_KIND.GACHA_CANNON_TICKET:
                ret = Localization.Get("ITEM_BOX_BUTTON_PUB");
                break;
            case (int)ITEM_KIND.TRAINING_ITEM_BLUE:  //訓練アイテム
            case (int)ITEM_KIND.TRAINING_ITEM_YELLOW:
            case (int)ITEM_KIND.TRAINING_ITEM_RED:
                ret = Localization.Get("ITEM_BOX_BUTTON_TRAINING");
                break;
        }
        return ret;
    }

    /// <summary>
    /// ゲット方法文字列を返す 任意ヒーローゲットのシーケンスへ移行するクエスト情報も返す.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="method_str">Method string.</param>
    /// <returns>The method state.</returns>
    public static SvQuestData GetMethodString(SvItemData item, out string method_str)
    {
        // The first pass covers series 1. A quest matches if its special win item equals this
        // item, or else if its fixed reward list holds it and QuestUtil.CanPlayQuest allows the
        // quest. The first match returns the quest with its area title.
        List<SvQuestData> base_quest = QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(1).GetIds());
        foreach (SvQuestData q in base_quest)
        {
            // The reward list is only searched when the special win item does not match, because
            // of the else-if.
            if (q.win_sp_item_kind == item.category && q.win_sp_item_id == item.id)
            {
                method_str = DataTableManager.GetData<MapArea>(q.area_id).GetTitle();
                return q;
            }
            //固定報酬クエストのドロップアイテムの場合
            else if(q.reward_list != null && q.reward_list.Length > 0)
            {
                foreach (SvItemData fixItem in q.reward_list)
                {
                    if (fixItem.category == item.category && fixItem.id == item.id && QuestUtil.CanPlayQuest(q.id))
                    {
                        method_str = DataTableManager.GetData<MapArea>(q.area_id).GetTitle();
                        return q;
                    }
                }
            }
        }

        // The second pass uses only the first id of series 2 and of series 3. Its reward-list
        // match skips the CanPlayQuest check.
        int[] ids = 
        {
            DataTableManager.GetData<MapSeries>(2).GetIds()[0], 
            DataTableManager.GetData<MapSeries>(3).GetIds()[0] 
        };
        base_quest = QuestUtil.GetBaseQuestBySeries(ids);
        foreach (SvQuestData q in base_quest)
        {
            if (q.win_sp_item_kind == item.category && q.win_sp_item_id == item.id)
            {
                method_str = DataTableManager.GetData<MapArea>(q.area_id).GetTitle();
                return q;
            }
            //固定報酬クエストのドロップアイテムの場合
            else if (q.reward_list != null && q.reward_list.Length > 0)
            {
                foreach (SvItemData fixItem in q.reward_list)
                {
                    if (fixItem.category == item.category && fixItem.id == item.id)
                    {
                        method_str = DataTableManager.GetData<MapArea>(q.area_id).GetTitle();
                        return q;
                    }
                }
            }
        }

        //指名手配書ならばヒーロー取得方法の文言を取得
        if(item.category == (int)ITEM_KIND.HERO_WANTED_POSTER)
        {
            // A poster with no dropping quest picks text from the hero row. method1 of 0 gives the
            // ambiguous text. method2 of 0 gives method1. Otherwise the row's change date is
            // parsed with DateTime.Parse: method1 applies before that date and method2 from it on.
            ClHeroData clHero = DataTableManager.GetData<ClHeroData>(item.id);
            if(clHero.poster_get_method1 == 0)
            {
                method_str = Localization.Get("ITEM_BOX_BUTTON_GET_METHOD_AMBIGUOUS");
            }
            else if(clHero.poster_get_method2 == 0)
            {
                method_str = DataTableManager.GetText(clHero.poster_get_method1);
            }
            else
            {
                DateTime methodChangeDate = DateTime.Parse(clHero.poster_get_method_change_date);
                if (TimeUtil.Now < methodChangeDate)
                {
                    method_str = DataTableManager.GetText(clHero.poster_get_method1);
                }
                else
                {
                    method_str = DataTableManager.GetText(clHero.poster_get_method2);
                }
            }
        }
        else
        {
            method_str = Localization.Get("ITEM_BOX_BUTTON_GET_METHOD_AMBIGUOUS");
        }

        // Null tells the caller that no quest was found; method_str has still been set on every
        // path.
        return null;
    }

    /// <summary>
    ///     アイテムの最大数を取得する.
    /// </summary>
    /// <param name="item_kind">Item kind.</param>
    /// <param name="item_id">Item identifier.</param>
    public static int GetItemMax(int item_kind, int item_id)
    {
        // Returns 0 when the needed ship, hero or user item data is missing.
        int item_max = 0;
        if (item_kind == (int)ITEM_KIND.SHIP_DRAWING)
        {
            SvShipAllData user_ship = GetShipIDUserShip(item_id);
            if (user_ship != null)
            {
                SvShipData ship_data = BaseDataManager.GetSvShipData(item_id);
                // The level is clamped into 1..Length-1 before indexing, e.g. with 6 level rows a
                // level 7 ship reads index 5 and a level 0 ship reads index 1.
                int lv = BtlFunc.Clampi(user_ship.level, 1, ship_data.level.Length - 1);
                item_max = ship_data.level[lv].req_drawings;
            }
            else
            {
                SvShipData ship_data = BaseDataManager.GetSvShipData(item_id);
                // A ship the user does not own uses the requirement stored at level index 1.
                item_max = ship_data.level[1].req_drawings;
            }
        }
        else if (item_kind == (int)ITEM_KIND.HERO_WANTED_POSTER)
        {
            // For posters, the maximum is the hero's wanted_poster requirement, the same number
            // CanUse compares against.
            SvHeroData hero = CharaHero.GetSvHeroData(item_id);
            if (hero != null)
                item_max = hero.wanted_poster;
        }
        else
        {
            // Every other kind uses the max field of the user's own item record.
            SvItemData u_item = UserDataManager.GetItemData(item_kind, item_id);
            if (u_item != null)
                item_max = u_item.max;
        }
        return item_max;
    }

    /// <summary>
    ///    船IDから持っている船を返す、複数船を持っている場合は先頭に特定できない.
    /// </summary>
    /// <param name="ship_id">Ship identifier.</param>
    public static SvShipAllData GetShipIDUserShip(int ship_id)
    {
        // Null entries are skipped. The first match in Ships.Values order is returned, and null
        // means no owned ship has this id.
        foreach (SvShipAllData user_ship in UserDataManager.Ships.Values)
        {
            if (user_ship != null && user_ship.ship_id == ship_id)
            {
                return user_ship;
            }
        }
        return null;
    }


    /// <summary>
    /// アイテムの説明文を取得.
    /// </summary>
    /// <returns>The item explanation.</returns>
    /// <param name="item_kind">Item kind.</param>
    /// <param name="item_id">Item identifier.</param>
    public static string GetItemExplanation(int item_kind, int item_id)
    {
        // Uses the same master lookup and failure handling as GetItemName, but returns an empty
        // string on failure.
        ClItemData item = DataTableManager.GetData<ClItemData>(item_kind);
        string text = string.Empty;
        if (item == null)
        {

            BtlFunc.DEBUG_WARNING("アイテムデータが見つかりません : " + item_kind);
            BtlFunc.DEBUG_BREAK();
            return string.Empty;
        }

        // Ship drawings and posters are matched by item_def_id before any name_type branch, so
        // they win even if their name_type would match a later branch.
        if (item.item_def_id == (int)ITEM_KIND.SHIP_DRAWING)
        {
            ClShipData data = DataTableManager.GetData<ClShipData>(item_id);
            text = DataTableManager.GetText(data.design_drawing_uid);
        }
        else if (item.item_def_id == (int)ITEM_KIND.HERO_WANTED_POSTER)
        {
            // The poster text fills the localized format with the hero name found by item_id.
            text = string.Format(Localization.Get("ITEM_EXPLANATION_WANTED_POSTER"), HeroUtil.GetName(item_id));
        }
        else if (item.name_type == ITEM_NAME_TYPE.TRAINING_ITEM)
        {
            SvItemTrainingData data = BaseDataManager.GetItemTraningData(item_kind, item_id);
            if (data != null)
            {
                text = data.explanation;
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.RESOURCE_TICKET)
        {
            SvItemResourceTicketData data = BaseDataManager.GetItemResourceTicketData(item_kind, item_id);
            if (data != null)
            {
                text = data.explanation;
            }
        }
        else if (item.name_type == ITEM_NAME_TYPE.HERO)
        {
            text = HeroUtil.GetCaption(item_id);
        }
        else if (item.name_type == ITEM_NAME_TYPE.SHIP)
        {
            ClShipData data = DataTableManager.GetData<ClShipData>(item_id);
            text = DataTableManager.GetText(data.ship_caption_uid);
        }
        else if (item.name_type == ITEM_NAME_TYPE.SHIP_OBJECT)
        {
            ClShipObjectData data = DataTableManager.GetData<ClShipObjectData>(item_id);
            text = DataTableManager.GetText(data.obj_caption_uid);
        }
        else
        {
            // The literal "NONE" in explanation_id marks an item with no text; it warns in debug
            // builds and yields an empty string.
            if (item.explanation_id == "NONE")
            {
                BtlFunc.DEBUG_WARNING("アイテムデータの説明文テキストデータがありません。 : " + item_kind);
                BtlFunc.DEBUG_BREAK();
                return string.Empty;
            }
            text = Localization.Get(item.explanation_id);
        }

        return text;
    }

    /// <summary>
    /// 報酬のアイテムを表示するテキスト文字列を作成する.
    /// </summary>
    /// <param name="item_category">Item category.</param>
    /// <param name="item_id">Item identifier.</param>
    /// <param name="num">Number.</param>
    public static string CreateItemText(int item_category, int item_id, int num)
    {
        string text = string.Empty;

        // The listed category numbers render as an icon tag followed by the count, with no name,
        // and produce nothing at all when num is 0. Every other category shows its name, with "x"
        // and the count plus a newline only when num is above 1, e.g. "Namex3" then a line break.
        switch (item_category)
        {
            case 1:
            case 2:
            case 3:
            case 19:
            case 26:
            case 27:

                if(num != 0)
                    text += IconTagDef.Get_24(item_category) + num;
                break;
            default:
                text += GetItemName(item_category, item_id);
                if (num > 1)
                {
                    text += "x" + num;
                    text += "\n"; // 個数表記の時は改行を入れてあげる
                }
                break;
        }

        return text;
    }

    /// <summary>
    /// True only for the three training item kinds.
    /// </summary>
    public static bool IsTrainingItem(int item_category)
    { 
        switch (item_category)
        { 
            case (int)ITEM_KIND.TRAINING_ITEM_BLUE:		//!<訓練アイテム(Blue)
            case (int)ITEM_KIND.TRAINING_ITEM_YELLOW:		//!<訓練アイテム(Yellow)
            case (int)ITEM_KIND.TRAINING_ITEM_RED:		//!<訓練アイテム(Red)
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the training row's rarity, or 0 for non-training categories or a missing row.
    /// </summary>
    public static int GetTrainingItemRarity(int item_category, int item_id)
    {
        if (IsTrainingItem(item_category))
        {
            SvItemTrainingData training_data = BaseDataManager.GetItemTraningData(item_category, item_id);
            if (training_data != null)
            {
                return training_data.rarity;
            }
        }
        return 0;
    }
    //--------------------------------------------------------------------------------
    /// <summary>
    /// アイテムゲット表示ダイアログを表示する.
    /// </summary>
    /// <param name="item_category"></param>
    /// <param name="item_id"></param>
    /// <param name="num"></param>
    public static void ShowItemGetDialog(int item_category, int item_id, int num, Action<WindowResponse.Reply> onClosed = null)
    {
        // The single reward line is followed directly by the got-item message.
        string text = CreateItemText(item_category, item_id, num);
        text += Localization.Get("QUEST_GOT_ITEM_MESSAGE");
        // A confirm dialog whose two button labels are both the OK text.
        UIDialogData data = new UIDialogData(Localization.Get("QUEST_GOT_ITEM_DETAIL_TITLE"), text, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
        DialogMessage.Open(data, null, onClosed);
    }

    /// <summary>
    /// アイテムゲット表示ダイアログを表示する.
    /// </summary>
    /// <param name="items">Items.</param>
    /// <param name="crews">Crews.</param>
    /// <param name="onClosed">On closed.</param>
    public static void ShowItemGetDialog(SvItemData[] items, long[] crews = null, Action<WindowResponse.Reply> onClosed = null)
    {
        // Null items are skipped, and empty lines such as a zero-count icon category add nothing.
        // Each line gets its own newline, so a counted entry from CreateItemText ends with two.
        string text = string.Empty;

        foreach (SvItemData item in items)
        {
            if (item == null)
                continue;

            string item_text = ItemUtil.CreateItemText(item.category, item.id, item.num);
            if (!string.IsNullOrEmpty(item_text))
            {
                text += item_text + "\n";
            }
        }

        // Each crew id found in UserDataManager.Crews adds a line: icon tag 7, the crew name, then
        // a star and the rarity. Ids that are not found are skipped.
        if (crews != null && crews.Length > 0)
        {
            // The unset crew count is read once, before the crew lines are added.
            int nowCrewNum = CrewUtil.GetUnsetCrewCount();
            foreach (long userCrewID in crews)
            {
                if (UserDataManager.Crews.ContainsKey(userCrewID))
                {
                    SvUserCrewData crewData = UserDataManager.Crews[userCrewID];
                    text += IconTagDef.Get_24(7) + crewData.name + " ★" + crewData.rarity + "\n";
                }
            }
            
            // Over the limit, only the over-limit instant message is shown and the got-item
            // message is left off. Otherwise fewer than 5 free slots triggers a warning, e.g.
            // crew_max 100 with 97 unset gives 3.
            if (nowCrewNum > UserDataManager.Param.crew_max)
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("RESULT_CREW_GET_OVER"));
            else
            {
                int remainNum = UserDataManager.Param.crew_max - nowCrewNum;
                if(remainNum < 5)
                    SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("RESULT_CREW_GET_REMAIN"), remainNum));

                text += Localization.Get("QUEST_GOT_ITEM_MESSAGE");
            }
        }
        else
            text += Localization.Get("QUEST_GOT_ITEM_MESSAGE");



        UIDialogData data = new UIDialogData(Localization.Get("QUEST_GOT_ITEM_DETAIL_TITLE"), text, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
        DialogMessage.Open(data, null, onClosed);
    }

    /// <summary>
    /// ユーザデータのヒーローをアイテムデータ形式に変換する.
    /// </summary>
    public static SvItemData ConvertUserHeroData2ItemData(SvUserHeroData source)
    {
        // A user hero becomes a single HERO item with id hero_id and both max and num set to 1.
        SvItemData ret = new SvItemData();
        ret.category = (int)ITEM_KIND.HERO;
        ret.id = source.hero_id;
        ret.max = 1;
        ret.num = 1;
        return ret;
    }

    /// <summary>
    /// ユーザデータのヒーロー配列をアイテムデータ形式の配列に変換する.
    /// </summary>
    public static SvItemData[] ConvertUserHeroData2ItemData(SvUserHeroData[] source)
    {
        // The result has the same length as source, and each element is converted one by one with
        // the single-hero overload.
        SvItemData[] ret = new SvItemData[source.Length];
        for(int i = 0; i < ret.Length; ++i)
        {
            ret[i] = ConvertUserHeroData2ItemData(source[i]);
        }
        return ret;
    }
}
