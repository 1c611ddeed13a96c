/*
 * Turns server data that has already been decoded into nested Dictionary<string, object> and
 * List<object> values into typed records: presents, PvP battle, point, opponent, leader and attack
 * or defence log data, plus SvLoginBonus and SvOptionData. For each record type, a Core method
 * copies named keys into the fields of an instance it is handed. Up to three public wrappers look
 * up one key and apply that Core to a single object, a list, or a list of lists. Nested records
 * are read by calling other types' wrappers on the same dictionary, so one StringBuilder gathers
 * "convert error" lines from every level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// struct配列配列の読込
    /// </summary>
    //********************************************************
    // SvLoginBonus
    // SvLoginBonus[][]
    //********************************************************
    public static void ParseStructArrayArray_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus[][] target, ref StringBuilder stringBuilder)
    {
        // A missing key does not throw here: the else branch appends "convert error " plus the key
        // and leaves target exactly as the caller passed it, so an older array survives untouched.
        if (dictionary.ContainsKey(stName))
        {
            // The value must be a List<object> whose items are themselves List<object>. Any other
            // type makes this cast throw InvalidCastException. A null value passes the cast and
            // then throws NullReferenceException at Count.
            List<object> objList1 = (List<object>)dictionary[stName];
            // The outer array is sized from the list before any element is read. An empty list
            // therefore yields a zero-length array, not an unchanged target.
            target = new SvLoginBonus[objList1.Count][];
            // foreach gives no index, so num1 tracks the position. Element i of the outer list
            // lands in target[i].
            int num1 = 0;
            foreach (object obj1 in objList1)
            {
                // Each outer element must itself be a list. Rows may differ in length, which is
                // why a jagged array is used.
                List<object> objList2 = (List<object>)obj1;
                // Example: the input [[a,b],[c]] gives target.Length 2, target[0].Length 2 and
                // target[1].Length 1.
                target[num1] = new SvLoginBonus[objList2.Count];
                // num2 restarts at zero for every row, so each row's columns are numbered from 0.
                int num2 = 0;
                foreach (object obj2 in objList2)
                {
                    // A fresh instance is stored in the slot first. The Core method only writes
                    // fields through the ref, and does not allocate.
                    target[num1][num2] = new SvLoginBonus();
                    Dictionary<string, object> dictionary1 = (Dictionary<string, object>)obj2;
                    // Passing the array slot by ref makes the Core write into the stored element
                    // itself. Any messages it produces go to the shared stringBuilder.
                    ParseStruct_SvLoginBonus_Core(dictionary1, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                // Advanced only after the whole row is filled, so a throw mid-row leaves later
                // rows of target unallocated.
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvOptionData
    //********************************************************
    static void ParseStruct_SvOptionData_Core(Dictionary<string, object> dictionary, ref SvOptionData target, ref StringBuilder stringBuilder)
    {
    }
    /// <summary>
    /// This is the single-object form: it reads dictionary[stName] as one nested dictionary rather
    /// than a list.
    /// </summary>
    public static void ParseStruct_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // target is replaced only when the key exists. Anything the caller's previous instance
            // held is then dropped in favour of a new SvOptionData.
            target = new SvOptionData();
            // The SvOptionData Core reads no keys. Even so, the entry must cast to
            // Dictionary<string, object>, or this line throws before the new instance is filled.
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvOptionData_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvOptionData[]
    //********************************************************
    public static void ParseStructArray_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData[] target, ref StringBuilder stringBuilder)
    {
        // Same missing-key rule as the other wrappers: an error line is logged, and target keeps
        // its prior array.
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Sized from the list count, so an empty list produces a zero-length array.
            target = new SvOptionData[list.Count];
            int n = 0;
            // Each list item must be a Dictionary<string, object>. n keeps target[n] aligned with
            // the item's position in the list.
            foreach (object obj in list)
            {
                target[n] = new SvOptionData();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                ParseStruct_SvOptionData_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvOptionData[][]
    //********************************************************
    public static void ParseStructArrayArray_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData[][] target, ref StringBuilder stringBuilder)
    {
        // This is the list-of-lists form: dictionary[stName] must hold a List<object> whose items
        // are themselves List<object> of dictionaries.
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            // The outer length comes from arrayList1.Count. Inner arrays are allocated one per row
            // inside the loop.
            target = new SvOptionData[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                // The row length comes from that row's own list, so [[x],[y,z]] gives lengths 1
                // and 2.
                target[num1] = new SvOptionData[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    // The element is created before its dictionary is cast. If the cast throws,
                    // this slot already holds a default SvOptionData.
                    target[num1][num2] = new SvOptionData();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    ParseStruct_SvOptionData_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPresent
    //********************************************************
    static void ParseStruct_SvPresent_Core(Dictionary<string, object> dictionary, ref SvPresent target, ref StringBuilder stringBuilder)
    {
        // user_present_id is read as a long, and is_new as an int. Each helper looks its own key
        // up in this record's dictionary.
        ParseLong(dictionary, "user_present_id", ref target.user_present_id, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        // reward_list is handed to the SvItemData array parser with this same dictionary. It
        // builds target.reward_list from the list stored under that key.
        ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
        ParseInt(dictionary, "is_received", ref target.is_received, ref stringBuilder);
        // title and body are the only string fields of this record. Both come from keys on the
        // same level as the ids.
        ParseString(dictionary, "title", ref target.title, ref stringBuilder);
        ParseString(dictionary, "body", ref target.body, ref stringBuilder);
        // received_time and limit_time are read with ParseLong, like the id, rather than ParseInt.
        ParseLong(dictionary, "received_time", ref target.received_time, ref stringBuilder);
        ParseLong(dictionary, "limit_time", ref target.limit_time, ref stringBuilder);
    }
    /// <summary>
    /// This wraps ParseStruct_SvPresent_Core for a record stored as one dictionary under stName. It
    /// is used when the response holds a single present.
    /// </summary>
    public static void ParseStruct_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The new instance is created only after the key check. On a miss, the caller's
            // SvPresent is not reset.
            target = new SvPresent();
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPresent_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPresent[]
    //********************************************************
    public static void ParseStructArray_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent[] target, ref StringBuilder stringBuilder)
    {
        // This is the array form for presents: each list item is one present dictionary handed to
        // the Core method.
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Example: a list of three present dictionaries gives target.Length 3, filled at
            // indices 0, 1 and 2 in list order.
            target = new SvPresent[list.Count];
            int n = 0;
            foreach (object obj in list)
            {
                target[n] = new SvPresent();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                // Each element is filled in place through its array slot. reward_list inside it
                // becomes its own nested array.
                ParseStruct_SvPresent_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPresent[][]
    //********************************************************
    public static void ParseStructArrayArray_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent[][] target, ref StringBuilder stringBuilder)
    {
        // This is the jagged-array form for presents. Its missing-key behaviour matches the single
        // and array forms.
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            target = new SvPresent[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                // Each row is allocated to the size of its own inner list before its elements are
                // created.
                target[num1] = new SvPresent[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    target[num1][num2] = new SvPresent();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    // The Core reads from the inner dictionary td, not from the outer dictionary.
                    // Keys such as "title" must sit inside each element.
                    ParseStruct_SvPresent_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleData
    //********************************************************
    static void ParseStruct_SvPvPBattleData_Core(Dictionary<string, object> dictionary, ref SvPvPBattleData target, ref StringBuilder stringBuilder)
    {
        // "param" goes through ParseStruct_SvOpponentParam below. If it is absent, that method
        // logs "convert error param" and leaves target.param as it was.
        ParseStruct_SvOpponentParam(dictionary, "param", ref target.param, ref stringBuilder);
        // "ships" is read as an array of SvShipAllData from this same record's dictionary. Each
        // ship is one dictionary in that list.
        ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
    }
    /// <summary>
    /// This reads one battle record: a nested dictionary with an opponent under "param" and a ship
    /// list under "ships".
    /// </summary>
    public static void ParseStruct_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new SvPvPBattleData replaces the caller's value only when stName is present. Its
            // param and ships are then filled by the Core method.
            target = new SvPvPBattleData();
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPBattleData_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleData[]
    //********************************************************
    public static void ParseStructArray_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The array length equals the number of battle records in the list. Each record brings
            // its own param and ships.
            target = new SvPvPBattleData[list.Count];
            int n = 0;
            foreach (object obj in list)
            {
                target[n] = new SvPvPBattleData();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                // Errors from the nested param and ships parsers for every element append to the
                // one shared stringBuilder.
                ParseStruct_SvPvPBattleData_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleData[][]
    //********************************************************
    public static void ParseStructArrayArray_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            // The outer length comes from the outer list. Each row is sized separately on the
            // following lines.
            target = new SvPvPBattleData[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                target[num1] = new SvPvPBattleData[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    target[num1][num2] = new SvPvPBattleData();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    // Each battle record in a row is filled in place. It also triggers nested
                    // parsing of its opponent and ship list.
                    ParseStruct_SvPvPBattleData_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPPointData
    //********************************************************
    static void ParseStruct_SvPvPPointData_Core(Dictionary<string, object> dictionary, ref SvPvPPointData target, ref StringBuilder stringBuilder)
    {
        // Four int fields, each with a win and a lose value, for rank points and for deco points.
        // All are read from one flat dictionary with no nesting.
        ParseInt(dictionary, "win_my_rank_point", ref target.win_my_rank_point, ref stringBuilder);
        ParseInt(dictionary, "lose_my_rank_point", ref target.lose_my_rank_point, ref stringBuilder);
        ParseInt(dictionary, "win_my_deco_point", ref target.win_my_deco_point, ref stringBuilder);
        ParseInt(dictionary, "lose_my_deco_point", ref target.lose_my_deco_point, ref stringBuilder);
    }
    /// <summary>
    /// This is the single-object wrapper for point data: stName must map to a dictionary holding
    /// the four point keys.
    /// </summary>
    public static void ParseStruct_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The instance is replaced only on a hit. On a miss, the caller's previous point
            // values remain.
            target = new SvPvPPointData();
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPPointData_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPPointData[]
    //********************************************************
    public static void ParseStructArray_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The array is sized from the list before parsing, so one entry per list item.
            target = new SvPvPPointData[list.Count];
            int n = 0;
            foreach (object obj in list)
            {
                target[n] = new SvPvPPointData();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                // Each element's dictionary must contain the point keys itself, because the Core
                // reads only from td.
                ParseStruct_SvPvPPointData_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPPointData[][]
    //********************************************************
    public static void ParseStructArrayArray_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            // The jagged form for point data follows the same outer and inner sizing as the other
            // types.
            target = new SvPvPPointData[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                target[num1] = new SvPvPPointData[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    target[num1][num2] = new SvPvPPointData();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    // Each row element is created and then filled in place through its slot.
                    ParseStruct_SvPvPPointData_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvOpponentParam
    //********************************************************
    static void ParseStruct_SvOpponentParam_Core(Dictionary<string, object> dictionary, ref SvOpponentParam target, ref StringBuilder stringBuilder)
    {
        // The opponent record holds user_id, user_name, level, gold and food, read from flat keys.
        // user_id is read as an int here, while the present ids use long.
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "user_name", ref target.user_name, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
    }
    /// <summary>
    /// This is also called by ParseStruct_SvPvPBattleData_Core with the key "param", so its error
    /// line names that key.
    /// </summary>
    public static void ParseStruct_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // On a hit, the opponent is replaced by a fresh instance before its five fields are
            // read.
            target = new SvOpponentParam();
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvOpponentParam_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvOpponentParam[]
    //********************************************************
    public static void ParseStructArray_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // One SvOpponentParam is created per list item, in list order.
            target = new SvOpponentParam[list.Count];
            int n = 0;
            foreach (object obj in list)
            {
                target[n] = new SvOpponentParam();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                // Every list item must be a dictionary, or the cast on the previous line throws
                // before the Core runs.
                ParseStruct_SvOpponentParam_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvOpponentParam[][]
    //********************************************************
    public static void ParseStructArrayArray_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            // The outer array matches the outer list length. Each inner array matches its own
            // list.
            target = new SvOpponentParam[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                target[num1] = new SvOpponentParam[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    target[num1][num2] = new SvOpponentParam();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    // Fields for each row element come from its own dictionary, td.
                    ParseStruct_SvOpponentParam_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPLeaderData
    //********************************************************
    static void ParseStruct_SvPvPLeaderData_Core(Dictionary<string, object> dictionary, ref SvPvPLeaderData target, ref StringBuilder stringBuilder)
    {
        // The leader record holds four int fields about one hero: id, level, rarity and awakening.
        // All are read from a flat dictionary.
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
        ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
        ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
    }
    /// <summary>
    /// This is the single wrapper for the leader record. Its missing-key rule is the same as for
    /// the other types.
    /// </summary>
    public static void ParseStruct_SvPvPLeaderData(Dictionary<string, object> dictionary, string stName, ref SvPvPLeaderData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The caller's leader value is overwritten only when stName exists in the dictionary.
            target = new SvPvPLeaderData();
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPLeaderData_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPLeaderData[]
    //********************************************************
    public static void ParseStructArray_SvPvPLeaderData(Dictionary<string, object> dictionary, string stName, ref SvPvPLeaderData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // One leader record is created per list item. An empty list yields an empty array.
            target = new SvPvPLeaderData[list.Count];
            int n = 0;
            foreach (object obj in list)
            {
                target[n] = new SvPvPLeaderData();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                // Each slot is filled by reference, so the values end up in target itself.
                ParseStruct_SvPvPLeaderData_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPLeaderData[][]
    //********************************************************
    public static void ParseStructArrayArray_SvPvPLeaderData(Dictionary<string, object> dictionary, string stName, ref SvPvPLeaderData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            // This is the jagged form for leader data: the outer count comes from the outer list.
            target = new SvPvPLeaderData[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                // The row length comes from the row's own list, for example [[h1,h2,h3]] gives
                // target[0].Length 3.
                target[num1] = new SvPvPLeaderData[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    target[num1][num2] = new SvPvPLeaderData();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    ParseStruct_SvPvPLeaderData_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleAttackLog
    //********************************************************
    static void ParseStruct_SvPvPBattleAttackLog_Core(Dictionary<string, object> dictionary, ref SvPvPBattleAttackLog target, ref StringBuilder stringBuilder)
    {
        // attack_log_id and battle_date are read as long. The remaining scalar fields, from name
        // through is_new, are int or string values at the same level.
        ParseLong(dictionary, "attack_log_id", ref target.attack_log_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "rank_point", ref target.rank_point, ref stringBuilder);
        ParseInt(dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
        ParseInt(dictionary, "star", ref target.star, ref stringBuilder);
        // rank_point and rank_point_changed are separate keys: one is read as the stored rank
        // value and the other as its change, with no arithmetic between them here.
        ParseInt(dictionary, "rank_point_changed", ref target.rank_point_changed, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
        // The party list is parsed as an SvShipAllData array from the same log dictionary, with
        // one ship dictionary per item.
        ParseStructArray_SvShipAllData(dictionary, "party", ref target.party, ref stringBuilder);
    }
    /// <summary>
    /// This is the single-object wrapper for an attack log entry stored under stName.
    /// </summary>
    public static void ParseStruct_SvPvPBattleAttackLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleAttackLog target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh log instance is created on each hit, so fields from a previous log object
            // are not carried over.
            target = new SvPvPBattleAttackLog();
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPBattleAttackLog_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleAttackLog[]
    //********************************************************
    public static void ParseStructArray_SvPvPBattleAttackLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleAttackLog[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The array is sized to the number of log entries in the list. Each entry's party
            // becomes its own nested array.
            target = new SvPvPBattleAttackLog[list.Count];
            int n = 0;
            foreach (object obj in list)
            {
                target[n] = new SvPvPBattleAttackLog();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                // Each log entry is filled in place. Nested party parsing writes into
                // target[n].party.
                ParseStruct_SvPvPBattleAttackLog_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleAttackLog[][]
    //********************************************************
    public static void ParseStructArrayArray_SvPvPBattleAttackLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleAttackLog[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            // This is the jagged form for attack logs. Each inner list is one row of log entries.
            target = new SvPvPBattleAttackLog[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                target[num1] = new SvPvPBattleAttackLog[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    target[num1][num2] = new SvPvPBattleAttackLog();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    // Each row element gets its scalar fields and party list from its own
                    // dictionary.
                    ParseStruct_SvPvPBattleAttackLog_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleDefenceLog
    //********************************************************
    static void ParseStruct_SvPvPBattleDefenceLog_Core(Dictionary<string, object> dictionary, ref SvPvPBattleDefenceLog target, ref StringBuilder stringBuilder)
    {
        // The defence log reads the same keys as the attack log, except that defence_log_id
        // replaces attack_log_id.
        ParseLong(dictionary, "defence_log_id", ref target.defence_log_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "rank_point", ref target.rank_point, ref stringBuilder);
        ParseInt(dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
        ParseInt(dictionary, "star", ref target.star, ref stringBuilder);
        ParseInt(dictionary, "rank_point_changed", ref target.rank_point_changed, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        ParseLong(dictionary, "battle_date", ref target.battle_date, ref stringBuilder);
        ParseStructArray_SvShipAllData(dictionary, "party", ref target.party, ref stringBuilder);
        // revenge_type is the one key found here and not in the attack log. It is read last, after
        // the party list.
        ParseInt(dictionary, "revenge_type", ref target.revenge_type, ref stringBuilder);
    }
    /// <summary>
    /// This is the single-object wrapper for a defence log entry. A missing stName logs an error
    /// and keeps the caller's value.
    /// </summary>
    public static void ParseStruct_SvPvPBattleDefenceLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleDefenceLog target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The instance is replaced on a hit, then every field, including revenge_type, is read
            // by the Core method.
            target = new SvPvPBattleDefenceLog();
            Dictionary<string, object> td = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvPvPBattleDefenceLog_Core(td, ref target, ref stringBuilder);
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleDefenceLog[]
    //********************************************************
    public static void ParseStructArray_SvPvPBattleDefenceLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleDefenceLog[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // One defence log per list item, with the array length taken from the list count.
            target = new SvPvPBattleDefenceLog[list.Count];
            int n = 0;
            foreach (object obj in list)
            {
                target[n] = new SvPvPBattleDefenceLog();
                Dictionary<string, object> td = (Dictionary<string, object>)obj;
                // Each entry's fields, its party list and revenge_type are written into target[n].
                ParseStruct_SvPvPBattleDefenceLog_Core(td, ref target[n], ref stringBuilder);
                n++;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }

    //********************************************************
    // SvPvPBattleDefenceLog[][]
    //********************************************************
    public static void ParseStructArrayArray_SvPvPBattleDefenceLog(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleDefenceLog[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> arrayList1 = (List<object>)dictionary[stName];
            // The outer array for the jagged defence-log form is sized from arrayList1.Count.
            target = new SvPvPBattleDefenceLog[arrayList1.Count][];
            int num1 = 0;
            foreach (object obj1 in arrayList1)
            {
                List<object> arrayList2 = (List<object>)obj1;
                // Each row gets an array sized to its own inner list before its entries are
                // created.
                target[num1] = new SvPvPBattleDefenceLog[arrayList2.Count];
                int num2 = 0;
                foreach (object obj2 in arrayList2)
                {
                    target[num1][num2] = new SvPvPBattleDefenceLog();
                    Dictionary<string, object> td = (Dictionary<string, object>)obj2;
                    // Each defence log in the row is filled through its slot. Errors from nested
                    // parsing accumulate in the shared stringBuilder.
                    ParseStruct_SvPvPBattleDefenceLog_Core(td, ref target[num1][num2], ref stringBuilder);
                    ++num2;
                }
                ++num1;
            }
        }
        else
            stringBuilder.AppendLine("convert error " + stName);
    }
}
