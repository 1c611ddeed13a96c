/*
 * Converts a decoded server response, held as nested Dictionary<string, object> and List<object>
 * values, into typed Sv records for rotation banners, training and resource-ticket items,
 * rankings, daily missions, friend profiles and summaries, gacha packs and gacha banners. Each
 * record type has a private _Core method that copies named keys into fields through the shared
 * ParseInt, ParseString, ParseLong and ParseFloat helpers. Public wrappers find a single object, a
 * list or a list of lists under a key, allocate the target and call the _Core method once per
 * element. When a wrapper's own key is absent it does not throw: it appends "convert error " plus
 * the key to the caller's StringBuilder and leaves the target as it was, so the builder collects
 * one line per absent key. Values of the wrong shape make the casts throw InvalidCastException
 * instead.
 */
using System.Collections.Generic;
using System.Text;
 
public partial class ServerResponseParseHelper{
    /// <summary>
    /// Builds a jagged array from a list of lists under stName. With [[a, b], []] the result has
    /// length 2, target[0] holds two parsed banners and target[1] is a zero-length array rather
    /// than null. Order in both levels follows the source lists, and each element is filled by
    /// ParseStruct_SvRotationBanner_Core.
    /// </summary>
    public static void ParseStructArrayArray_SvRotationBanner(Dictionary<string,object> dictionary, string stName, ref SvRotationBanner[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            // A null value under the key passes this cast and then fails on array.Count with
            // NullReferenceException. Any value that is not a List<object> throws
            // InvalidCastException here.
            var array = (List<object>)dictionary[stName];
            // The target is replaced before any element is parsed. Because it is a ref parameter,
            // the caller already sees the new array, so an exception on a later element leaves the
            // slots after that point at their array default.
            target = new SvRotationBanner[array.Count][];

            // List enumeration gives no index, so target_index counts the foreach position. It
            // stays below array.Count because the array was sized from this same list.
            int target_index = 0;
            foreach(var v in array){
                // Every outer element must itself be a List<object>; a dictionary at this level
                // throws InvalidCastException.
                var l = (List<object>)v;
                // Each inner array is sized from its own list, so rows can differ in length.
                target[target_index] = new SvRotationBanner[l.Count];
                int target_index_2 = 0;
                foreach(var v2 in l){
                    // The slot gets a new instance before the _Core call, which writes into it
                    // through the ref array slot. Fields whose keys are absent from this element
                    // therefore keep default values.
                    target[target_index][target_index_2] = new SvRotationBanner();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvRotationBanner_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            // The key is missing. Nothing is thrown, and target keeps whatever the caller passed
            // in, including null; this line is the only record of the miss.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Copies nine keys into an existing SvItemTrainingData passed by ref, so the caller's variable
    /// or array slot is updated in place. Each call reads only its own key. The order therefore
    /// matters only for the order in which any messages reach stringBuilder, and for which fields
    /// are already set if a later call throws.
    /// </summary>
    private static void ParseStruct_SvItemTrainingData_Core(Dictionary<string,object> dictionary, ref SvItemTrainingData target, ref StringBuilder stringBuilder){
        ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
        ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
        ParseString(dictionary, "flavor", ref target.flavor, ref stringBuilder);
        ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
        ParseInt(dictionary, "effect_val", ref target.effect_val, ref stringBuilder);
        ParseString(dictionary, "icon_s_name", ref target.icon_s_name, ref stringBuilder);
        ParseString(dictionary, "icon_ll_name", ref target.icon_ll_name, ref stringBuilder);
    }
    /// <summary>
    /// Single-object form. It looks up stName, requires that value to be a Dictionary&lt;string,
    /// object&gt;, and replaces target with a new instance filled by the _Core method.
    /// </summary>
    public static void ParseStruct_SvItemTrainingData(Dictionary<string,object> dictionary, string stName, ref SvItemTrainingData target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            // Target is reset before the cast on the next line. If the value has the wrong type,
            // the exception comes after the caller's target was already replaced.
            target = new SvItemTrainingData();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvItemTrainingData_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List form. The result has exactly array.Count elements in list order. An empty list gives a
    /// zero-length array and adds no message. A missing key differs from this: target is left
    /// unchanged and a line is logged.
    /// </summary>
    public static void ParseStructArray_SvItemTrainingData(Dictionary<string,object> dictionary, string stName, ref SvItemTrainingData[] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvItemTrainingData[array.Count];

            int target_index = 0;
            foreach(var v in array){
                // Each slot gets its own new instance, so elements never share state, and a key
                // absent from one element leaves only that element's field at its default.
                target[target_index] = new SvItemTrainingData();
                var inner_dictionary = (Dictionary<string, object>)v;
                // Passing target[target_index] by ref lets the _Core method write straight into
                // the array slot instead of into a copy.
                ParseStruct_SvItemTrainingData_Core(inner_dictionary,ref target[target_index], ref stringBuilder);
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Same two-level walk as the rotation-banner version. [[x], [y, z]] gives target.Length 2,
    /// target[0].Length 1 and target[1].Length 2, with each element filled by
    /// ParseStruct_SvItemTrainingData_Core.
    /// </summary>
    public static void ParseStructArrayArray_SvItemTrainingData(Dictionary<string,object> dictionary, string stName, ref SvItemTrainingData[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvItemTrainingData[array.Count][];

            int target_index = 0;
            foreach(var v in array){
                var l = (List<object>)v;
                target[target_index] = new SvItemTrainingData[l.Count];
                // The inner counter restarts at zero for every row, so each row is indexed from
                // its own start.
                int target_index_2 = 0;
                foreach(var v2 in l){
                    target[target_index][target_index_2] = new SvItemTrainingData();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvItemTrainingData_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Reads only item_category, item_id, name, explanation and resource_val. Keys that belong to
    /// training items, such as rarity or the icon names, are never looked up, so any such keys in
    /// the source dictionary are ignored.
    /// </summary>
    private static void ParseStruct_SvItemResourceTicketData_Core(Dictionary<string,object> dictionary, ref SvItemResourceTicketData target, ref StringBuilder stringBuilder){
        ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
        ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
        ParseInt(dictionary, "resource_val", ref target.resource_val, ref stringBuilder);
    }
    /// <summary>
    /// Replaces target with a new SvItemResourceTicketData and fills it from the nested dictionary
    /// under stName. A missing key only appends the error line.
    /// </summary>
    public static void ParseStruct_SvItemResourceTicketData(Dictionary<string,object> dictionary, string stName, ref SvItemResourceTicketData target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            target = new SvItemResourceTicketData();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvItemResourceTicketData_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// One SvItemResourceTicketData per list entry, in list order. An empty list yields an empty
    /// array, not null.
    /// </summary>
    public static void ParseStructArray_SvItemResourceTicketData(Dictionary<string,object> dictionary, string stName, ref SvItemResourceTicketData[] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvItemResourceTicketData[array.Count];

            int target_index = 0;
            foreach(var v in array){
                target[target_index] = new SvItemResourceTicketData();
                var inner_dictionary = (Dictionary<string, object>)v;
                ParseStruct_SvItemResourceTicketData_Core(inner_dictionary,ref target[target_index], ref stringBuilder);
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Two-level variant for resource tickets. The outer list length sets target.Length, and each
    /// inner list sets its row's length.
    /// </summary>
    public static void ParseStructArrayArray_SvItemResourceTicketData(Dictionary<string,object> dictionary, string stName, ref SvItemResourceTicketData[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvItemResourceTicketData[array.Count][];

            int target_index = 0;
            foreach(var v in array){
                var l = (List<object>)v;
                target[target_index] = new SvItemResourceTicketData[l.Count];
                int target_index_2 = 0;
                foreach(var v2 in l){
                    target[target_index][target_index_2] = new SvItemResourceTicketData();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvItemResourceTicketData_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// The start and end values go through ParseLong, giving them 64-bit fields; the ids and
    /// ct_type/ct_id values use ParseInt.
    /// </summary>
    private static void ParseStruct_SvRankingData_Core(Dictionary<string,object> dictionary, ref SvRankingData target, ref StringBuilder stringBuilder){
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "ct_type", ref target.ct_type, ref stringBuilder);
        ParseInt(dictionary, "ct_id", ref target.ct_id, ref stringBuilder);
        ParseLong(dictionary, "start", ref target.start, ref stringBuilder);
        ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
    }
    /// <summary>
    /// Resets target to a new SvRankingData only when stName is present. Otherwise target keeps the
    /// caller's value and the miss is logged.
    /// </summary>
    public static void ParseStruct_SvRankingData(Dictionary<string,object> dictionary, string stName, ref SvRankingData target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            target = new SvRankingData();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvRankingData_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Fills one SvRankingData per dictionary in the list under stName. The element index matches
    /// the list position.
    /// </summary>
    public static void ParseStructArray_SvRankingData(Dictionary<string,object> dictionary, string stName, ref SvRankingData[] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvRankingData[array.Count];

            int target_index = 0;
            foreach(var v in array){
                target[target_index] = new SvRankingData();
                var inner_dictionary = (Dictionary<string, object>)v;
                ParseStruct_SvRankingData_Core(inner_dictionary,ref target[target_index], ref stringBuilder);
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged ranking array. Each inner list must contain dictionaries, and each becomes one
    /// SvRankingData.
    /// </summary>
    public static void ParseStructArrayArray_SvRankingData(Dictionary<string,object> dictionary, string stName, ref SvRankingData[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvRankingData[array.Count][];

            int target_index = 0;
            foreach(var v in array){
                var l = (List<object>)v;
                target[target_index] = new SvRankingData[l.Count];
                int target_index_2 = 0;
                foreach(var v2 in l){
                    target[target_index][target_index_2] = new SvRankingData();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvRankingData_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Mixes scalar fields with a nested list. reward_list is handed, together with this mission's
    /// own dictionary, to ParseStructArray_SvItemData, so rewards are read from a list inside each
    /// mission entry. The string fields after it are read only if that call returns without
    /// throwing.
    /// </summary>
    private static void ParseStruct_SvDailyMission_Core(Dictionary<string,object> dictionary, ref SvDailyMission target, ref StringBuilder stringBuilder){
        ParseInt(dictionary, "mission_id", ref target.mission_id, ref stringBuilder);
        ParseInt(dictionary, "max_val", ref target.max_val, ref stringBuilder);
        ParseInt(dictionary, "val", ref target.val, ref stringBuilder);
        ParseInt(dictionary, "is_received", ref target.is_received, ref stringBuilder);
        ParseInt(dictionary, "is_completed", ref target.is_completed, ref stringBuilder);
        // Passing target.reward_list by ref lets the helper assign a new array straight into the
        // mission's field.
        ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
        ParseString(dictionary, "title_text", ref target.title_text, ref stringBuilder);
        ParseString(dictionary, "explain_text", ref target.explain_text, ref stringBuilder);
    }
    /// <summary>
    /// Single mission under stName. The new SvDailyMission is created before the nested reward list
    /// is parsed into it.
    /// </summary>
    public static void ParseStruct_SvDailyMission(Dictionary<string,object> dictionary, string stName, ref SvDailyMission target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            target = new SvDailyMission();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvDailyMission_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// One SvDailyMission per list entry. Each entry carries its own reward_list, so the parse goes
    /// three levels deep: missions, then rewards, then reward fields.
    /// </summary>
    public static void ParseStructArray_SvDailyMission(Dictionary<string,object> dictionary, string stName, ref SvDailyMission[] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvDailyMission[array.Count];

            int target_index = 0;
            foreach(var v in array){
                target[target_index] = new SvDailyMission();
                var inner_dictionary = (Dictionary<string, object>)v;
                ParseStruct_SvDailyMission_Core(inner_dictionary,ref target[target_index], ref stringBuilder);
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Two-level mission array. Every mission in every row is parsed through the same _Core method,
    /// including its nested reward list.
    /// </summary>
    public static void ParseStructArrayArray_SvDailyMission(Dictionary<string,object> dictionary, string stName, ref SvDailyMission[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvDailyMission[array.Count][];

            int target_index = 0;
            foreach(var v in array){
                var l = (List<object>)v;
                target[target_index] = new SvDailyMission[l.Count];
                int target_index_2 = 0;
                foreach(var v2 in l){
                    target[target_index][target_index_2] = new SvDailyMission();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvDailyMission_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Reads seventeen keys. last_play_time and share_quest_limit_time use ParseLong; the rest use
    /// ParseInt, except name, which uses ParseString.
    /// </summary>
    private static void ParseStruct_SvFriendProfileData_Core(Dictionary<string,object> dictionary, ref SvFriendProfileData target, ref StringBuilder stringBuilder){
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
        ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
        ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
        ParseInt(dictionary, "hero_hp", ref target.hero_hp, ref stringBuilder);
        ParseInt(dictionary, "hero_atk", ref target.hero_atk, ref stringBuilder);
        ParseInt(dictionary, "hero_cannon_skill", ref target.hero_cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "hero_cannon_interval", ref target.hero_cannon_interval, ref stringBuilder);
        // This is one of the two values in this record read as long rather than int.
        ParseLong(dictionary, "last_play_time", ref target.last_play_time, ref stringBuilder);
        ParseInt(dictionary, "status", ref target.status, ref stringBuilder);
        ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
        ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
        ParseInt(dictionary, "share_quest_position_id", ref target.share_quest_position_id, ref stringBuilder);
        ParseLong(dictionary, "share_quest_limit_time", ref target.share_quest_limit_time, ref stringBuilder);
    }
    /// <summary>
    /// Creates a new SvFriendProfileData only when stName exists, then fills it from the nested
    /// dictionary.
    /// </summary>
    public static void ParseStruct_SvFriendProfileData(Dictionary<string,object> dictionary, string stName, ref SvFriendProfileData target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            target = new SvFriendProfileData();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvFriendProfileData_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Array of friend profiles in list order. An empty list under the key gives a zero-length
    /// array and no error line.
    /// </summary>
    public static void ParseStructArray_SvFriendProfileData(Dictionary<string,object> dictionary, string stName, ref SvFriendProfileData[] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvFriendProfileData[array.Count];

            int target_index = 0;
            foreach(var v in array){
                target[target_index] = new SvFriendProfileData();
                var inner_dictionary = (Dictionary<string, object>)v;
                ParseStruct_SvFriendProfileData_Core(inner_dictionary,ref target[target_index], ref stringBuilder);
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged profile array. target[i][j] comes from element j of the i-th inner list.
    /// </summary>
    public static void ParseStructArrayArray_SvFriendProfileData(Dictionary<string,object> dictionary, string stName, ref SvFriendProfileData[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvFriendProfileData[array.Count][];

            int target_index = 0;
            foreach(var v in array){
                var l = (List<object>)v;
                target[target_index] = new SvFriendProfileData[l.Count];
                int target_index_2 = 0;
                foreach(var v2 in l){
                    target[target_index][target_index_2] = new SvFriendProfileData();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvFriendProfileData_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Copies the two counts friend_num and friend_num_max; nothing else is read from the
    /// dictionary.
    /// </summary>
    private static void ParseStruct_SvFriendSummaryData_Core(Dictionary<string,object> dictionary, ref SvFriendSummaryData target, ref StringBuilder stringBuilder){
        ParseInt(dictionary, "friend_num", ref target.friend_num, ref stringBuilder);
        ParseInt(dictionary, "friend_num_max", ref target.friend_num_max, ref stringBuilder);
    }
    /// <summary>
    /// Wraps the two-field summary. When stName is missing, target is untouched and the error line
    /// is appended.
    /// </summary>
    public static void ParseStruct_SvFriendSummaryData(Dictionary<string,object> dictionary, string stName, ref SvFriendSummaryData target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            target = new SvFriendSummaryData();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvFriendSummaryData_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// List form for summaries, sized from the source list before any element is read.
    /// </summary>
    public static void ParseStructArray_SvFriendSummaryData(Dictionary<string,object> dictionary, string stName, ref SvFriendSummaryData[] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvFriendSummaryData[array.Count];

            int target_index = 0;
            foreach(var v in array){
                target[target_index] = new SvFriendSummaryData();
                var inner_dictionary = (Dictionary<string, object>)v;
                ParseStruct_SvFriendSummaryData_Core(inner_dictionary,ref target[target_index], ref stringBuilder);
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Two-level summary array, built by the same walk as the other ArrayArray wrappers in this
    /// class.
    /// </summary>
    public static void ParseStructArrayArray_SvFriendSummaryData(Dictionary<string,object> dictionary, string stName, ref SvFriendSummaryData[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvFriendSummaryData[array.Count][];

            int target_index = 0;
            foreach(var v in array){
                var l = (List<object>)v;
                target[target_index] = new SvFriendSummaryData[l.Count];
                int target_index_2 = 0;
                foreach(var v2 in l){
                    target[target_index][target_index_2] = new SvFriendSummaryData();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvFriendSummaryData_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// The largest record here. Besides scalars it fills banner through ParseStruct_SvGachaBanner,
    /// two states through ParseStruct_SvGachaState, and a lineup list through
    /// ParseStructArray_SvGachaLineup. Each of these calls gets this pack's dictionary plus its own
    /// key, so one missing sub-object does not stop the remaining fields from being read.
    /// </summary>
    private static void ParseStruct_SvGachaPack_Core(Dictionary<string,object> dictionary, ref SvGachaPack target, ref StringBuilder stringBuilder){
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        // A pack without a banner key gets one "convert error banner" line from
        // ParseStruct_SvGachaBanner, and target.banner keeps the value the new pack started with.
        ParseStruct_SvGachaBanner(dictionary, "banner", ref target.banner, ref stringBuilder);
        // state_1 and state_2 share one parser and differ only in the key passed.
        ParseStruct_SvGachaState(dictionary, "state_1", ref target.state_1, ref stringBuilder);
        ParseStruct_SvGachaState(dictionary, "state_2", ref target.state_2, ref stringBuilder);
        ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
        ParseString(dictionary, "message", ref target.message, ref stringBuilder);
        ParseString(dictionary, "term_message", ref target.term_message, ref stringBuilder);
        ParseInt(dictionary, "disp_status", ref target.disp_status, ref stringBuilder);
        ParseInt(dictionary, "release_area", ref target.release_area, ref stringBuilder);
        ParseInt(dictionary, "ticket_num", ref target.ticket_num, ref stringBuilder);
        ParseInt(dictionary, "is_ticket_only", ref target.is_ticket_only, ref stringBuilder);
        ParseInt(dictionary, "has_matome", ref target.has_matome, ref stringBuilder);
        ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
        ParseInt(dictionary, "gacha_type", ref target.gacha_type, ref stringBuilder);
        ParseInt(dictionary, "tab_type", ref target.tab_type, ref stringBuilder);
        ParseInt(dictionary, "group_gacha_id", ref target.group_gacha_id, ref stringBuilder);
        ParseInt(dictionary, "group_enable_id", ref target.group_enable_id, ref stringBuilder);
        ParseInt(dictionary, "limit_count", ref target.limit_count, ref stringBuilder);
        ParseInt(dictionary, "left_count", ref target.left_count, ref stringBuilder);
        // The five rate values are read as float through ParseFloat, unlike the int-typed counts
        // and ids above.
        ParseFloat(dictionary, "rate_1", ref target.rate_1, ref stringBuilder);
        ParseFloat(dictionary, "rate_2", ref target.rate_2, ref stringBuilder);
        ParseFloat(dictionary, "rate_3", ref target.rate_3, ref stringBuilder);
        ParseFloat(dictionary, "rate_4", ref target.rate_4, ref stringBuilder);
        ParseFloat(dictionary, "rate_5", ref target.rate_5, ref stringBuilder);
        // The lineup is a nested list. Because it is read last, every scalar and sub-object field
        // is already set if this call throws.
        ParseStructArray_SvGachaLineup(dictionary, "lineup_list", ref target.lineup_list, ref stringBuilder);
    }
    /// <summary>
    /// Single pack under stName. A new SvGachaPack is created first, so its nested banner, states
    /// and lineup start from default values.
    /// </summary>
    public static void ParseStruct_SvGachaPack(Dictionary<string,object> dictionary, string stName, ref SvGachaPack target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            target = new SvGachaPack();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvGachaPack_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// One SvGachaPack per list entry. Each entry's nested banner, states and lineup are parsed
    /// before the loop moves to the next entry.
    /// </summary>
    public static void ParseStructArray_SvGachaPack(Dictionary<string,object> dictionary, string stName, ref SvGachaPack[] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvGachaPack[array.Count];

            int target_index = 0;
            foreach(var v in array){
                target[target_index] = new SvGachaPack();
                var inner_dictionary = (Dictionary<string, object>)v;
                ParseStruct_SvGachaPack_Core(inner_dictionary,ref target[target_index], ref stringBuilder);
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Jagged pack array. The row and column order follow the outer and inner lists.
    /// </summary>
    public static void ParseStructArrayArray_SvGachaPack(Dictionary<string,object> dictionary, string stName, ref SvGachaPack[][] target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            var array = (List<object>)dictionary[stName];
            target = new SvGachaPack[array.Count][];

            int target_index = 0;
            foreach(var v in array){
                var l = (List<object>)v;
                target[target_index] = new SvGachaPack[l.Count];
                int target_index_2 = 0;
                foreach(var v2 in l){
                    target[target_index][target_index_2] = new SvGachaPack();
                    var inner_dictionary = (Dictionary<string, object>)v2;
                    ParseStruct_SvGachaPack_Core(inner_dictionary,ref target[target_index][target_index_2], ref stringBuilder);
                    target_index_2++;
                }
                target_index++;
            }
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
    /// <summary>
    /// Copies seven image-name strings: img_top, img_bg and img_1 through img_5.
    /// </summary>
    private static void ParseStruct_SvGachaBanner_Core(Dictionary<string,object> dictionary, ref SvGachaBanner target, ref StringBuilder stringBuilder){
        ParseString(dictionary, "img_top", ref target.img_top, ref stringBuilder);
        ParseString(dictionary, "img_bg", ref target.img_bg, ref stringBuilder);
        ParseString(dictionary, "img_1", ref target.img_1, ref stringBuilder);
        ParseString(dictionary, "img_2", ref target.img_2, ref stringBuilder);
        ParseString(dictionary, "img_3", ref target.img_3, ref stringBuilder);
        ParseString(dictionary, "img_4", ref target.img_4, ref stringBuilder);
        ParseString(dictionary, "img_5", ref target.img_5, ref stringBuilder);
    }
    /// <summary>
    /// Called from ParseStruct_SvGachaPack_Core with the key "banner". If the key exists, target is
    /// replaced with a new SvGachaBanner. If not, the error line is appended and target stays as it
    /// was.
    /// </summary>
    public static void ParseStruct_SvGachaBanner(Dictionary<string,object> dictionary, string stName, ref SvGachaBanner target, ref StringBuilder stringBuilder){
        if(dictionary.ContainsKey(stName)){
            target = new SvGachaBanner();
            var inner_dictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvGachaBanner_Core(inner_dictionary,ref target, ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
