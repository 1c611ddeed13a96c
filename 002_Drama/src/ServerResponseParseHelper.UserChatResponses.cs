/*
 * Converts a decoded server response, a tree of Dictionary<string, object> and List<object> nodes,
 * into typed structs and response objects. Each struct type has a private _Core method that copies
 * named keys into fields through the shared ParseInt, ParseLong and ParseString helpers. It also
 * has three public wrappers: one for a single value, one for an array and one for an array of
 * arrays. Each wrapper looks up one key, allocates fresh values and passes every node to _Core.
 * The ParseClass_ methods are coroutines: they fill the base response fields first, then each own
 * field in turn, and yield null after each step. In the code here, a missing key never throws
 * except in ParseClass_CommonGetRootUrlsResponse; instead "convert error " plus the key is
 * appended to the StringBuilder passed along by ref.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// ServerResponseParseHelperクラスの自動生成部分
/// </summary>
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Builds a jagged array from a list of lists. The outer array is sized to the outer list and
	/// each row to its own inner list, so rows may differ in length. For example, [[{..},{..}],[]]
	/// gives target.Length 2, target[0].Length 2 and target[1].Length 0. If the key is absent,
	/// target is left as it was and one error line is logged.
	/// </summary>
	public static void ParseStructArrayArray_SvLevelupData(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvLevelupData[][] target,
        ref StringBuilder stringBuilder)
    {
        // Only presence is tested. The value must then be a List<object>, or the cast below throws
        // InvalidCastException.
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvLevelupData[list.Count][];
            int index = 0;
            // The foreach casts each outer element to List<object>. A row that is a single object
            // instead of a list throws here.
            foreach (List<object> item in list)
            {
                target[index] = new SvLevelupData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    // A fresh instance is stored before _Core runs. Any field whose key is missing
                    // in this node therefore keeps the value a new instance starts with, not a
                    // value from an earlier parse.
                    target[index][index2] = new SvLevelupData();
                    Dictionary<string, object> i = (Dictionary<string, object>)item2;
                    // The array slot itself is passed by ref, so _Core writes straight into the
                    // element and nothing needs to be copied back afterwards.
                    ParseStruct_SvLevelupData_Core(i, ref target[index][index2], ref stringBuilder);
                    index2++;
                }
                index++;
            }
        }
        else
        {
            // On a missing key the message names only the key, not the struct type. Two wrappers
            // called with the same key name log identical lines.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	
	/// <summary>
	/// Copies the nine campaign keys into same-named fields. start and end are read as long; the
	/// others are int except text, which is a string. Each call reads one key into one field, so
	/// their order does not matter.
	/// </summary>
	private static void ParseStruct_SvCampaignData_Core(
        Dictionary<string, object> dictionary,
        ref SvCampaignData target,
        ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "campaign_id", ref target.campaign_id, ref stringBuilder);
        ParseLong(dictionary, "start", ref target.start, ref stringBuilder);
        ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
        ParseString(dictionary, "text", ref target.text, ref stringBuilder);
        ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
        ParseInt(dictionary, "param1", ref target.param1, ref stringBuilder);
        ParseInt(dictionary, "param2", ref target.param2, ref stringBuilder);
        ParseInt(dictionary, "param3", ref target.param3, ref stringBuilder);
        ParseInt(dictionary, "param4", ref target.param4, ref stringBuilder);
    }
	
    /// <summary>
    /// Looks up stName, casts its value to a dictionary and replaces target with a new instance
    /// before filling it. If stName is absent, target keeps its previous contents. For example, a
    /// missing "campaign" adds the line "convert error campaign".
    /// </summary>
    public static void ParseStruct_SvCampaignData(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvCampaignData target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Replacing target first means a reused target cannot carry over fields from an
            // earlier response.
            target = new SvCampaignData();
            Dictionary<string, object> i = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvCampaignData_Core(i, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }	
	/// <summary>
	/// The result length equals the list count, so an empty JSON list gives a zero-length array,
	/// not null. Elements keep the order of the list.
	/// </summary>
	public static void ParseStructArray_SvCampaignData(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvCampaignData[] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The array is allocated once from the count and filled by a running index. Nothing is
            // appended, so the counter stays in step with the slots.
            target = new SvCampaignData[list.Count];
            int num = 0;
            foreach (object item in list)
            {
                target[num] = new SvCampaignData();
                Dictionary<string, object> i = (Dictionary<string, object>)item;
                ParseStruct_SvCampaignData_Core(i, ref target[num], ref stringBuilder);
                num++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	
	/// <summary>
	/// Same jagged-array walk as the SvLevelupData version, with SvCampaignData elements filled by
	/// ParseStruct_SvCampaignData_Core.
	/// </summary>
	public static void ParseStructArrayArray_SvCampaignData(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvCampaignData[][] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvCampaignData[list.Count][];
            int index = 0;
            foreach (List<object> item in list)
            {
                target[index] = new SvCampaignData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvCampaignData();
                    Dictionary<string, object> i = (Dictionary<string, object>)item2;
                    ParseStruct_SvCampaignData_Core(i, ref target[index][index2], ref stringBuilder);
                    index2++;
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
	/// Reads seven enable_ keys, each as an int. No range is enforced here, so the server's values
	/// are stored as sent.
	/// </summary>
	private static void ParseStruct_SvGameFunctionData_Core(
        Dictionary<string, object> dictionary,
        ref SvGameFunctionData target,
        ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "enable_chat", ref target.enable_chat, ref stringBuilder);
        ParseInt(dictionary, "enable_invite", ref target.enable_invite, ref stringBuilder);
        ParseInt(dictionary, "enable_store", ref target.enable_store, ref stringBuilder);
        ParseInt(dictionary, "enable_picture_book", ref target.enable_picture_book, ref stringBuilder);
        ParseInt(dictionary, "enable_pvp", ref target.enable_pvp, ref stringBuilder);
        ParseInt(dictionary, "enable_ranking", ref target.enable_ranking, ref stringBuilder);
        ParseInt(dictionary, "enable_noah", ref target.enable_noah, ref stringBuilder);
    }
	
    /// <summary>
    /// Single-value form for SvGameFunctionData. The ParseClass_ methods below use it for the
    /// "functions" key.
    /// </summary>
    public static void ParseStruct_SvGameFunctionData(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvGameFunctionData target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvGameFunctionData();
            Dictionary<string, object> i = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvGameFunctionData_Core(i, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }	
	/// <summary>
	/// Array form for SvGameFunctionData, sized to the list count and filled in list order.
	/// </summary>
	public static void ParseStructArray_SvGameFunctionData(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvGameFunctionData[] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvGameFunctionData[list.Count];
            int num = 0;
            foreach (object item in list)
            {
                target[num] = new SvGameFunctionData();
                Dictionary<string, object> i = (Dictionary<string, object>)item;
                ParseStruct_SvGameFunctionData_Core(i, ref target[num], ref stringBuilder);
                num++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	
	/// <summary>
	/// Jagged form for SvGameFunctionData, built row by row as in the other ArrayArray wrappers.
	/// </summary>
	public static void ParseStructArrayArray_SvGameFunctionData(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvGameFunctionData[][] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvGameFunctionData[list.Count][];
            int index = 0;
            foreach (List<object> item in list)
            {
                target[index] = new SvGameFunctionData[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvGameFunctionData();
                    Dictionary<string, object> i = (Dictionary<string, object>)item2;
                    ParseStruct_SvGameFunctionData_Core(i, ref target[index][index2], ref stringBuilder);
                    index2++;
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
	/// Copies 19 user keys: name as a string, stamina_max_time and pvp_cost_max_time as long, and
	/// the other 16 as int. Current and maximum values, such as stamina and stamina_max, are stored
	/// independently; this method does not compare them.
	/// </summary>
	private static void ParseStruct_SvUserParam_Core(
        Dictionary<string, object> dictionary,
        ref SvUserParam target,
        ref StringBuilder stringBuilder)
    {
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
        ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
        ParseInt(dictionary, "deco_point", ref target.deco_point, ref stringBuilder);
        ParseInt(dictionary, "free_gacha_point", ref target.free_gacha_point, ref stringBuilder);
        ParseInt(dictionary, "stamina", ref target.stamina, ref stringBuilder);
        ParseInt(dictionary, "stamina_max", ref target.stamina_max, ref stringBuilder);
        ParseLong(dictionary, "stamina_max_time", ref target.stamina_max_time, ref stringBuilder);
        ParseInt(dictionary, "stamina_recovery_sec", ref target.stamina_recovery_sec, ref stringBuilder);
        ParseInt(dictionary, "pvp_cost", ref target.pvp_cost, ref stringBuilder);
        ParseInt(dictionary, "pvp_cost_max", ref target.pvp_cost_max, ref stringBuilder);
        ParseLong(dictionary, "pvp_cost_max_time", ref target.pvp_cost_max_time, ref stringBuilder);
        ParseInt(dictionary, "pvp_cost_recovery_sec", ref target.pvp_cost_recovery_sec, ref stringBuilder);
        ParseInt(dictionary, "food_max", ref target.food_max, ref stringBuilder);
        ParseInt(dictionary, "gold_max", ref target.gold_max, ref stringBuilder);
        ParseInt(dictionary, "hero_max", ref target.hero_max, ref stringBuilder);
        ParseInt(dictionary, "crew_max", ref target.crew_max, ref stringBuilder);
    }
	
    /// <summary>
    /// Single-value form for SvUserParam. A missing key leaves target untouched and logs the key.
    /// </summary>
    public static void ParseStruct_SvUserParam(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvUserParam target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvUserParam();
            Dictionary<string, object> i = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserParam_Core(i, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }	
	/// <summary>
	/// Array form for SvUserParam. Each element must be a dictionary node or the cast throws.
	/// </summary>
	public static void ParseStructArray_SvUserParam(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvUserParam[] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserParam[list.Count];
            int num = 0;
            foreach (object item in list)
            {
                target[num] = new SvUserParam();
                Dictionary<string, object> i = (Dictionary<string, object>)item;
                ParseStruct_SvUserParam_Core(i, ref target[num], ref stringBuilder);
                num++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	
	/// <summary>
	/// Jagged form for SvUserParam. Each outer element must itself be a list.
	/// </summary>
	public static void ParseStructArrayArray_SvUserParam(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvUserParam[][] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserParam[list.Count][];
            int index = 0;
            foreach (List<object> item in list)
            {
                target[index] = new SvUserParam[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvUserParam();
                    Dictionary<string, object> i = (Dictionary<string, object>)item2;
                    ParseStruct_SvUserParam_Core(i, ref target[index][index2], ref stringBuilder);
                    index2++;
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
	/// Reads cp_free, cp_buy and cp_total as three separate ints. cp_total is taken as sent, not
	/// computed from the other two.
	/// </summary>
	private static void ParseStruct_SvUserCP_Core(
        Dictionary<string, object> dictionary,
        ref SvUserCP target,
        ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "cp_free", ref target.cp_free, ref stringBuilder);
        ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref stringBuilder);
        ParseInt(dictionary, "cp_total", ref target.cp_total, ref stringBuilder);
    }
	
    /// <summary>
    /// Single-value form for SvUserCP, following the same lookup, replace and fill steps as the
    /// other single wrappers.
    /// </summary>
    public static void ParseStruct_SvUserCP(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvUserCP target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            target = new SvUserCP();
            Dictionary<string, object> i = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserCP_Core(i, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }	
	/// <summary>
	/// Array form for SvUserCP. An empty list gives an empty array.
	/// </summary>
	public static void ParseStructArray_SvUserCP(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvUserCP[] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserCP[list.Count];
            int num = 0;
            foreach (object item in list)
            {
                target[num] = new SvUserCP();
                Dictionary<string, object> i = (Dictionary<string, object>)item;
                ParseStruct_SvUserCP_Core(i, ref target[num], ref stringBuilder);
                num++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	
	/// <summary>
	/// Jagged form for SvUserCP.
	/// </summary>
	public static void ParseStructArrayArray_SvUserCP(
        Dictionary<string, object> dictionary,
        string stName,
        ref SvUserCP[][] target,
        ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserCP[list.Count][];
            int index = 0;
            foreach (List<object> item in list)
            {
                target[index] = new SvUserCP[item.Count];
                int index2 = 0;
                foreach (object item2 in item)
                {
                    target[index][index2] = new SvUserCP();
                    Dictionary<string, object> i = (Dictionary<string, object>)item2;
                    ParseStruct_SvUserCP_Core(i, ref target[index][index2], ref stringBuilder);
                    index2++;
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
    /// Nothing runs until the caller first calls MoveNext. The first call parses the base response
    /// fields into target and stops at the yield. The second call reaches yield break and returns
    /// false. target is filled in place, and no value is returned.
    /// </summary>
    public static IEnumerator ParseClass_GameSetAbGroupResponse(Dictionary<string, object> dictionary, GameSetAbGroupResponse target)
    {
        // Each ParseClass_ method creates its own StringBuilder, which gathers the error lines of
        // every helper it calls.
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Yielding null hands control back to whoever drives the enumerator, so a large response
		// can be spread over several steps.
		yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameGetUserAchievementResponse(Dictionary<string, object> dictionary, GameGetUserAchievementResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // After the base fields, a second step fills the achievements array. A missing
        // "achievements" key leaves target.achievements as it was.
        ParseStructArray_SvAchievement(dictionary, "achievements", ref target.achievements, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameReceiveUserAchievementItemResponse(Dictionary<string, object> dictionary, GameReceiveUserAchievementItemResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // "next" is read as a single SvAchievement struct, not an array.
        ParseStruct_SvAchievement(dictionary, "next", ref target.next, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_AtomAtomInviteResponse(Dictionary<string, object> dictionary, AtomAtomInviteResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // The two invite strings are read in separate steps, with one yield between them.
        ParseString(dictionary, "invite_url", ref target.invite_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "invite_code", ref target.invite_code, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_AtomAtomRewardResponse(Dictionary<string, object> dictionary, AtomAtomRewardResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // prizepack_id is read as an int and info_msg as a string, each in its own step.
        ParseInt(dictionary, "prizepack_id", ref target.prizepack_id, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "info_msg", ref target.info_msg, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameGetBaseDataResponse(Dictionary<string, object> dictionary, GameGetBaseDataResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // The whole "basedata" node goes through ParseStruct_BaseData in one step, so that step
        // carries most of this response's work.
        ParseStruct_BaseData(dictionary, "basedata", ref target.basedata, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_ChatResponse(Dictionary<string, object> dictionary, ChatResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // The chat message array is filled first, then the int "interval" in a following step.
        ParseStructArray_SSvChatMessage(dictionary, "chat", ref target.chat, ref stringBuilder);
        yield return null;
        ParseInt(dictionary, "interval", ref target.interval, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_ChatChatEntryResponse(Dictionary<string, object> dictionary, ChatChatEntryResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // "key" is a single string and "room_list" a string array.
        ParseString(dictionary, "key", ref target.key, ref stringBuilder);
        yield return null;
        ParseStringArray(dictionary, "room_list", ref target.room_list, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_ChatGroupRoomCreateResponse(Dictionary<string, object> dictionary, ChatGroupRoomCreateResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // Fills group_room_array, the same key and element type that
        // ParseClass_ChatGroupRoomListResponse reads.
        ParseStructArray_SSvChatGroupRoom(dictionary, "group_room_array", ref target.group_room_array, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_ChatGroupRoomJoinResponse(Dictionary<string, object> dictionary, ChatGroupRoomJoinResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Only the base response fields are read for this response type.
		yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_ChatGroupRoomListResponse(Dictionary<string, object> dictionary, ChatGroupRoomListResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // Same parse as the create response: one step for group_room_array.
        ParseStructArray_SSvChatGroupRoom(dictionary, "group_room_array", ref target.group_room_array, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_ChatStartResponse(Dictionary<string, object> dictionary, ChatStartResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // room is an array of SSvChatRoom structs and black_list a plain int array, read in two
        // steps.
        ParseStructArray_SSvChatRoom(dictionary, "room", ref target.room, ref stringBuilder);
        yield return null;
        ParseIntArray(dictionary, "black_list", ref target.black_list, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_ChatUnfairReportResponse(Dictionary<string, object> dictionary, ChatUnfairReportResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Base fields only; there are no extra keys to read.
		yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_CommonGetRootUrlsResponse(Dictionary<string, object> dictionary, CommonGetRootUrlsResponse target)
    {
        // Unlike the other methods, this one reads "servers" with the dictionary indexer and no
        // ContainsKey test. A missing key therefore throws KeyNotFoundException from inside
        // MoveNext instead of adding an error line.
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
		
		{
            List<object> serverList = (List<object>)dictionary["servers"];
            // Each server node becomes a new RootServerData. Its region_id and root_url keys are
            // copied into regionId and rootUrl.
            foreach (object i in serverList)
            {
                Dictionary<string, object> s = (Dictionary<string, object>)i;
                RootServerData data = new RootServerData();
                ParseString(s, "region_id", ref data.regionId, ref stringBuilder);
                ParseString(s, "root_url", ref data.rootUrl, ref stringBuilder);
                // Entries are added with Add, not assigned, so target.serverData must already
                // exist and anything already in it is kept. Running this method twice on one
                // target lists each server twice.
                target.serverData.Add(data);
            }
		}
		
		// The whole server list is handled within one step, however many servers there are.
		yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_CommonGetUrlResponse(Dictionary<string, object> dictionary, CommonGetUrlResponse target)
    {
        // Reads "functions" and then 14 URL strings, one field per step. With the base step that
        // makes 16 yields, so a caller needs 17 MoveNext calls, the last returning false.
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // functions is the SvGameFunctionData struct of enable_ flags, parsed through the
        // single-value wrapper.
        ParseStruct_SvGameFunctionData(dictionary, "functions", ref target.functions, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "asset_bundle_url", ref target.asset_bundle_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "base_data_url", ref target.base_data_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "notice_url", ref target.notice_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "help_url", ref target.help_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "chat_url", ref target.chat_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "banner_web_url", ref target.banner_web_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "banner_asset_url", ref target.banner_asset_url, ref stringBuilder);
        yield return null;
        // Each URL key maps to the field of the same name, and each is read independently of the
        // others.
        ParseString(dictionary, "tokushou_url", ref target.tokushou_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "kiyaku_url", ref target.kiyaku_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "picture_book_url", ref target.picture_book_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "invite_url", ref target.invite_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "contact_url", ref target.contact_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "update_url", ref target.update_url, ref stringBuilder);
        yield return null;
        ParseString(dictionary, "credit_url", ref target.credit_url, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_DbgDbgUserDataResponse(Dictionary<string, object> dictionary, DbgDbgUserDataResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_DbgGetUserItemResponse(Dictionary<string, object> dictionary, DbgGetUserItemResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // items is an SvItemData array. The same key and parse appear in
        // ParseClass_GameGetUserItemResponse.
        ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameCollectResourcesResponse(Dictionary<string, object> dictionary, GameCollectResourcesResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // Base fields only; nothing beyond the base response is read.
        yield break;
    }
    public static IEnumerator ParseClass_GameGetProfileResponse(Dictionary<string, object> dictionary, GameGetProfileResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // user is a single SvFriendProfileData struct.
        ParseStruct_SvFriendProfileData(dictionary, "user", ref target.user, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameGetUserDataResponse(Dictionary<string, object> dictionary, GameGetUserDataResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // user_id and friend_code are ints and server_time is a long. functions follows as a
        // struct, each in its own step.
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        yield return null;
        ParseInt(dictionary, "friend_code", ref target.friend_code, ref stringBuilder);
        yield return null;
        ParseLong(dictionary, "server_time", ref target.server_time, ref stringBuilder);
        yield return null;
        ParseStruct_SvGameFunctionData(dictionary, "functions", ref target.functions, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameGetUserDataOthersResponse(Dictionary<string, object> dictionary, GameGetUserDataOthersResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // Same user_id and server_time steps as ParseClass_GameGetUserDataResponse, without
        // friend_code or functions.
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        yield return null;
        ParseLong(dictionary, "server_time", ref target.server_time, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameGetUserItemResponse(Dictionary<string, object> dictionary, GameGetUserItemResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // Same items parse as the debug item response.
        ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
        yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameInputUserNameResponse(Dictionary<string, object> dictionary, GameInputUserNameResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Base fields only.
		yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameUseItemResponse(Dictionary<string, object> dictionary, GameUseItemResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Base fields only.
		yield return null;
        yield break;
    }
    public static IEnumerator ParseClass_GameGetUserDailyMissionResponse(Dictionary<string, object> dictionary, GameGetUserDailyMissionResponse target)
    {
        var stringBuilder = new StringBuilder();
        // 基底クラスがある場合
        ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
        // missions is an SvDailyMission array, filled in one step after the base fields.
        ParseStructArray_SvDailyMission(dictionary, "missions", ref target.missions, ref stringBuilder);
        yield return null;
        yield break;
    }

}
