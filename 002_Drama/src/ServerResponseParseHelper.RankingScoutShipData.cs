/*
 * Converts a decoded tree of string-keyed dictionaries and lists into typed records for quest,
 * ranking player, ranking reward, scout item, shop item, premium item and ship data. Most record
 * types have a private Core method that copies named keys into fields through the shared ParseInt,
 * ParseLong, ParseFloat, ParseString and nested array helpers. Public wrappers look up one key and
 * build a single record, a one-dimensional array or a jagged array from it, handing every element
 * to Core. Results go back through ref parameters, and a missing key is reported by appending a
 * "convert error" line to one StringBuilder that the caller threads through every call, so
 * problems collect in that log and the parse goes on. Ship records nest: SvShipAllData reads its
 * objdata list through the SvShipObjectOne array parser defined further down.
 */
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
        /// <summary>
        /// ParseStructArray_SvQuestSpecial
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvQuestSpecial(Dictionary<string, object> dictionary, string stName, ref SvQuestSpecial[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A missing key is the one case this method reports through the builder. The target is
            // left as the caller passed it, so a previous array, or null, survives. A key that is
            // present but holds the wrong kind of value is not logged: the casts below throw
            // instead.
            if (dictionary.ContainsKey(stName))
            {
                // The value must be exactly a List<object>. A typed list such as List<int>, or a
                // plain array, fails this cast with InvalidCastException. A null value passes the
                // cast and then fails at Count.
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // The array is sized from Count, so index never runs past its end. An empty list
                // gives a zero-length array, not null, and then nothing is parsed or logged.
                // Because target is a ref parameter, the caller sees this new array at once, so an
                // exception from a later element leaves the caller holding a partly filled array.
                target = new SvQuestSpecial[dictionaryArray.Count];

                int index = 0;
                // foreach walks the list in order, so source entry i always lands in target[i].
                // index is kept by hand because foreach gives no position.
                foreach (object dictionaryData in dictionaryArray)
                {
                    // Each slot gets a freshly constructed element before Core runs, so a field
                    // whose key is absent keeps its constructor value and nothing carries over
                    // from an earlier parse.
                    target[index] = new SvQuestSpecial();
                    // Every list entry must itself be a Dictionary<string, object>. Any other
                    // entry throws here, after the earlier slots were already filled.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core writes straight into the array slot through the ref. The builder is
                    // passed on as well, so messages from field parsing of this element end up in
                    // the same log as this method's missing-key line.
                    ParseStruct_SvQuestSpecial_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // Example: with stName "special" absent, the builder gains the line "convert error
                // special" followed by a newline, and control returns normally to the caller.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvQuestSpecial
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvQuestSpecial(Dictionary<string, object> dictionary, string stName, ref SvQuestSpecial[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Missing-key handling is the same as in the one-dimensional form: one "convert error"
            // line is added and the target stays unchanged.
            if (dictionary.ContainsKey(stName))
            {
                // The outer value is a list of lists, and each inner list becomes one row of the
                // jagged result.
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // Only the outer length is known here. Rows are allocated inside the loop because
                // each inner list can have its own length.
                target = new SvQuestSpecial[dictionaryArrayArray.Count][];

                int index = 0;
                // Declaring the loop variable as List<object> makes foreach cast each outer entry.
                // An entry that is a dictionary or a scalar throws InvalidCastException and is not
                // skipped.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvQuestSpecial[dictionaryArray.Count];

                    // index2 restarts at zero for every row, so positions count within the current
                    // inner list. Example: [[a,b],[],[c]] gives rows of length 2, 0 and 1, with c
                    // stored at target[2][0].
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // A fresh element goes into the slot before parsing, as in the flat form,
                        // so absent keys fall back to constructor values.
                        target[index][index2] = new SvQuestSpecial();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // The ref points at the jagged slot itself, so Core's writes land directly
                        // in target[index][index2] and nothing has to be copied back.
                        ParseStruct_SvQuestSpecial_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // index moves on after the inner loop even when a row was empty, so the row
                    // counter stays in step with the outer list.
                    index++;
                }
            }
            else
            {
                // Only the outer key is checked. Empty inner lists are valid and produce
                // zero-length rows with no log entry.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

    /// <summary>
    /// ParseStruct_SvRankingPlayer_Core
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    private static void ParseStruct_SvRankingPlayer_Core(Dictionary<string, object> dictionary, ref SvRankingPlayer target, ref System.Text.StringBuilder stringBuilder)
    {
        // Reads eleven keys from one player entry. Each call reads a different key into a
        // different field, so no field depends on another. All helpers share the builder, so any
        // problems they record collect with the rest.
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
        // last_attack_time and time are read through ParseLong, while the other numeric keys of a
        // player use ParseInt.
        ParseLong(dictionary, "last_attack_time", ref target.last_attack_time, ref stringBuilder);
        ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
        ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
        ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
        ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
    }

    /// <summary>
    /// ParseStruct_SvRankingPlayer
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="stName">名前</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    public static void ParseStruct_SvRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer target, ref System.Text.StringBuilder stringBuilder)
    {
        // Single-record form: the key must hold a nested dictionary, not a list. The record is
        // replaced only when the key exists.
        if (dictionary.ContainsKey(stName))
        {
            // A new record is created before parsing, so the result never mixes in field values
            // from whatever record the caller passed in.
            target = new SvRankingPlayer();
            // If this key holds a list, as the array forms expect, this cast throws
            // InvalidCastException instead of logging.
            Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvRankingPlayer_Core(t_dictionary, ref target, ref stringBuilder);
        }
        else
        {
            // On a missing key the caller's record is left exactly as it was, which may be null or
            // a record from an earlier response.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

        /// <summary>
        /// ParseStructArray_SvRankingPlayer
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Reads a list of player entries under stName. A missing key logs one line and leaves
            // the caller's array untouched.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // Example: a list holding three player dictionaries gives a three-element array,
                // filled at target[0], target[1] and target[2] in list order.
                target = new SvRankingPlayer[dictionaryArray.Count];

                int index = 0;
                foreach (object dictionaryData in dictionaryArray)
                {
                    // Every slot is constructed before Core runs, so fields Core does not set keep
                    // constructor values.
                    target[index] = new SvRankingPlayer();
                    // An entry that is not a string-keyed dictionary throws here, and the slots
                    // before it are already populated in the caller's array.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core fills the slot in place through the ref to the array element.
                    ParseStruct_SvRankingPlayer_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // The log line names only stName, not the enclosing response, so the same key used
                // in two places gives identical messages.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvRankingPlayer
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A jagged player list: the outer key must exist, or one "convert error" line is
            // logged and target keeps its previous value.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // Rows start out null and are each allocated in the loop from their own inner
                // Count.
                target = new SvRankingPlayer[dictionaryArrayArray.Count][];

                int index = 0;
                // Each outer entry is cast to List<object> by foreach, so a non-list entry throws
                // rather than being skipped.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvRankingPlayer[dictionaryArray.Count];

                    // Example: outer [[p1],[p2,p3]] gives target[0] of length 1 and target[1] of
                    // length 2, with p3 at target[1][1].
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // A fresh player record is placed before parsing, so absent keys take
                        // constructor values.
                        target[index][index2] = new SvRankingPlayer();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // Core writes directly into the jagged slot and shares the caller's
                        // builder.
                        ParseStruct_SvRankingPlayer_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // The row counter advances once per inner list, including empty ones.
                    index++;
                }
            }
            else
            {
                // A missing outer key logs one line. A present but empty outer list gives a
                // zero-length array and logs nothing.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

    /// <summary>
    /// ParseStruct_SvRankingReward_Core
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    private static void ParseStruct_SvRankingReward_Core(Dictionary<string, object> dictionary, ref SvRankingReward target, ref System.Text.StringBuilder stringBuilder)
    {
        // The rank bounds are copied as given. This method does not compare start_rank with
        // end_rank.
        ParseInt(dictionary, "start_rank", ref target.start_rank, ref stringBuilder);
        ParseInt(dictionary, "end_rank", ref target.end_rank, ref stringBuilder);
        // The reward's own dictionary is passed on, so "items" is looked up inside this reward
        // entry, not in the outer response. Its list is parsed by the SvItemData array helper.
        ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
    }

    /// <summary>
    /// ParseStruct_SvRankingReward
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="stName">名前</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    public static void ParseStruct_SvRankingReward(Dictionary<string, object> dictionary, string stName, ref SvRankingReward target, ref System.Text.StringBuilder stringBuilder)
    {
        // The value under stName must be a dictionary for one reward. A missing key logs a line
        // and keeps the caller's reward.
        if (dictionary.ContainsKey(stName))
        {
            // The fresh reward starts with items at its constructor value, so if "items" is absent
            // the old item array from a previous reward does not remain.
            target = new SvRankingReward();
            // A list value under this key throws here. Use the array form for lists of rewards.
            Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvRankingReward_Core(t_dictionary, ref target, ref stringBuilder);
        }
        else
        {
            // No record is created on this path, so the caller still holds its earlier reward or
            // null.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

        /// <summary>
        /// ParseStructArray_SvRankingReward
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvRankingReward(Dictionary<string, object> dictionary, string stName, ref SvRankingReward[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Builds one reward per list entry. A missing key logs "convert error" plus stName and
            // leaves target unchanged.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // The array length equals the entry count. Zero entries give an empty array and no
                // items lookups happen.
                target = new SvRankingReward[dictionaryArray.Count];

                int index = 0;
                foreach (object dictionaryData in dictionaryArray)
                {
                    // A fresh reward per slot keeps each reward's items array separate from every
                    // other slot's.
                    target[index] = new SvRankingReward();
                    // Each entry must be a dictionary. A non-dictionary entry throws and leaves
                    // later slots unset.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core parses the rank bounds and then the nested items list of this entry,
                    // all into the shared builder.
                    ParseStruct_SvRankingReward_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // Only the missing key is reported here. Errors for nested items keys come from
                // the item helper through the same builder.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvRankingReward
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvRankingReward(Dictionary<string, object> dictionary, string stName, ref SvRankingReward[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A list of reward lists. The outer key is checked once, and inner lists are not
            // checked for presence.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // Rows are allocated per inner list below, so row lengths can differ.
                target = new SvRankingReward[dictionaryArrayArray.Count][];

                int index = 0;
                // The typed foreach casts each outer entry to List<object> and throws on any other
                // value.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvRankingReward[dictionaryArray.Count];

                    // Example: outer [[r1,r2],[r3]] gives target[0][1] = r2 and target[1][0] = r3.
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // Each reward record is new, so fields are not shared between cells.
                        target[index][index2] = new SvRankingReward();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // Core fills the cell in place, including its nested items array.
                        ParseStruct_SvRankingReward_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // index stays aligned with the outer list whatever each row's length.
                    index++;
                }
            }
            else
            {
                // One line per missing outer key, formatted as "convert error " followed by
                // stName.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

    /// <summary>
    /// ParseStruct_SvUserScoutItemData_Core
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    private static void ParseStruct_SvUserScoutItemData_Core(Dictionary<string, object> dictionary, ref SvUserScoutItemData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Five keys are read for a scout item entry. param_id goes through ParseLong while index,
        // lineup_id, item_type and num go through ParseInt.
        ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
        ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
        ParseLong(dictionary, "param_id", ref target.param_id, ref stringBuilder);
        ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
        ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
    }

    /// <summary>
    /// ParseStruct_SvUserScoutItemData
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="stName">名前</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    public static void ParseStruct_SvUserScoutItemData(Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData target, ref System.Text.StringBuilder stringBuilder)
    {
        // One scout item from a nested dictionary. On a missing key the target is kept and the
        // builder is told.
        if (dictionary.ContainsKey(stName))
        {
            // A new record is created first, so the caller's earlier field values are not merged
            // into the result.
            target = new SvUserScoutItemData();
            // The value must be a dictionary; a list or scalar throws InvalidCastException.
            Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserScoutItemData_Core(t_dictionary, ref target, ref stringBuilder);
        }
        else
        {
            // The message names the key that was looked up, so "convert error " followed by the
            // scout key appears in the log.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

        /// <summary>
        /// ParseStructArray_SvUserScoutItemData
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvUserScoutItemData(Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A list of scout item dictionaries under one key. If absent, one log line is added
            // and target stays as it was.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // Example: four entries give an array of four, indexed 0 to 3 in source order.
                target = new SvUserScoutItemData[dictionaryArray.Count];

                int index = 0;
                foreach (object dictionaryData in dictionaryArray)
                {
                    // A freshly constructed record is placed in each slot before its fields are
                    // read.
                    target[index] = new SvUserScoutItemData();
                    // Each entry is cast to a string-keyed dictionary, and a wrong entry type
                    // throws after earlier slots are filled.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core reads the five scout keys into the slot through the ref.
                    ParseStruct_SvUserScoutItemData_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // This branch runs only when the key is absent. A present empty list produces an
                // empty array instead.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvUserScoutItemData
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvUserScoutItemData(Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A jagged scout item list. Only the outer key's presence is checked before the casts.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // The outer array is sized here; each row is sized later from its own inner list.
                target = new SvUserScoutItemData[dictionaryArrayArray.Count][];

                int index = 0;
                // The typed loop variable forces a cast of every outer entry to List<object>.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvUserScoutItemData[dictionaryArray.Count];

                    // The column counter resets per row, so [[x],[y,z]] puts z at target[1][1].
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // A new record per cell means no two cells share field values.
                        target[index][index2] = new SvUserScoutItemData();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // Core fills each cell in place and logs into the shared builder.
                        ParseStruct_SvUserScoutItemData_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // The row index advances once per inner list, empty or not.
                    index++;
                }
            }
            else
            {
                // The missing outer key is logged once and target is left untouched.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

    /// <summary>
    /// ParseStruct_SvUserDecoPointShopItem_Core
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    private static void ParseStruct_SvUserDecoPointShopItem_Core(Dictionary<string, object> dictionary, ref SvUserDecoPointShopItem target, ref System.Text.StringBuilder stringBuilder)
    {
        // Six keys are read, all through ParseInt, including price and item_num.
        ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
        ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
        ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
        ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
        ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
        ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
    }

    /// <summary>
    /// ParseStruct_SvUserDecoPointShopItem
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="stName">名前</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    public static void ParseStruct_SvUserDecoPointShopItem(Dictionary<string, object> dictionary, string stName, ref SvUserDecoPointShopItem target, ref System.Text.StringBuilder stringBuilder)
    {
        // Reads one shop item from a dictionary under stName. A missing key logs and keeps the
        // caller's record.
        if (dictionary.ContainsKey(stName))
        {
            // A new instance is made first, so stale field values from the caller's record do not
            // leak in.
            target = new SvUserDecoPointShopItem();
            // A list or scalar under this key throws here instead of being logged.
            Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserDecoPointShopItem_Core(t_dictionary, ref target, ref stringBuilder);
        }
        else
        {
            // The log line uses the key name as given, so callers can tell which lookup failed.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

        /// <summary>
        /// ParseStructArray_SvUserDecoPointShopItem
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvUserDecoPointShopItem(Dictionary<string, object> dictionary, string stName, ref SvUserDecoPointShopItem[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A list of shop item entries. A missing key logs one line and does not touch target.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // Example: two entries give target of length 2; an empty list gives length 0.
                target = new SvUserDecoPointShopItem[dictionaryArray.Count];

                int index = 0;
                foreach (object dictionaryData in dictionaryArray)
                {
                    // Each slot is constructed before Core reads its six fields.
                    target[index] = new SvUserDecoPointShopItem();
                    // A non-dictionary entry throws here, leaving the caller's array partly
                    // filled.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core writes into the slot directly through the ref.
                    ParseStruct_SvUserDecoPointShopItem_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // Absence is the only condition logged by this method itself.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvUserDecoPointShopItem
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvUserDecoPointShopItem(Dictionary<string, object> dictionary, string stName, ref SvUserDecoPointShopItem[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A jagged shop item list. The outer key must exist, or one error line is logged.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // Rows are left unallocated here and sized inside the loop from each inner list.
                target = new SvUserDecoPointShopItem[dictionaryArrayArray.Count][];

                int index = 0;
                // foreach casts each outer entry to List<object> and throws on other types.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvUserDecoPointShopItem[dictionaryArray.Count];

                    // index2 counts within the current row only. Example: [[],[s]] gives an empty
                    // row 0 and s at target[1][0].
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // Each cell gets a fresh record before parsing.
                        target[index][index2] = new SvUserDecoPointShopItem();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // Core fills the cell in place using the shared builder.
                        ParseStruct_SvUserDecoPointShopItem_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // The row index stays in step with the outer list, empty rows included.
                    index++;
                }
            }
            else
            {
                // On a missing outer key, target keeps whatever the caller held.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

    /// <summary>
    /// ParseStruct_SvUserPremiumItemData_Core
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    private static void ParseStruct_SvUserPremiumItemData_Core(Dictionary<string, object> dictionary, ref SvUserPremiumItemData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Eight keys are read. tm_restock goes through ParseLong and the other seven through
        // ParseInt.
        ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
        ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
        ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
        ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
        ParseInt(dictionary, "point_type", ref target.point_type, ref stringBuilder);
        ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
        ParseInt(dictionary, "shop_type", ref target.shop_type, ref stringBuilder);
        ParseLong(dictionary, "tm_restock", ref target.tm_restock, ref stringBuilder);
    }

    /// <summary>
    /// ParseStruct_SvUserPremiumItemData
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="stName">名前</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    public static void ParseStruct_SvUserPremiumItemData(Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData target, ref System.Text.StringBuilder stringBuilder)
    {
        // Single premium item from a nested dictionary. A missing key logs and keeps the caller's
        // record.
        if (dictionary.ContainsKey(stName))
        {
            // A fresh record guarantees no field values carry over from the caller's previous
            // record.
            target = new SvUserPremiumItemData();
            // A list value under this key throws here; the array form handles lists.
            Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserPremiumItemData_Core(t_dictionary, ref target, ref stringBuilder);
        }
        else
        {
            // Nothing is allocated on this path, so target may remain null if the caller passed
            // null.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

        /// <summary>
        /// ParseStructArray_SvUserPremiumItemData
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvUserPremiumItemData(Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A list of premium item entries. A missing key logs "convert error" plus stName and
            // leaves target alone.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // Example: three entries give target of length 3, filled in source order.
                target = new SvUserPremiumItemData[dictionaryArray.Count];

                int index = 0;
                foreach (object dictionaryData in dictionaryArray)
                {
                    // Each slot is constructed before Core reads the eight keys.
                    target[index] = new SvUserPremiumItemData();
                    // An entry of the wrong type throws after earlier slots were written into the
                    // caller's array.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core fills the slot through the ref and reports into the shared builder.
                    ParseStruct_SvUserPremiumItemData_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // A present but empty list does not reach here; it yields an empty array without
                // logging.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvUserPremiumItemData
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvUserPremiumItemData(Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A jagged premium item list. The outer key is checked once before any cast.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // Only the outer length is set here; rows are sized per inner list below.
                target = new SvUserPremiumItemData[dictionaryArrayArray.Count][];

                int index = 0;
                // Each outer entry is cast to List<object> by the typed loop variable.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvUserPremiumItemData[dictionaryArray.Count];

                    // Positions restart per row. Example: [[a],[b,c]] puts c at target[1][1].
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // A new record per cell keeps cells independent.
                        target[index][index2] = new SvUserPremiumItemData();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // Core writes each cell in place with the shared builder.
                        ParseStruct_SvUserPremiumItemData_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // The row counter advances after every inner list.
                    index++;
                }
            }
            else
            {
                // One log line for a missing outer key, and target is unchanged.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

    /// <summary>
    /// ParseStruct_SvShipAllData_Core
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    private static void ParseStruct_SvShipAllData_Core(Dictionary<string, object> dictionary, ref SvShipAllData target, ref System.Text.StringBuilder stringBuilder)
    {
        // key goes through ParseLong, while the four position values below go through ParseFloat.
        ParseLong(dictionary, "key", ref target.key, ref stringBuilder);
        ParseFloat(dictionary, "pos_x", ref target.pos_x, ref stringBuilder);
        ParseFloat(dictionary, "pos_y", ref target.pos_y, ref stringBuilder);
        ParseFloat(dictionary, "atk_pos_x", ref target.atk_pos_x, ref stringBuilder);
        ParseFloat(dictionary, "atk_pos_y", ref target.atk_pos_y, ref stringBuilder);
        ParseInt(dictionary, "sortie_index", ref target.sortie_index, ref stringBuilder);
        // is_building, and is_drop and is_new further down, are read through ParseInt, so they
        // hold numbers, not bools.
        ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "ship_id", ref target.ship_id, ref stringBuilder);
        // soldiers is a nested list looked up inside this ship's dictionary and parsed by the
        // SvSoldierTeamObj array helper.
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
        // objdata is parsed by ParseStructArray_SvShipObjectOne below, which runs
        // ParseStruct_SvShipObjectOne_Core on each entry, so a ship's objects are read while this
        // ship is being parsed.
        ParseStructArray_SvShipObjectOne(dictionary, "objdata", ref target.objdata, ref stringBuilder);
        ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
        ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
        ParseInt(dictionary, "is_drop", ref target.is_drop, ref stringBuilder);
        ParseInt(dictionary, "plunder_gold", ref target.plunder_gold, ref stringBuilder);
        ParseInt(dictionary, "plunder_food", ref target.plunder_food, ref stringBuilder);
        ParseInt(dictionary, "placement_id", ref target.placement_id, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
    }

    /// <summary>
    /// ParseStruct_SvShipAllData
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="stName">名前</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    public static void ParseStruct_SvShipAllData(Dictionary<string, object> dictionary, string stName, ref SvShipAllData target, ref System.Text.StringBuilder stringBuilder)
    {
        // One ship from a nested dictionary. A missing key logs and keeps the caller's ship
        // record.
        if (dictionary.ContainsKey(stName))
        {
            // A new ship is created first, so if soldiers or objdata are absent the arrays from an
            // earlier ship do not remain attached.
            target = new SvShipAllData();
            // A list under this key throws InvalidCastException; ship lists use the array forms.
            Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvShipAllData_Core(t_dictionary, ref target, ref stringBuilder);
        }
        else
        {
            // No ship is built here, so nested arrays are not touched either.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

        /// <summary>
        /// ParseStructArray_SvShipAllData
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvShipAllData(Dictionary<string, object> dictionary, string stName, ref SvShipAllData[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A list of ship entries. A missing key logs one line and leaves target unchanged.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // Example: two ships give target of length 2, each with its own soldiers and
                // objdata arrays.
                target = new SvShipAllData[dictionaryArray.Count];

                int index = 0;
                foreach (object dictionaryData in dictionaryArray)
                {
                    // A fresh ship per slot keeps the nested arrays of different ships separate.
                    target[index] = new SvShipAllData();
                    // A non-dictionary entry throws here, after earlier ships and their nested
                    // lists were fully parsed.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core fills the slot, including its nested lists, through the ref and the
                    // shared builder.
                    ParseStruct_SvShipAllData_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // Only absence of the list key is logged here. Nested key problems are reported by
                // the helpers Core calls.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvShipAllData
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvShipAllData(Dictionary<string, object> dictionary, string stName, ref SvShipAllData[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A jagged list of ships. The outer key must exist, or one line is logged.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // Rows are sized later from each inner list.
                target = new SvShipAllData[dictionaryArrayArray.Count][];

                int index = 0;
                // Each outer entry is cast to List<object> by foreach and must be a list.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvShipAllData[dictionaryArray.Count];

                    // index2 resets per row. Example: [[s1,s2],[s3]] puts s3 at target[1][0].
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // A new ship per cell keeps its nested arrays from being shared.
                        target[index][index2] = new SvShipAllData();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // Core parses the ship and its nested lists directly into the cell.
                        ParseStruct_SvShipAllData_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // The row index advances even for empty rows.
                    index++;
                }
            }
            else
            {
                // The missing outer key is logged once and target is unchanged.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

    /// <summary>
    /// ParseStruct_SvShipObjectOne_Core
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    private static void ParseStruct_SvShipObjectOne_Core(Dictionary<string, object> dictionary, ref SvShipObjectOne target, ref System.Text.StringBuilder stringBuilder)
    {
        // Both ids go through ParseLong. index, level, obj_id, hp, atk and is_building go through
        // ParseInt.
        ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder);
        ParseLong(dictionary, "user_ship_obj_id", ref target.user_ship_obj_id, ref stringBuilder);
        ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "obj_id", ref target.obj_id, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
        // The two build times are read through ParseLong, like the matching keys on SvShipAllData.
        ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
        ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
    }

    /// <summary>
    /// ParseStruct_SvShipObjectOne
    /// </summary>
    /// <param name="dictionary">対象のdictionary</param>
    /// <param name="stName">名前</param>
    /// <param name="target">ターゲット</param>
    /// <param name="stringBuilder">string.Builder</param>
    public static void ParseStruct_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne target, ref System.Text.StringBuilder stringBuilder)
    {
        // One ship object from a nested dictionary. A missing key logs and keeps the caller's
        // record.
        if (dictionary.ContainsKey(stName))
        {
            // A fresh instance is created before parsing, so earlier field values do not carry
            // over.
            target = new SvShipObjectOne();
            // A list under this key throws; lists of objects go through the array form, as objdata
            // does.
            Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvShipObjectOne_Core(t_dictionary, ref target, ref stringBuilder);
        }
        else
        {
            // On this path the caller's record, possibly null, is returned untouched.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

        /// <summary>
        /// ParseStructArray_SvShipObjectOne
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArray_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne[] target, ref System.Text.StringBuilder stringBuilder)
        {
            // Also called from ParseStruct_SvShipAllData_Core with the key "objdata", so a ship
            // without that key logs "convert error objdata".
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArray = (List<object>)dictionary[stName];

                // Example: objdata holding three objects gives the ship an objdata array of length
                // 3.
                target = new SvShipObjectOne[dictionaryArray.Count];

                int index = 0;
                foreach (object dictionaryData in dictionaryArray)
                {
                    // Each slot gets a new object before its ten keys are read.
                    target[index] = new SvShipObjectOne();
                    // A non-dictionary entry throws here, which also aborts the enclosing ship
                    // parse when called from it.
                    Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                    // Core fills the slot through the ref, using the same builder the ship parse
                    // passed down.
                    ParseStruct_SvShipObjectOne_Core(t_dictionary, ref target[index], ref stringBuilder);
                    index++;
                }
            }
            else
            {
                // A missing key leaves target unchanged. When called for a fresh ship, that means
                // objdata keeps the ship's constructor value.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }

        /// <summary>
        /// ParseStructArrayArray_SvShipObjectOne
        /// </summary>
        /// <param name="dictionary">対象のdictionary</param>
        /// <param name="stName">名前</param>
        /// <param name="target">ターゲット</param>
        /// <param name="stringBuilder">string.Builder</param>
        public static void ParseStructArrayArray_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne[][] target, ref System.Text.StringBuilder stringBuilder)
        {
            // A jagged list of ship objects. The outer key is checked once before the casts.
            if (dictionary.ContainsKey(stName))
            {
                List<object> dictionaryArrayArray = (List<object>)dictionary[stName];

                // The outer array is sized here; each row follows its inner list's length.
                target = new SvShipObjectOne[dictionaryArrayArray.Count][];

                int index = 0;
                // foreach casts each outer entry to List<object> and throws on any other type.
                foreach (List<object> dictionaryArray in dictionaryArrayArray)
                {
                    //2次元配列初期化
                    target[index] = new SvShipObjectOne[dictionaryArray.Count];

                    // The column index restarts per row. Example: [[o1],[],[o2]] puts o2 at
                    // target[2][0].
                    int index2 = 0;
                    foreach (object dictionaryData in dictionaryArray)
                    {
                        // Each cell gets a fresh object record before parsing.
                        target[index][index2] = new SvShipObjectOne();
                        Dictionary<string, object> t_dictionary = (Dictionary<string, object>)dictionaryData;
                        // Core writes each cell in place with the shared builder.
                        ParseStruct_SvShipObjectOne_Core(t_dictionary, ref target[index][index2], ref stringBuilder);
                        index2++;
                    }
                    // The row counter stays aligned with the outer list, empty rows included.
                    index++;
                }
            }
            else
            {
                // A missing outer key is logged once, and target keeps the caller's value.
                stringBuilder.AppendLine("convert error " + stName);
            }
        }
}
