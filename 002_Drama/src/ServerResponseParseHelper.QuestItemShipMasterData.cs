/*
 * Converts decoded JSON, in the nested Dictionary<string,object> and List<object> shape that
 * MiniJSON produces, into typed records for crew growth and rarity types, unit types, unit selling
 * data, quests, items and ships. Each record type has a private Core method that reads its fields
 * by key through the shared ParseInt, ParseFloat, ParseLong, ParseString and ParseIntArray
 * helpers. Public wrappers find a named key in a parent object and build a single record, an
 * array, a jagged array or an id-keyed dictionary from it. Quests embed item arrays, ships embed
 * level arrays and rarity types embed rarity arrays, so one call walks the whole subtree. Every
 * call shares one StringBuilder that collects "convert error" lines for missing keys, while a
 * value of the wrong shape throws a cast exception.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using MiniJSON;

public partial class ServerResponseParseHelper {

    // SvCrewGrowthType
    public static void ParseStructArray_SvCrewGrowthTypeData( Dictionary<string,object> dictionary, string stName, ref SvCrewGrowthTypeData[] target, ref StringBuilder stringBuilder )
    {
        // Only the presence of the key is checked here. A key that is present but holds another
        // kind of value passes this test and fails at the cast below. When the key is missing,
        // target is not touched, so the caller's earlier array or null survives and only the error
        // line records the miss.
        if( dictionary.ContainsKey(stName) )
        {
            // This explicit cast needs exactly a List<object>. A JSON object or number throws
            // InvalidCastException. A JSON null casts to null, and then Count throws
            // NullReferenceException. Neither exception is caught here or written to the builder.
            List<object> conversionList = (List<object>)dictionary[stName];
            // The new array is written to the caller's ref before any element is parsed. If a
            // later element throws, the caller keeps a partly filled array whose remaining slots
            // hold default values. An empty list gives a zero-length array and adds no error line.
            target = new SvCrewGrowthTypeData[conversionList.Count];
            var index = 0;
            foreach( var child in conversionList )
            {
                // Each slot gets a fresh instance, so Core starts from default field values. Any
                // key missing from this element leaves its field at that default and never picks
                // up a value from another element.
                target[index] = new SvCrewGrowthTypeData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                // Passing the array slot by ref lets Core write the fields straight into the
                // stored element. The single builder is passed on, so errors from every element
                // collect in one log in list order.
                ParseStruct_SvCrewGrowthTypeData_Core( childDictionary, ref target[index], ref stringBuilder );

                // foreach gives no position, so index counts by hand. It always equals the current
                // element's position in conversionList and never goes past Count - 1.
                index++;
            }
        }
        else
        {
            // The message is the fixed prefix plus the key. For example, stName "growth_list"
            // appends "convert error growth_list". Parsing then ends for this key without
            // throwing.
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Jagged variant: the value must be a list of lists of objects. For example, [[a,b],[c]] gives
    /// target.Length 2, target[0].Length 2 and target[1].Length 1. Rows keep their own lengths.
    /// </summary>
    public static void ParseStructArrayArray_SvCrewGrowthTypeData( Dictionary<string,object> dictionary, string stName, ref SvCrewGrowthTypeData[][] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvCrewGrowthTypeData[conversionList.Count][];
            var index = 0;
            foreach( var child in conversionList )
            {
                // Each outer entry must itself be a List<object>. A row that is an object throws,
                // and so does a row that is null (when Count is read). In either case the rows
                // parsed earlier stay filled and the later rows stay null.
                List<object> unitArray = (List<object>) child;
                // Each row array is sized from its own list before its elements are parsed. An
                // empty inner list gives a zero-length row, not null.
                target[index] = new SvCrewGrowthTypeData[unitArray.Count];
                // indexChild is reset for every row, so each row fills from slot 0 no matter how
                // long the earlier rows were.
                var indexChild = 0;
                foreach( var grandChild in unitArray )
                {
                    target[index][indexChild] = new SvCrewGrowthTypeData();
                    Dictionary<string,object> childDictionary = (Dictionary<string,object>) grandChild;
                    // The same builder is passed through both levels, so errors from every cell
                    // land in one log, row by row.
                    ParseStruct_SvCrewGrowthTypeData_Core( childDictionary, ref target[index][indexChild], ref stringBuilder );

                    indexChild++;
                }

                index++;
            }
        }
        else
        {
            // A missing outer key leaves the caller's jagged array unchanged.
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    // SvCrewRarityType
    private static void ParseStruct_SvCrewRarityTypeData_Core( Dictionary<string, object> dictionary, ref SvCrewRarityTypeData target, ref StringBuilder stringBuilder )
    {
        // Core gets the already selected child object, not a key. The wrappers do the lookup and
        // the cast, and the keys below are read directly from that object.
        ParseInt( dictionary, "rarity_type", ref target.rarity_type, ref stringBuilder );
        // The nested array parse writes into the same builder, so its errors appear in the
        // caller's log between this record's other entries.
        ParseStructArray_SvCrewRarityData( dictionary, "rarity", ref target.rarity, ref stringBuilder );
    }
    /// <summary>
    /// Single-record variant: the value under stName must be a JSON object. An array or scalar
    /// there throws at the cast.
    /// </summary>
    public static void ParseStruct_SvCrewRarityTypeData( Dictionary<string,object> dictionary, string stName, ref SvCrewRarityTypeData target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            // The caller's record is replaced only once the key is known to exist. This way no
            // fields from an earlier value carry over into the new parse.
            target = new SvCrewRarityTypeData();
            Dictionary<string,object> childDictionary = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvCrewRarityTypeData_Core( childDictionary, ref target, ref stringBuilder );
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Same flow as the crew growth array parse: the array is sized from the list, and each element
    /// is built fresh and filled by the rarity-type Core.
    /// </summary>
    public static void ParseStructArray_SvCrewRarityTypeData( Dictionary<string,object> dictionary, string stName, ref SvCrewRarityTypeData[] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvCrewRarityTypeData[conversionList.Count];
            var index = 0;
            foreach( var child in conversionList )
            {
                target[index] = new SvCrewRarityTypeData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                // Each element's Core call runs the nested "rarity" array parse in turn, so one
                // missing nested key per element can add one error line per element.
                ParseStruct_SvCrewRarityTypeData_Core( childDictionary, ref target[index], ref stringBuilder );

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Jagged rarity-type variant: the rules on row shape, row length and partial fill on failure
    /// match the crew growth version above.
    /// </summary>
    public static void ParseStructArrayArray_SvCrewRarityTypeData( Dictionary<string,object> dictionary, string stName, ref SvCrewRarityTypeData[][] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvCrewRarityTypeData[conversionList.Count][];
            var index = 0;
            foreach( var child in conversionList )
            {
                List<object> unitArray = (List<object>) child;
                target[index] = new SvCrewRarityTypeData[unitArray.Count];
                var indexChild = 0;
                foreach( var grandChild in unitArray )
                {
                    target[index][indexChild] = new SvCrewRarityTypeData();
                    Dictionary<string,object> childDictionary = (Dictionary<string,object>) grandChild;
                    ParseStruct_SvCrewRarityTypeData_Core( childDictionary, ref target[index][indexChild], ref stringBuilder );

                    indexChild++;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    // SvUnitType
    private static void ParseStruct_SvUnitTypeData_Core( Dictionary<string, object> dictionary, ref SvUnitTypeData target, ref StringBuilder stringBuilder )
    {
        // "id" is read like any other field here. The dictionary variant below uses it as the key
        // only after this Core has finished.
        ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
        ParseString( dictionary, "name", ref target.name, ref stringBuilder );
        ParseInt( dictionary, "speed", ref target.speed, ref stringBuilder );
        // The record's field type decides which helper reads each key. For example, speed goes
        // through ParseInt and mast_speed goes through ParseFloat, so changing a field's type in
        // the record means changing its helper here too.
        ParseFloat( dictionary, "mast_speed", ref target.mast_speed, ref stringBuilder );
        ParseFloat( dictionary, "search_range", ref target.search_range, ref stringBuilder );
        ParseFloat( dictionary, "search_low", ref target.search_low, ref stringBuilder );
        ParseFloat( dictionary, "search_height", ref target.search_height, ref stringBuilder );
        ParseFloat( dictionary, "attack_range", ref target.attack_range, ref stringBuilder );
        ParseFloat( dictionary, "attack_low", ref target.attack_low, ref stringBuilder );
        ParseFloat( dictionary, "attack_height", ref target.attack_height, ref stringBuilder );
        ParseFloat( dictionary, "attack_time", ref target.attack_time, ref stringBuilder );
        ParseFloat( dictionary, "def_range", ref target.def_range, ref stringBuilder );
        ParseFloat( dictionary, "rand_tgt_range", ref target.rand_tgt_range, ref stringBuilder );
    }
    public static void ParseStruct_SvUnitTypeData( Dictionary<string,object> dictionary, string stName, ref SvUnitTypeData target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            // A fresh instance is created only when the key exists, so the caller keeps its old
            // value on a miss.
            target = new SvUnitTypeData();
            Dictionary<string,object> childDictionary = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvUnitTypeData_Core( childDictionary, ref target, ref stringBuilder );
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Array variant for unit types: the result keeps the order of the JSON list, and elements with
    /// duplicate ids are all kept.
    /// </summary>
    public static void ParseStructArray_SvUnitTypeData( Dictionary<string,object> dictionary, string stName, ref SvUnitTypeData[] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvUnitTypeData[conversionList.Count];
            var index = 0;
            foreach( var child in conversionList )
            {
                target[index] = new SvUnitTypeData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvUnitTypeData_Core( childDictionary, ref target[index], ref stringBuilder );

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Jagged unit-type variant, with the same row rules as the jagged methods above.
    /// </summary>
    public static void ParseStructArrayArray_SvUnitTypeData( Dictionary<string,object> dictionary, string stName, ref SvUnitTypeData[][] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvUnitTypeData[conversionList.Count][];
            var index = 0;
            foreach( var child in conversionList )
            {
                List<object> unitArray = (List<object>) child;
                target[index] = new SvUnitTypeData[unitArray.Count];
                var indexChild = 0;
                foreach( var grandChild in unitArray )
                {
                    target[index][indexChild] = new SvUnitTypeData();
                    Dictionary<string,object> childDictionary = (Dictionary<string,object>) grandChild;
                    ParseStruct_SvUnitTypeData_Core( childDictionary, ref target[index][indexChild], ref stringBuilder );

                    indexChild++;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// The list is turned into a map keyed by each record's id. Unlike the array variant, list
    /// order is not kept in the result.
    /// </summary>
    public static void ParseStructDictionary_SvUnitTypeData( Dictionary<string,object> dictionary, string stName, ref Dictionary<int, SvUnitTypeData> target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            // The caller's dictionary is replaced by a new one before any element is parsed. An
            // empty list gives an empty dictionary with no error line.
            target = new Dictionary<int, SvUnitTypeData>();
            var index = 0;
            foreach( var child in conversionList )
            {
                // Each element is parsed into a local first, because its key is not known until
                // Core has read "id".
                SvUnitTypeData structualized = new SvUnitTypeData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvUnitTypeData_Core( childDictionary, ref structualized, ref stringBuilder );
                // The indexer is used instead of Add, so a duplicate id overwrites without
                // throwing. For example, ids 3, 5, 3 give two entries, and key 3 holds the third
                // element. A record without "id" is stored under whatever id its new instance
                // starts with.
                target[structualized.id] = structualized;

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    // SvUnitSellingData
    private static void ParseStruct_SvUnitSellingData_Core( Dictionary<string, object> dictionary, ref SvUnitSellingData target, ref StringBuilder stringBuilder )
    {
        // Selling records hold three ints: an id and two prices.
        ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
        ParseInt( dictionary, "hero_price", ref target.hero_price, ref stringBuilder );
        ParseInt( dictionary, "crew_price", ref target.crew_price, ref stringBuilder );
    }
    public static void ParseStruct_SvUnitSellingData( Dictionary<string,object> dictionary, string stName, ref SvUnitSellingData target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            // On a hit, the caller's record is replaced before its fields are read, so a cast
            // failure afterwards leaves the caller holding a new, unfilled instance.
            target = new SvUnitSellingData();
            Dictionary<string,object> childDictionary = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvUnitSellingData_Core( childDictionary, ref target, ref stringBuilder );
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    public static void ParseStructArray_SvUnitSellingData( Dictionary<string,object> dictionary, string stName, ref SvUnitSellingData[] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            // The array is sized from the list and exposed to the caller at once, with the same
            // partial-fill rule as the other array variants.
            target = new SvUnitSellingData[conversionList.Count];
            var index = 0;
            foreach( var child in conversionList )
            {
                target[index] = new SvUnitSellingData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvUnitSellingData_Core( childDictionary, ref target[index], ref stringBuilder );

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Jagged selling variant: each row is sized from its own inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvUnitSellingData( Dictionary<string,object> dictionary, string stName, ref SvUnitSellingData[][] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvUnitSellingData[conversionList.Count][];
            var index = 0;
            foreach( var child in conversionList )
            {
                List<object> unitArray = (List<object>) child;
                target[index] = new SvUnitSellingData[unitArray.Count];
                var indexChild = 0;
                foreach( var grandChild in unitArray )
                {
                    target[index][indexChild] = new SvUnitSellingData();
                    Dictionary<string,object> childDictionary = (Dictionary<string,object>) grandChild;
                    ParseStruct_SvUnitSellingData_Core( childDictionary, ref target[index][indexChild], ref stringBuilder );

                    indexChild++;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Map of selling records keyed by id, with duplicate ids overwriting earlier ones.
    /// </summary>
    public static void ParseStructDictionary_SvUnitSellingData( Dictionary<string,object> dictionary, string stName, ref Dictionary<int, SvUnitSellingData> target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new Dictionary<int, SvUnitSellingData>();
            var index = 0;
            foreach( var child in conversionList )
            {
                SvUnitSellingData structualized = new SvUnitSellingData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvUnitSellingData_Core( childDictionary, ref structualized, ref stringBuilder );
                // Keying happens after Core has run, so the id stored as the key always matches
                // the record's id field.
                target[structualized.id] = structualized;

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    // SvQuestType
    private static void ParseStruct_SvQuestData_Core( Dictionary<string, object> dictionary, ref SvQuestData target, ref StringBuilder stringBuilder )
    {
        // The quest Core reads every key in order against the same child object. Each missing key
        // adds its own line to the builder, so a wholly empty object produces one line per field
        // read here.
        ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
        ParseInt( dictionary, "area_id", ref target.area_id, ref stringBuilder );
        ParseInt( dictionary, "position_id", ref target.position_id, ref stringBuilder );
        ParseInt( dictionary, "type", ref target.type, ref stringBuilder );
        ParseString( dictionary, "title_text", ref target.title_text, ref stringBuilder );
        ParseString( dictionary, "detail_text", ref target.detail_text, ref stringBuilder );
        ParseString( dictionary, "serif_text", ref target.serif_text, ref stringBuilder );
        ParseInt( dictionary, "rts_id", ref target.rts_id, ref stringBuilder );
        ParseString( dictionary, "name_text", ref target.name_text, ref stringBuilder );
        ParseInt( dictionary, "max_sortie", ref target.max_sortie, ref stringBuilder );
        ParseInt( dictionary, "achive_condition", ref target.achive_condition, ref stringBuilder );
        ParseInt( dictionary, "time_limit", ref target.time_limit, ref stringBuilder );
        ParseInt( dictionary, "potential", ref target.potential, ref stringBuilder );
        ParseString( dictionary, "bg_model", ref target.bg_model, ref stringBuilder );
        ParseString( dictionary, "bgm_name", ref target.bgm_name, ref stringBuilder );
        ParseInt( dictionary, "enemy_atk", ref target.enemy_atk, ref stringBuilder );
        // reward_list uses the item array parse defined later in this file. It must be a list of
        // objects, each holding category, id, num, max and total_num. If the key is missing,
        // "convert error reward_list" is logged and the field keeps whatever the new SvQuestData
        // holds.
        ParseStructArray_SvItemData( dictionary, "reward_list", ref target.reward_list, ref stringBuilder );
        ParseInt( dictionary, "win_gold", ref target.win_gold, ref stringBuilder );
        ParseInt( dictionary, "win_food", ref target.win_food, ref stringBuilder );
        ParseInt( dictionary, "win_gem", ref target.win_gem, ref stringBuilder );
        ParseInt( dictionary, "win_ship", ref target.win_ship, ref stringBuilder );
        ParseInt( dictionary, "win_sp_item_kind", ref target.win_sp_item_kind, ref stringBuilder );
        ParseInt( dictionary, "win_sp_item_id", ref target.win_sp_item_id, ref stringBuilder );
        // win_ship_list is read as an int array, separate from the single win_ship value above.
        ParseIntArray( dictionary, "win_ship_list", ref target.win_ship_list, ref stringBuilder );
        ParseInt( dictionary, "win_landmark", ref target.win_landmark, ref stringBuilder );
        ParseString( dictionary, "start_drama_name", ref target.start_drama_name, ref stringBuilder );
        ParseString( dictionary, "end_drama_name", ref target.end_drama_name, ref stringBuilder );
        ParseInt( dictionary, "activate_condition", ref target.activate_condition, ref stringBuilder );
        ParseInt( dictionary, "activate_parameter", ref target.activate_parameter, ref stringBuilder );
        ParseInt( dictionary, "cultivate_id1", ref target.cultivate_id1, ref stringBuilder );
        ParseInt( dictionary, "cultivate_id2", ref target.cultivate_id2, ref stringBuilder );
        ParseInt( dictionary, "cultivate_id3", ref target.cultivate_id3, ref stringBuilder );
        ParseInt( dictionary, "cultivate_map_id", ref target.cultivate_map_id, ref stringBuilder );
        ParseInt( dictionary, "awaken_hero_personal_id", ref target.awaken_hero_personal_id, ref stringBuilder );
        ParseInt( dictionary, "enable_map_object", ref target.enable_map_object, ref stringBuilder );
        ParseInt( dictionary, "is_repeatable", ref target.is_repeatable, ref stringBuilder );
        // start_time and end_time use ParseLong rather than ParseInt, so the fields can hold
        // values above 2,147,483,647.
        ParseLong( dictionary, "start_time", ref target.start_time, ref stringBuilder );
        ParseLong( dictionary, "end_time", ref target.end_time, ref stringBuilder );
        ParseInt( dictionary, "stamina_cost", ref target.stamina_cost, ref stringBuilder );
        ParseInt( dictionary, "gold_ship_num", ref target.gold_ship_num, ref stringBuilder );
        ParseInt( dictionary, "food_ship_num", ref target.food_ship_num, ref stringBuilder );
        ParseInt( dictionary, "req_cp_continue", ref target.req_cp_continue, ref stringBuilder );
        ParseInt( dictionary, "req_cp_recovery", ref target.req_cp_recovery, ref stringBuilder );
        ParseInt( dictionary, "enemy_giveup", ref target.enemy_giveup, ref stringBuilder );
    }
    public static void ParseStruct_SvQuestData( Dictionary<string,object> dictionary, string stName, ref SvQuestData target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            // The caller's quest is replaced only when the key exists. A nested reward_list
            // problem is still logged through the same builder.
            target = new SvQuestData();
            Dictionary<string,object> childDictionary = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvQuestData_Core( childDictionary, ref target, ref stringBuilder );
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Array variant for quests: order follows the JSON list, and each element gets its own
    /// reward_list array.
    /// </summary>
    public static void ParseStructArray_SvQuestData( Dictionary<string,object> dictionary, string stName, ref SvQuestData[] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvQuestData[conversionList.Count];
            var index = 0;
            foreach( var child in conversionList )
            {
                target[index] = new SvQuestData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvQuestData_Core( childDictionary, ref target[index], ref stringBuilder );

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Jagged quest variant, with the same row and partial-fill rules as the other jagged methods.
    /// </summary>
    public static void ParseStructArrayArray_SvQuestData( Dictionary<string,object> dictionary, string stName, ref SvQuestData[][] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvQuestData[conversionList.Count][];
            var index = 0;
            foreach( var child in conversionList )
            {
                List<object> unitArray = (List<object>) child;
                target[index] = new SvQuestData[unitArray.Count];
                var indexChild = 0;
                foreach( var grandChild in unitArray )
                {
                    target[index][indexChild] = new SvQuestData();
                    Dictionary<string,object> childDictionary = (Dictionary<string,object>) grandChild;
                    ParseStruct_SvQuestData_Core( childDictionary, ref target[index][indexChild], ref stringBuilder );

                    indexChild++;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Map of quests keyed by id. The last entry with a given id wins, and list order is lost.
    /// </summary>
    public static void ParseStructDictionary_SvQuestData( Dictionary<string,object> dictionary, string stName, ref Dictionary<int, SvQuestData> target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new Dictionary<int, SvQuestData>();
            var index = 0;
            foreach( var child in conversionList )
            {
                // Each quest is parsed into a fresh local, so an element's nested reward_list
                // never shares an array with another element's.
                SvQuestData structualized = new SvQuestData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvQuestData_Core( childDictionary, ref structualized, ref stringBuilder );
                // Insertion happens only after Core returns. An element that throws partway
                // through is therefore never added, although elements before it already are.
                target[structualized.id] = structualized;

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    // SvItemType
    private static void ParseStruct_SvItemData_Core( Dictionary<string, object> dictionary, ref SvItemData target, ref StringBuilder stringBuilder )
    {
        // Item records have five ints. The same Core serves both the standalone item parses and
        // quest reward_list entries.
        ParseInt( dictionary, "category", ref target.category, ref stringBuilder );
        ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
        ParseInt( dictionary, "num", ref target.num, ref stringBuilder );
        ParseInt( dictionary, "max", ref target.max, ref stringBuilder );
        ParseInt( dictionary, "total_num", ref target.total_num, ref stringBuilder );
    }
    public static void ParseStruct_SvItemData( Dictionary<string,object> dictionary, string stName, ref SvItemData target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            // On a hit, the caller's item is replaced with a fresh instance before its fields are
            // read.
            target = new SvItemData();
            Dictionary<string,object> childDictionary = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvItemData_Core( childDictionary, ref target, ref stringBuilder );
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// This array parse is the one that quest Core calls for reward_list, so a change here changes
    /// how quests are read too.
    /// </summary>
    public static void ParseStructArray_SvItemData( Dictionary<string,object> dictionary, string stName, ref SvItemData[] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvItemData[conversionList.Count];
            var index = 0;
            foreach( var child in conversionList )
            {
                target[index] = new SvItemData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvItemData_Core( childDictionary, ref target[index], ref stringBuilder );

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Jagged item variant: each row is sized from its own inner list, and an empty row gives a
    /// zero-length array.
    /// </summary>
    public static void ParseStructArrayArray_SvItemData( Dictionary<string,object> dictionary, string stName, ref SvItemData[][] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            target = new SvItemData[conversionList.Count][];
            var index = 0;
            foreach( var child in conversionList )
            {
                List<object> unitArray = (List<object>) child;
                target[index] = new SvItemData[unitArray.Count];
                var indexChild = 0;
                foreach( var grandChild in unitArray )
                {
                    target[index][indexChild] = new SvItemData();
                    Dictionary<string,object> childDictionary = (Dictionary<string,object>) grandChild;
                    ParseStruct_SvItemData_Core( childDictionary, ref target[index][indexChild], ref stringBuilder );

                    indexChild++;
                }

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }

    // SvShipType
    private static void ParseStruct_SvShipData_Core( Dictionary<string, object> dictionary, ref SvShipData target, ref StringBuilder stringBuilder )
    {
        // Ship Core reads ints, one float, a name, two int arrays and a nested level array, all
        // against the same child object.
        ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
        ParseInt( dictionary, "mass", ref target.mass, ref stringBuilder );
        ParseInt( dictionary, "speed", ref target.speed, ref stringBuilder );
        ParseFloat( dictionary, "bounciness", ref target.bounciness, ref stringBuilder );
        ParseString( dictionary, "ship_name", ref target.ship_name, ref stringBuilder );
        // level_max and num_max are read as int arrays, separate from the nested level records
        // read two lines below.
        ParseIntArray( dictionary, "level_max", ref target.level_max, ref stringBuilder );
        ParseIntArray( dictionary, "num_max", ref target.num_max, ref stringBuilder );
        // Ship levels come from a nested array parse that shares this builder, so a missing
        // "level" key is logged among this ship's other entries.
        ParseStructArray_SvShipLevelData( dictionary, "level", ref target.level, ref stringBuilder );
        ParseInt( dictionary, "color", ref target.color, ref stringBuilder );
    }
    public static void ParseStruct_SvShipData( Dictionary<string,object> dictionary, string stName, ref SvShipData target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            // The caller's ship is replaced only when the key exists, and only after that is the
            // cast to an object attempted.
            target = new SvShipData();
            Dictionary<string,object> childDictionary = (Dictionary<string,object>) dictionary[stName];
            ParseStruct_SvShipData_Core( childDictionary, ref target, ref stringBuilder );
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
    /// <summary>
    /// Array variant for ships: each element is a fresh instance filled by the ship Core, including
    /// its nested level array.
    /// </summary>
    public static void ParseStructArray_SvShipData( Dictionary<string,object> dictionary, string stName, ref SvShipData[] target, ref StringBuilder stringBuilder )
    {
        if( dictionary.ContainsKey(stName) )
        {
            List<object> conversionList = (List<object>)dictionary[stName];
            // An empty ship list gives a zero-length array and no error line. A non-list value
            // throws before this line assigns anything.
            target = new SvShipData[conversionList.Count];
            var index = 0;
            foreach( var child in conversionList )
            {
                target[index] = new SvShipData();
                Dictionary<string,object> childDictionary = (Dictionary<string,object>) child;
                ParseStruct_SvShipData_Core( childDictionary, ref target[index], ref stringBuilder );

                index++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName );
        }
    }
}
