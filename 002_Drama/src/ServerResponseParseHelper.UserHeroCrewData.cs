/*
 * Turns already-decoded server payloads, held as nested Dictionary<string, object> and
 * List<object> trees, into typed records for crew, heroes, soldier teams, formations, user data,
 * products, unlocks and level-ups. Each record type has a private Core method that fills the
 * fields of an existing target from one dictionary. Public wrappers look up a key and build a
 * single record, a flat array or a jagged array, calling Core for every element. Composite Cores
 * call other wrappers, so one call walks down the whole tree. Every call shares one StringBuilder,
 * which collects a line for each missing key while parsing goes on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper
{
    // 基底型 SvUserCrewData の convert 用実体メソッド
    private static void ParseStruct_SvUserCrewData_Core(Dictionary<string, System.Object> dictionary, ref SvUserCrewData target, ref System.Text.StringBuilder stringBuilder)
    {

        // Reads every crew field from the dictionary in a fixed order. Each value is written
        // straight into the matching field of target through ref. This method never checks whether
        // a key exists; that check, and any logging to stringBuilder, is left to ParseLong,
        // ParseInt and ParseString.
        ParseLong(dictionary, "user_crew_id", ref target.user_crew_id, ref stringBuilder);
        ParseLong(dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "crew_id", ref target.crew_id, ref stringBuilder);
        // The base_ value and the plain value of each stat are read from two separate keys, and
        // nothing here derives one from the other, so both must be in the payload.
        ParseInt(dictionary, "base_hp", ref target.base_hp, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "base_atk", ref target.base_atk, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "base_cannon_skill", ref target.base_cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "base_cannon_interval", ref target.base_cannon_interval, ref stringBuilder);
        ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
        // name is the one text field of the crew record, so it is the only one read through
        // ParseString.
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
        ParseInt(dictionary, "skill1_id", ref target.skill1_id, ref stringBuilder);
        ParseInt(dictionary, "skill2_id", ref target.skill2_id, ref stringBuilder);
        ParseInt(dictionary, "skill3_id", ref target.skill3_id, ref stringBuilder);
        // visual_id is the last key read; the fields are independent, so the order only matters
        // for the order of any error lines the helpers write.
        ParseInt(dictionary, "visual_id", ref target.visual_id, ref stringBuilder);
    }

    // 基底型 SvUserCrewData を convert
    public static void ParseStruct_SvUserCrewData(Dictionary<string, System.Object> dictionary, string stName, ref SvUserCrewData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Parses only when the named key is present; otherwise the caller's target is left exactly
        // as it was passed in.
        if (dictionary.ContainsKey(stName))
        {
            // A fresh record replaces target before it is filled, so any field Core leaves unset
            // holds its default rather than data from an earlier record.
            target = new SvUserCrewData();
            // Direct cast: the value under stName must be a Dictionary<string, object>, or an
            // InvalidCastException is thrown after target has already been replaced.
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvUserCrewData_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            // The message holds only the key name, e.g. stName "hero" gives "convert error hero".
            // Nothing is thrown, so the caller keeps going and more errors can pile up in the same
            // builder.
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 SvUserCrewData 列を convert
    public static void ParseStructArray_SvUserCrewData(Dictionary<string, System.Object> dictionary, string stName, ref SvUserCrewData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // For the array form, the value under the key must be a List<object> of dictionaries.
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            // The array is sized from the list before the loop. An empty list gives a zero-length
            // array, not null, so callers can tell "present but empty" from "missing".
            target = new SvUserCrewData[dictionaryArray.Count];
            // count moves in step with the foreach, so element i of the list lands in target[i]; a
            // list of three dictionaries fills target[0], target[1] and target[2] in that order.
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                // Each slot gets its own new record before Core fills it, so no two slots share
                // one instance.
                target[count] = new SvUserCrewData();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                // Passing ref target[count] lets Core write into the array slot itself rather than
                // into a local copy.
                ParseStruct_SvUserCrewData_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }
    // 基底型 SvUserCrewData 列，列を convert
    public static void ParseStructArrayArray_SvUserCrewData(Dictionary<string, System.Object> dictionary, string stName, ref SvUserCrewData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The nested form expects a list whose elements are themselves lists of dictionaries.
            List<System.Object> dictionaryArrayArray = (List<System.Object>)dictionary[stName];
            // Only the outer dimension is allocated here; each row is created inside the loop.
            target = new SvUserCrewData[dictionaryArrayArray.Count][];
            int count = 0;
            // The typed foreach variable casts each outer element to List<object>, so an element
            // that is not a list throws InvalidCastException.
            foreach (List<System.Object> dictionaryArray in dictionaryArrayArray)
            {
                // Rows are sized one by one, so the result is jagged: [[a, b], [c]] gives
                // target.Length 2, target[0].Length 2 and target[1].Length 1.
                target[count] = new SvUserCrewData[dictionaryArray.Count];
                // The inner index starts again at zero for each row.
                int count_1 = 0;
                foreach (System.Object dataDictionary in dictionaryArray)
                {
                    target[count][count_1] = new SvUserCrewData();
                    Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                    ParseStruct_SvUserCrewData_Core(dataDict, ref target[count][count_1], ref stringBuilder);
                    count_1++;
                }
                // The row index moves on only after every element of the current row has been
                // parsed.
                count++;
            }
        }
        else
        {
            // A missing key leaves target untouched, just as in the single and flat-array forms.
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

    // 基底型 SvUserHeroData の convert 用実体メソッド
    private static void ParseStruct_SvUserHeroData_Core(Dictionary<string, System.Object> dictionary, ref SvUserHeroData target, ref System.Text.StringBuilder stringBuilder)
    {

        // Same flat pattern as the crew Core: every hero field is copied by key with no presence
        // check here.
        ParseLong(dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder);
        ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder);
        // defense_user_ship_id and user_ship_id are separate keys, and both are read whatever the
        // value of the other.
        ParseLong(dictionary, "defense_user_ship_id", ref target.defense_user_ship_id, ref stringBuilder);
        ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
        ParseInt(dictionary, "evolve_count", ref target.evolve_count, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
        ParseInt(dictionary, "slot_num", ref target.slot_num, ref stringBuilder);
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "personal_id", ref target.personal_id, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
        // The is_ flags are read through ParseInt like the stats, so they follow the same integer
        // path as every other number here.
        ParseInt(dictionary, "is_drop", ref target.is_drop, ref stringBuilder);
        ParseInt(dictionary, "ai_type", ref target.ai_type, ref stringBuilder);
        // The four _achieve values are read as they come; this method does not compare them
        // against level, hp or atk.
        ParseInt(dictionary, "crew_level_achieve", ref target.crew_level_achieve, ref stringBuilder);
        ParseInt(dictionary, "hero_level_achieve", ref target.hero_level_achieve, ref stringBuilder);
        ParseInt(dictionary, "hero_hp_achieve", ref target.hero_hp_achieve, ref stringBuilder);
        ParseInt(dictionary, "hero_atk_achieve", ref target.hero_atk_achieve, ref stringBuilder);
        ParseInt(dictionary, "is_locked", ref target.is_locked, ref stringBuilder);
        ParseInt(dictionary, "is_leader", ref target.is_leader, ref stringBuilder);
        ParseInt(dictionary, "awakening_type", ref target.awakening_type, ref stringBuilder);
    }

    // 基底型 SvUserHeroData を convert
    public static void ParseStruct_SvUserHeroData(Dictionary<string, System.Object> dictionary, string stName, ref SvUserHeroData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // As for crew, a fresh hero record replaces target before its fields are filled.
            target = new SvUserHeroData();
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvUserHeroData_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 SvUserHeroData 列を convert
    public static void ParseStructArray_SvUserHeroData(Dictionary<string, System.Object> dictionary, string stName, ref SvUserHeroData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            // The hero array takes the list length, so an empty list gives an empty array.
            target = new SvUserHeroData[dictionaryArray.Count];
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                target[count] = new SvUserHeroData();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                // Each slot is filled in place through ref, in list order.
                ParseStruct_SvUserHeroData_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }
    // 基底型 SvUserHeroData 列，列を convert
    public static void ParseStructArrayArray_SvUserHeroData(Dictionary<string, System.Object> dictionary, string stName, ref SvUserHeroData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArrayArray = (List<System.Object>)dictionary[stName];
            target = new SvUserHeroData[dictionaryArrayArray.Count][];
            int count = 0;
            foreach (List<System.Object> dictionaryArray in dictionaryArrayArray)
            {
                // Each row of heroes is sized from its own inner list.
                target[count] = new SvUserHeroData[dictionaryArray.Count];
                int count_1 = 0;
                foreach (System.Object dataDictionary in dictionaryArray)
                {
                    target[count][count_1] = new SvUserHeroData();
                    Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                    ParseStruct_SvUserHeroData_Core(dataDict, ref target[count][count_1], ref stringBuilder);
                    count_1++;
                }
                count++;
            }
        }
        else
        {
            // Missing hero arrays add one error line and leave target as it was.
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

    // 基底型 SvSoldierTeamObj の convert 用実体メソッド
    private static void ParseStruct_SvSoldierTeamObj_Core(Dictionary<string, System.Object> dictionary, ref SvSoldierTeamObj target, ref System.Text.StringBuilder stringBuilder)
    {
        // A team is built from a nested object: the hero comes from the dictionary under "hero"
        // and the crew from the list under "crew_list". For example, {"hero": {...}, "crew_list":
        // [{...}, {...}]} gives one hero and a crew array of length 2.
        ParseStruct_SvUserHeroData(dictionary, "hero",        ref target.hero,      ref stringBuilder);
        // Each of the two wrappers does its own key check, so a missing "hero" logs an error but
        // the crew list is still parsed, and the other way round.
        ParseStructArray_SvUserCrewData(dictionary, "crew_list",    ref target.crew_list, ref stringBuilder);
    }

    // 基底型 SvSoldierTeamObj を convert
    public static void ParseStruct_SvSoldierTeamObj(Dictionary<string, System.Object> dictionary, string stName, ref SvSoldierTeamObj target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Core then goes down two levels, into the hero and the crew, all writing into the
            // same error builder.
            target = new SvSoldierTeamObj();
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvSoldierTeamObj_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 SvSoldierTeamObj 列を convert
    public static void ParseStructArray_SvSoldierTeamObj(Dictionary<string, System.Object> dictionary, string stName, ref SvSoldierTeamObj[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Every element of the list must be a dictionary in the team layout of hero plus
            // crew_list.
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            target = new SvSoldierTeamObj[dictionaryArray.Count];
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                target[count] = new SvSoldierTeamObj();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                // Errors from a team's missing hero or crew_list name only that key, not which
                // team in the list caused them.
                ParseStruct_SvSoldierTeamObj_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }
    // 基底型 SvSoldierTeamObj 列，列を convert
    public static void ParseStructArrayArray_SvSoldierTeamObj(Dictionary<string, System.Object> dictionary, string stName, ref SvSoldierTeamObj[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArrayArray = (List<System.Object>)dictionary[stName];
            target = new SvSoldierTeamObj[dictionaryArrayArray.Count][];
            int count = 0;
            foreach (List<System.Object> dictionaryArray in dictionaryArrayArray)
            {
                // Rows of teams are sized one by one, as in the other jagged forms.
                target[count] = new SvSoldierTeamObj[dictionaryArray.Count];
                int count_1 = 0;
                foreach (System.Object dataDictionary in dictionaryArray)
                {
                    target[count][count_1] = new SvSoldierTeamObj();
                    Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                    ParseStruct_SvSoldierTeamObj_Core(dataDict, ref target[count][count_1], ref stringBuilder);
                    count_1++;
                }
                count++;
            }
        }
        else
        {
            // A missing key leaves the caller's jagged array as it was.
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

    // 基底型 SvSoldierFormation の convert 用実体メソッド
    private static void ParseStruct_SvSoldierFormation_Core(Dictionary<string, System.Object> dictionary, ref SvSoldierFormation target, ref System.Text.StringBuilder stringBuilder)
    {
        // A formation reads two numbers, then a team list, so one formation call goes three levels
        // deep: formation, team, then hero and crew.
        ParseInt(dictionary, "area_id",           ref target.area_id,           ref stringBuilder);
        ParseInt(dictionary, "ship_placement_id", ref target.ship_placement_id, ref stringBuilder);
        // "soldiers" is also used as a key in UserData, but each lookup runs on its own
        // dictionary, so the two never clash.
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers",         ref target.soldiers,         ref stringBuilder);
    }

    // 基底型 SvSoldierFormation を convert
    public static void ParseStruct_SvSoldierFormation(Dictionary<string, System.Object> dictionary, string stName, ref SvSoldierFormation target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvSoldierFormation();
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            // Filling runs on the child dictionary, not on the parent that holds stName.
            ParseStruct_SvSoldierFormation_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 SvSoldierFormation 列を convert
    public static void ParseStructArray_SvSoldierFormation(Dictionary<string, System.Object> dictionary, string stName, ref SvSoldierFormation[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            // One formation is created per list entry, in list order.
            target = new SvSoldierFormation[dictionaryArray.Count];
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                target[count] = new SvSoldierFormation();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                ParseStruct_SvSoldierFormation_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }
    // 基底型 SvSoldierFormation 列，列を convert
    public static void ParseStructArrayArray_SvSoldierFormation(Dictionary<string, System.Object> dictionary, string stName, ref SvSoldierFormation[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArrayArray = (List<System.Object>)dictionary[stName];
            // Jagged formations follow the same row-by-row sizing and filling.
            target = new SvSoldierFormation[dictionaryArrayArray.Count][];
            int count = 0;
            foreach (List<System.Object> dictionaryArray in dictionaryArrayArray)
            {
                target[count] = new SvSoldierFormation[dictionaryArray.Count];
                int count_1 = 0;
                foreach (System.Object dataDictionary in dictionaryArray)
                {
                    target[count][count_1] = new SvSoldierFormation();
                    Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                    ParseStruct_SvSoldierFormation_Core(dataDict, ref target[count][count_1], ref stringBuilder);
                    count_1++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

    // 基底型 UserData の convert 用実体メソッド
    private static void ParseStruct_UserData_Core(Dictionary<string, System.Object> dictionary, ref UserData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Hands each top-level key of the user payload to the parser for its type. Each call
        // writes a different field and shares only the builder, so the order of calls changes only
        // the order of error lines.
        ParseStructArray_SvShipAllData(dictionary, "ships",       ref target.ships,       ref stringBuilder);
        ParseStructArray_SvQuestAllData(dictionary, "quests",      ref target.quests,      ref stringBuilder);
        // Soldiers here use the team parser above, so each entry must have the hero plus crew_list
        // layout.
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers",    ref target.soldiers,    ref stringBuilder);
        ParseStructArray_SvShipObjectOne(dictionary, "shipObjs",    ref target.shipObjs,    ref stringBuilder);
        ParseStruct_SvUserParam(dictionary, "param",       ref target.param,       ref stringBuilder);
        // areas is a plain number list read through ParseIntArray rather than a record parser.
        ParseIntArray(dictionary, "areas",        ref target.areas,        ref stringBuilder);
        // products and unlocks go to the parsers defined further down in this file.
        ParseStructArray_SvProductAllData(dictionary, "products",    ref target.products,    ref stringBuilder);
        ParseStructArray_SvUnlockData(dictionary, "unlocks",      ref target.unlocks,      ref stringBuilder);
        ParseStructArray_SvLandmarkAllData(dictionary, "landmarks",   ref target.landmarks,   ref stringBuilder);
        ParseStructArray_SvItemData(dictionary, "items",       ref target.items,       ref stringBuilder);
        ParseStructArray_SvFriendProfileData(dictionary, "friends",     ref target.friends,     ref stringBuilder);
        // "friend" (a single object) and "friends" (an array) are different keys read by different
        // parsers; either may be missing without affecting the other.
        ParseStruct_SvFriendSummaryData(dictionary, "friend",      ref target.friend,      ref stringBuilder);
        ParseInt(dictionary, "new_badge_flags",   ref target.new_badge_flags,   ref stringBuilder);
        ParseStruct_SvUserCP(dictionary, "cp",            ref target.cp,          ref stringBuilder);
        ParseStruct_SvExpedition(dictionary, "expedition",     ref target.expedition,  ref stringBuilder);
        // Every key is tried whether or not earlier ones were found, so a payload missing several
        // sections gives one error line for each.
        ParseStructArray_SvCampaignData(dictionary, "campaign",      ref target.campaign,    ref stringBuilder);
    }

    // 基底型 UserData を convert
    public static void ParseStruct_UserData(Dictionary<string, System.Object> dictionary, string stName, ref UserData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh UserData replaces target, so sections missing from the payload keep their
            // defaults rather than data from an earlier load.
            target = new UserData();
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_UserData_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 UserData 列を convert
    public static void ParseStructArray_UserData(Dictionary<string, System.Object> dictionary, string stName, ref UserData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            // The array form creates one UserData for each list entry and runs the full
            // section-by-section parse on each.
            target = new UserData[dictionaryArray.Count];
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                target[count] = new UserData();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                ParseStruct_UserData_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }
    // 基底型 UserData 列，列を convert
    public static void ParseStructArrayArray_UserData(Dictionary<string, System.Object> dictionary, string stName, ref UserData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArrayArray = (List<System.Object>)dictionary[stName];
            // The jagged form repeats that for each row; every record still reads all its
            // sections.
            target = new UserData[dictionaryArrayArray.Count][];
            int count = 0;
            foreach (List<System.Object> dictionaryArray in dictionaryArrayArray)
            {
                target[count] = new UserData[dictionaryArray.Count];
                int count_1 = 0;
                foreach (System.Object dataDictionary in dictionaryArray)
                {
                    target[count][count_1] = new UserData();
                    Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                    ParseStruct_UserData_Core(dataDict, ref target[count][count_1], ref stringBuilder);
                    count_1++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

    // 基底型 SvProductAllData の convert 用実体メソッド
    private static void ParseStruct_SvProductAllData_Core(Dictionary<string, System.Object> dictionary, ref SvProductAllData target, ref System.Text.StringBuilder stringBuilder)
    {

        // Product fields are copied key by key with no checks or sums between them.
        ParseLong(dictionary, "user_product_id", ref target.user_product_id, ref stringBuilder);
        ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
        ParseInt(dictionary, "max", ref target.max, ref stringBuilder);
        // max_time is read through ParseLong while max goes through ParseInt; they are separate
        // keys and neither is worked out from the other.
        ParseLong(dictionary, "max_time", ref target.max_time, ref stringBuilder);
        ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
        // per_hour is read as given; nothing here multiplies it by time or compares it to max.
        ParseInt(dictionary, "per_hour", ref target.per_hour, ref stringBuilder);
    }

    // 基底型 SvProductAllData を convert
    public static void ParseStruct_SvProductAllData(Dictionary<string, System.Object> dictionary, string stName, ref SvProductAllData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh product record replaces target before filling.
            target = new SvProductAllData();
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvProductAllData_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 SvProductAllData 列を convert
    public static void ParseStructArray_SvProductAllData(Dictionary<string, System.Object> dictionary, string stName, ref SvProductAllData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            // An empty product list gives an empty array rather than leaving target unchanged.
            target = new SvProductAllData[dictionaryArray.Count];
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                target[count] = new SvProductAllData();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                ParseStruct_SvProductAllData_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }
    // 基底型 SvProductAllData 列，列を convert
    public static void ParseStructArrayArray_SvProductAllData(Dictionary<string, System.Object> dictionary, string stName, ref SvProductAllData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArrayArray = (List<System.Object>)dictionary[stName];
            // Product rows are sized and filled one row at a time.
            target = new SvProductAllData[dictionaryArrayArray.Count][];
            int count = 0;
            foreach (List<System.Object> dictionaryArray in dictionaryArrayArray)
            {
                target[count] = new SvProductAllData[dictionaryArray.Count];
                int count_1 = 0;
                foreach (System.Object dataDictionary in dictionaryArray)
                {
                    target[count][count_1] = new SvProductAllData();
                    Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                    ParseStruct_SvProductAllData_Core(dataDict, ref target[count][count_1], ref stringBuilder);
                    count_1++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

    // 基底型 SvUnlockData の convert 用実体メソッド
    private static void ParseStruct_SvUnlockData_Core(Dictionary<string, System.Object> dictionary, ref SvUnlockData target, ref System.Text.StringBuilder stringBuilder)
    {
        // An unlock holds two numbers and one text value; param_0 is read through ParseString,
        // unlike the rest.
        ParseInt(dictionary, "item_id",       ref target.item_id,       ref stringBuilder);
        ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
        ParseString(dictionary, "param_0",      ref target.param_0,      ref stringBuilder);
    }

    // 基底型 SvUnlockData を convert
    public static void ParseStruct_SvUnlockData(Dictionary<string, System.Object> dictionary, string stName, ref SvUnlockData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new unlock replaces target only when the key is present.
            target = new SvUnlockData();
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvUnlockData_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 SvUnlockData 列を convert
    public static void ParseStructArray_SvUnlockData(Dictionary<string, System.Object> dictionary, string stName, ref SvUnlockData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            // Each unlock in the list fills the slot with the same index.
            target = new SvUnlockData[dictionaryArray.Count];
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                target[count] = new SvUnlockData();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                ParseStruct_SvUnlockData_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }
    // 基底型 SvUnlockData 列，列を convert
    public static void ParseStructArrayArray_SvUnlockData(Dictionary<string, System.Object> dictionary, string stName, ref SvUnlockData[][] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArrayArray = (List<System.Object>)dictionary[stName];
            // Jagged unlock arrays keep the row lengths of the payload.
            target = new SvUnlockData[dictionaryArrayArray.Count][];
            int count = 0;
            foreach (List<System.Object> dictionaryArray in dictionaryArrayArray)
            {
                target[count] = new SvUnlockData[dictionaryArray.Count];
                int count_1 = 0;
                foreach (System.Object dataDictionary in dictionaryArray)
                {
                    target[count][count_1] = new SvUnlockData();
                    Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                    ParseStruct_SvUnlockData_Core(dataDict, ref target[count][count_1], ref stringBuilder);
                    count_1++;
                }
                count++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

    // 基底型 SvLevelupData の convert 用実体メソッド
    private static void ParseStruct_SvLevelupData_Core(Dictionary<string, System.Object> dictionary, ref SvLevelupData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Level-up values come as paired current and _before keys for friend and stamina limits,
        // each read separately; this method does not compare them.
        ParseInt(dictionary, "level",                ref target.level,                ref stringBuilder);
        ParseInt(dictionary, "friend_max",           ref target.friend_max,           ref stringBuilder);
        ParseInt(dictionary, "stamina_max",          ref target.stamina_max,          ref stringBuilder);
        ParseInt(dictionary, "friend_max_before",    ref target.friend_max_before,    ref stringBuilder);
        ParseInt(dictionary, "stamina_max_before",   ref target.stamina_max_before,   ref stringBuilder);
    }

    // 基底型 SvLevelupData を convert
    public static void ParseStruct_SvLevelupData(Dictionary<string, System.Object> dictionary, string stName, ref SvLevelupData target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh level-up record replaces target before filling.
            target = new SvLevelupData();
            Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dictionary[stName];
            ParseStruct_SvLevelupData_Core(dataDict, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }      
    }
    // 基底型 SvLevelupData 列を convert
    public static void ParseStructArray_SvLevelupData(Dictionary<string, System.Object> dictionary, string stName, ref SvLevelupData[] target, ref System.Text.StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<System.Object> dictionaryArray = (List<System.Object>)dictionary[stName];
            // The level-up array takes the list length, so an empty list gives an empty array.
            target = new SvLevelupData[dictionaryArray.Count];
            int count = 0;
            foreach (System.Object dataDictionary in dictionaryArray)
            {
                // Each slot gets its own record before being filled through ref.
                target[count] = new SvLevelupData();
                Dictionary<string, System.Object> dataDict = (Dictionary<string, System.Object>)dataDictionary;
                ParseStruct_SvLevelupData_Core(dataDict, ref target[count], ref stringBuilder);
                count++;
            }
        }
        else
        {
            // A missing level-up list adds an error line and leaves target as the caller passed
            // it.
            stringBuilder.AppendLine("convert error " + stName);
        }        
    }

}
