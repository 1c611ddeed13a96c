/*
 * Converts server response data, already decoded into nested Dictionary<string, object> and
 * List<object> values, into typed records: PvP results, quest listings, quest results, victory
 * conditions, expedition save snapshots, expedition state and special quests. Each record type has
 * a private Core method that copies named keys into fields through the shared ParseInt, ParseLong,
 * ParseString and array helpers. Public wrappers locate the record under a key as a single object,
 * a list, or a list of lists, create fresh instances and hand each one to Core. An absent key
 * makes a wrapper append "convert error" and the key name to the StringBuilder passed through
 * every call, so one builder collects failures from a whole response, including nested records.
 * Expedition save data nests the ship and hero array wrappers of this same class, and quest
 * results call the item and achievement parsers.
 */
using System.Collections.Generic;
using System.Text;
using Extensions;

/// <summary>
/// サーバーから帰ってきた応答をパースするクラス
/// </summary>
public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Copies nine PvP values from an already selected record dictionary into target: ranks, rank
    /// points and deco points, most of them as a current and a "before" pair. No difference is
    /// computed here, so my_rank_point_before 1200 and my_rank_point 1250 are stored as two numbers
    /// and nothing records the gain of 50. Key checks are left to ParseInt, which receives the same
    /// builder.
    /// </summary>
    private static void ParseStruct_SvPvPResultData_Core(Dictionary<string, object> dictionary, ref SvPvPResultData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "opponent_rank_point_before", ref target.opponent_rank_point_before, ref stringBuilder);
        ParseInt(dictionary, "opponent_rank_point", ref target.opponent_rank_point, ref stringBuilder);
        ParseInt(dictionary, "opponent_rank", ref target.opponent_rank, ref stringBuilder);
        ParseInt(dictionary, "my_deco_point", ref target.my_deco_point, ref stringBuilder);
        ParseInt(dictionary, "my_deco_point_before", ref target.my_deco_point_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank_before", ref target.my_rank_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank", ref target.my_rank, ref stringBuilder);
        ParseInt(dictionary, "my_rank_point_before", ref target.my_rank_point_before, ref stringBuilder);
        ParseInt(dictionary, "my_rank_point", ref target.my_rank_point, ref stringBuilder);
    }
    
    /// <summary>
    /// Looks up stName in the parent dictionary and, when it is present, fills target from the
    /// record stored there. When the key is absent, target stays exactly as the caller passed it
    /// and one line, "convert error " followed by stName, is appended. A value under stName that is
    /// not a Dictionary&lt;string, object&gt; makes the cast throw InvalidCastException.
    /// </summary>
    public static void ParseStruct_SvPvPResultData(Dictionary<string, object> dictionary, string stName, ref SvPvPResultData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Replacing target before parsing means any field that Core does not set keeps the new
            // instance's default rather than a value left from target's earlier contents.
            target = new SvPvPResultData();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            // The child dictionary, not the parent, goes to Core, so the nine keys are looked up
            // inside the PvP record itself.
            ParseStruct_SvPvPResultData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Reads stName as a List&lt;object&gt; of record dictionaries and builds an array of the same
    /// length, with one Core call per element in list order. An empty list yields a zero-length
    /// array, not null. A missing key leaves target untouched and logs one "convert error" line
    /// with the key name.
    /// </summary>
    public static void ParseStructArray_SvPvPResultData(Dictionary<string, object> dictionary, string stName, ref SvPvPResultData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            // target is assigned before the loop, so if a later element's cast throws, the
            // caller's reference already points at the new, partly filled array.
            target = new SvPvPResultData[stArray.Count];
            // foreach gives no position, so index tracks the slot; for a three-element list it
            // takes 0, 1 and 2 and ends equal to stArray.Count.
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvPvPResultData();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                // ref target[index] hands Core the array slot itself, so the fields are written
                // into the element stored in the array.
                ParseStruct_SvPvPResultData_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Parses a list of lists into a jagged array: the outer length comes from the outer list and
    /// each row is sized from its own inner list, so rows may differ in length. For [[r1, r2],
    /// [r3]] the result has target[0].Length 2 and target[1].Length 1. Each outer element must be a
    /// List&lt;object&gt; and each inner element a record dictionary, or the cast throws.
    /// </summary>
    public static void ParseStructArrayArray_SvPvPResultData(Dictionary<string, object> dictionary, string stName, ref SvPvPResultData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvPvPResultData[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvPvPResultData[stArray.Count];
                // index2 restarts at zero for every row because it counts positions inside the
                // current inner list only.
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvPvPResultData();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvPvPResultData_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills a quest listing record. expiration_time goes through ParseLong, while time_left and
    /// the has_/is_ flags go through ParseInt, so the flags are stored as integers rather than
    /// bools. general_text is read by ParseStringArray as an array of strings.
    /// </summary>
    private static void ParseStruct_SvQuestAllData_Core(Dictionary<string, object> dictionary, ref SvQuestAllData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBuilder);
        ParseInt(dictionary, "time_left", ref target.time_left, ref stringBuilder);
        ParseInt(dictionary, "has_expiration", ref target.has_expiration, ref stringBuilder);
        ParseLong(dictionary, "expiration_time", ref target.expiration_time, ref stringBuilder);
        ParseInt(dictionary, "is_accepted", ref target.is_accepted, ref stringBuilder);
        ParseInt(dictionary, "is_cleared", ref target.is_cleared, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        ParseInt(dictionary, "best_point", ref target.best_point, ref stringBuilder);
        ParseStringArray(dictionary, "general_text", ref target.general_text, ref stringBuilder);
    }
    
    /// <summary>
    /// A quest record found under stName fully replaces target. A missing key adds one "convert
    /// error" line and does not touch target.
    /// </summary>
    public static void ParseStruct_SvQuestAllData(Dictionary<string, object> dictionary, string stName, ref SvQuestAllData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvQuestAllData();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvQuestAllData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// A response list of N quest records yields an array of N, with element i filled from list
    /// item i, so the server's order is preserved.
    /// </summary>
    public static void ParseStructArray_SvQuestAllData(Dictionary<string, object> dictionary, string stName, ref SvQuestAllData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            target = new SvQuestAllData[stArray.Count];
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvQuestAllData();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvQuestAllData_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Row i of the result comes from inner list i and column j from that list's j-th quest record.
    /// An input of [[], [q]] yields an empty first row and a one-element second row.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestAllData(Dictionary<string, object> dictionary, string stName, ref SvQuestAllData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvQuestAllData[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvQuestAllData[stArray.Count];
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvQuestAllData();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvQuestAllData_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills a quest result that mixes scalar rewards with nested data. win_ship_list is read as an
    /// int array and crew_list as a long array. reward_list goes to the item-record array parser
    /// and hardModeAchv to the achievement record parser. Those nested parsers get this
    /// quest-result dictionary as their parent and the same builder, so their log lines land
    /// alongside this record's.
    /// </summary>
    private static void ParseStruct_SvQuestResultData_Core(Dictionary<string, object> dictionary, ref SvQuestResultData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "win_gold", ref target.win_gold, ref stringBuilder);
        ParseInt(dictionary, "win_food", ref target.win_food, ref stringBuilder);
        ParseInt(dictionary, "win_cp", ref target.win_cp, ref stringBuilder);
        ParseIntArray(dictionary, "win_ship_list", ref target.win_ship_list, ref stringBuilder);
        ParseInt(dictionary, "win_landmark", ref target.win_landmark, ref stringBuilder);
        ParseInt(dictionary, "take_gold", ref target.take_gold, ref stringBuilder);
        ParseInt(dictionary, "take_food", ref target.take_food, ref stringBuilder);
        ParseInt(dictionary, "awakening_personal_id", ref target.awakening_personal_id, ref stringBuilder);
        // reward_list is looked up inside the quest-result record, not in the top-level response,
        // because the dictionary passed here is the child one.
        ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
        ParseLongArray(dictionary, "crew_list", ref target.crew_list, ref stringBuilder);
        ParseStruct_SvAchievement(dictionary, "hardModeAchv", ref target.hardModeAchv, ref stringBuilder);
    }
    
    /// <summary>
    /// Same reset-then-fill steps as the other single-record wrappers. Because a fresh
    /// SvQuestResultData is created, reward_list, crew_list and the other nested fields start from
    /// the type's defaults before Core runs.
    /// </summary>
    public static void ParseStruct_SvQuestResultData(Dictionary<string, object> dictionary, string stName, ref SvQuestResultData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvQuestResultData();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvQuestResultData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Builds one quest result per list element, in list order. The array length always equals the
    /// list's Count, including zero.
    /// </summary>
    public static void ParseStructArray_SvQuestResultData(Dictionary<string, object> dictionary, string stName, ref SvQuestResultData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            target = new SvQuestResultData[stArray.Count];
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvQuestResultData();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvQuestResultData_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged variant for quest results; each inner list becomes its own row, sized by that list's
    /// Count.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestResultData(Dictionary<string, object> dictionary, string stName, ref SvQuestResultData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvQuestResultData[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvQuestResultData[stArray.Count];
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvQuestResultData();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvQuestResultData_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills a victory condition's three ints: cond_tgt, ship_index and tgt_index. Call order only
    /// affects the order of any log lines ParseInt may add.
    /// </summary>
    private static void ParseStruct_SvVictoryCondition_Core(Dictionary<string, object> dictionary, ref SvVictoryCondition target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "cond_tgt", ref target.cond_tgt, ref stringBuilder);
        ParseInt(dictionary, "ship_index", ref target.ship_index, ref stringBuilder);
        ParseInt(dictionary, "tgt_index", ref target.tgt_index, ref stringBuilder);
    }
    
    /// <summary>
    /// The condition record under stName replaces target; an absent key leaves target as passed and
    /// logs the key name.
    /// </summary>
    public static void ParseStruct_SvVictoryCondition(Dictionary<string, object> dictionary, string stName, ref SvVictoryCondition target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvVictoryCondition();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvVictoryCondition_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// One victory condition per list element. For a list of two records, target becomes a
    /// two-element array, with element 0 from the first record and element 1 from the second.
    /// </summary>
    public static void ParseStructArray_SvVictoryCondition(Dictionary<string, object> dictionary, string stName, ref SvVictoryCondition[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            target = new SvVictoryCondition[stArray.Count];
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvVictoryCondition();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvVictoryCondition_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Outer and inner lengths come from the two list levels, so a list of three empty lists yields
    /// three zero-length rows.
    /// </summary>
    public static void ParseStructArrayArray_SvVictoryCondition(Dictionary<string, object> dictionary, string stName, ref SvVictoryCondition[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvVictoryCondition[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvVictoryCondition[stArray.Count];
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvVictoryCondition();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvVictoryCondition_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills an expedition save snapshot made of four arrays: ship and hero records for each side.
    /// It reuses the ship and hero array wrappers of this class, so each of the four keys is
    /// checked on its own. A missing one logs, for example, "convert error enemy_heroes" while the
    /// other three still parse, and that field keeps whatever the freshly created record held. The
    /// log line carries only the inner key name, not which save-data record it came from.
    /// </summary>
    private static void ParseStruct_SvExpeditionSaveData_Core(Dictionary<string, object> dictionary, ref SvExpeditionSaveData target, ref StringBuilder stringBuilder)
    {
        ParseStructArray_SvExpeditionSaveShip(dictionary, "my_ships", ref target.my_ships, ref stringBuilder);
        ParseStructArray_SvExpeditionSaveHero(dictionary, "my_heroes", ref target.my_heroes, ref stringBuilder);
        ParseStructArray_SvExpeditionSaveShip(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder);
        ParseStructArray_SvExpeditionSaveHero(dictionary, "enemy_heroes", ref target.enemy_heroes, ref stringBuilder);
    }
    
    /// <summary>
    /// Creates a fresh save-data record before Core runs, so any of the four arrays whose key is
    /// absent keeps the new record's default rather than arrays from a previous target.
    /// </summary>
    public static void ParseStruct_SvExpeditionSaveData(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvExpeditionSaveData();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            // Core reads my_ships, my_heroes, enemy_ships and enemy_heroes from stDictionary, so
            // those keys must sit inside the save-data record, not beside it.
            ParseStruct_SvExpeditionSaveData_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Each element of the list under stName must itself be a save-data dictionary containing its
    /// own four ship and hero lists.
    /// </summary>
    public static void ParseStructArray_SvExpeditionSaveData(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            target = new SvExpeditionSaveData[stArray.Count];
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvExpeditionSaveData();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvExpeditionSaveData_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged variant; row i holds one save-data record per element of inner list i, and each
    /// record triggers its own four nested array parses.
    /// </summary>
    public static void ParseStructArrayArray_SvExpeditionSaveData(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvExpeditionSaveData[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvExpeditionSaveData[stArray.Count];
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvExpeditionSaveData();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvExpeditionSaveData_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills one ship snapshot: user_ship_id is read as a long, and basic_facility_hp and
    /// add_facility_hp as two separate int arrays. Nothing here relates their lengths to each
    /// other.
    /// </summary>
    private static void ParseStruct_SvExpeditionSaveShip_Core(Dictionary<string, object> dictionary, ref SvExpeditionSaveShip target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder);
        ParseIntArray(dictionary, "basic_facility_hp", ref target.basic_facility_hp, ref stringBuilder);
        ParseIntArray(dictionary, "add_facility_hp", ref target.add_facility_hp, ref stringBuilder);
    }
    
    /// <summary>
    /// Reached directly only for a single ship under stName; the save-data path uses the array
    /// wrapper below instead.
    /// </summary>
    public static void ParseStruct_SvExpeditionSaveShip(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveShip target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvExpeditionSaveShip();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvExpeditionSaveShip_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// When called from the save-data Core, dictionary is the save-data record and stName is
    /// "my_ships" or "enemy_ships". Each list element becomes one ship snapshot in list order.
    /// </summary>
    public static void ParseStructArray_SvExpeditionSaveShip(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveShip[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            target = new SvExpeditionSaveShip[stArray.Count];
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvExpeditionSaveShip();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvExpeditionSaveShip_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged variant for ship snapshots; row lengths follow the inner lists independently.
    /// </summary>
    public static void ParseStructArrayArray_SvExpeditionSaveShip(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveShip[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvExpeditionSaveShip[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvExpeditionSaveShip[stArray.Count];
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvExpeditionSaveShip();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvExpeditionSaveShip_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills one hero snapshot: user_hero_id is read as a long, and hp, skill and skill_wait as
    /// ints.
    /// </summary>
    private static void ParseStruct_SvExpeditionSaveHero_Core(Dictionary<string, object> dictionary, ref SvExpeditionSaveHero target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "skill", ref target.skill, ref stringBuilder);
        ParseInt(dictionary, "skill_wait", ref target.skill_wait, ref stringBuilder);
    }
    
    /// <summary>
    /// The hero record under stName replaces target; a missing key logs the key name and changes
    /// nothing.
    /// </summary>
    public static void ParseStruct_SvExpeditionSaveHero(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveHero target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvExpeditionSaveHero();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvExpeditionSaveHero_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// When called from the save-data Core, stName is "my_heroes" or "enemy_heroes". A side listed
    /// with zero heroes gives a zero-length array, while an absent key leaves the field at the
    /// record's default.
    /// </summary>
    public static void ParseStructArray_SvExpeditionSaveHero(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveHero[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            target = new SvExpeditionSaveHero[stArray.Count];
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvExpeditionSaveHero();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvExpeditionSaveHero_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged variant for hero snapshots; the outer list must hold lists and the inner lists must
    /// hold hero dictionaries.
    /// </summary>
    public static void ParseStructArrayArray_SvExpeditionSaveHero(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveHero[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvExpeditionSaveHero[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvExpeditionSaveHero[stArray.Count];
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvExpeditionSaveHero();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvExpeditionSaveHero_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// SvExpedition carries only available_reset_num, so its wrappers below differ from the others
    /// only in the record type.
    /// </summary>
    private static void ParseStruct_SvExpedition_Core(Dictionary<string, object> dictionary, ref SvExpedition target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "available_reset_num", ref target.available_reset_num, ref stringBuilder);
    }
    
    /// <summary>
    /// Replaces target with a new record holding available_reset_num when stName is present;
    /// otherwise target stays unchanged and one error line is logged.
    /// </summary>
    public static void ParseStruct_SvExpedition(Dictionary<string, object> dictionary, string stName, ref SvExpedition target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvExpedition();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvExpedition_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// One expedition record per list element, each filled with its own available_reset_num.
    /// </summary>
    public static void ParseStructArray_SvExpedition(Dictionary<string, object> dictionary, string stName, ref SvExpedition[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArray = (List<object>)dictionary[stName];
            target = new SvExpedition[stArray.Count];
            int index = 0;
            foreach (object obj in stArray)
            {
                target[index] = new SvExpedition();
                Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
                ParseStruct_SvExpedition_Core(stDictionary, ref target[index], ref stringBuilder);

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Jagged variant for expedition records; each inner list becomes one row sized by its own
    /// Count.
    /// </summary>
    public static void ParseStructArrayArray_SvExpedition(Dictionary<string, object> dictionary, string stName, ref SvExpedition[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> stArrayArray = (List<object>)dictionary[stName];
            target = new SvExpedition[stArrayArray.Count][];
            int index = 0;
            foreach (object obj in stArrayArray)
            {
                List<object> stArray = (List<object>)obj;
                target[index] = new SvExpedition[stArray.Count];
                int index2 = 0;
                foreach (object obj2 in stArray)
                {
                    target[index][index2] = new SvExpedition();
                    Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
                    ParseStruct_SvExpedition_Core(stDictionary, ref target[index][index2], ref stringBuilder);

                    index2 += 1;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    /// Fills a special quest record: id and trigger_quest_id as ints, drama_name through
    /// ParseString, and quest_ids as an int array.
    /// </summary>
    private static void ParseStruct_SvQuestSpecial_Core(Dictionary<string, object> dictionary, ref SvQuestSpecial target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "drama_name", ref target.drama_name, ref stringBuilder);
        ParseInt(dictionary, "trigger_quest_id", ref target.trigger_quest_id, ref stringBuilder);
        ParseIntArray(dictionary, "quest_ids", ref target.quest_ids, ref stringBuilder);
    }
    
    /// <summary>
    /// SvQuestSpecial is handled here as a single record under stName, with the same
    /// reset-then-fill steps and the same "convert error" line when the key is absent.
    /// </summary>
    public static void ParseStruct_SvQuestSpecial(Dictionary<string, object> dictionary, string stName, ref SvQuestSpecial target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvQuestSpecial();
            Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

            ParseStruct_SvQuestSpecial_Core(stDictionary, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
