/*
 * Turns a decoded server response, a tree of Dictionary<string, object> and List<object> values,
 * into typed records for chat rooms, chat messages, group chat rooms, achievements, a master-data
 * bundle, hero data and skill data. Each record type has a private _Core method that copies named
 * keys into fields through the class's scalar helpers ParseInt, ParseLong, ParseString and
 * ParseSbyte. Public wrappers around each Core look up the key stName and build a single object, a
 * flat array, a jagged array or, for SvHeroData, an id-keyed dictionary. Wrappers nest: BaseData's
 * Core calls the array and dictionary wrappers of many other types, and SvHeroData's Core calls
 * the SkillOneData wrappers. One StringBuilder is passed by ref through every call, so a missing
 * key at any depth adds a "convert error" line to the same log instead of throwing, while a value
 * of the wrong shape throws InvalidCastException at the casts.
 */
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper {
	private const string DDNA_APP_KEY_PARAMETER = "ddna_app_key";
	/// <summary>
	/// Reads the four chat room keys from the dictionary the caller already drilled into, not from
	/// its parent; target is by ref so the array wrappers can fill an array slot directly.
	/// </summary>
	private static void ParseStruct_SSvChatRoom_Core(Dictionary<string, object> dictionary, ref SSvChatRoom target, ref StringBuilder stringBuilder){
		ParseInt(dictionary, "chan", ref target.chan, ref stringBuilder);
		ParseString(dictionary, "cat", ref target.cat, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "say", ref target.say, ref stringBuilder);
	}
	/// <summary>
	/// The pattern every single-object wrapper below follows: the record lives under stName inside
	/// the given dictionary, and on success target is replaced outright.
	/// </summary>
	public static void ParseStruct_SSvChatRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatRoom target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			// A new instance is made before filling, so any field the Core helpers leave unwritten
			// starts from the new instance's defaults rather than from what the caller's target
			// held before.
			target = new SSvChatRoom();
			// Direct cast: a value that is a list or a scalar throws InvalidCastException, and a
			// null value is passed into the Core as null.
			var dic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvChatRoom_Core(dic, ref target, ref stringBuilder);
		}else{
			// When the key is absent nothing is thrown and target keeps its previous value; only
			// this line is added to the shared log.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Flat array form: stName must name a list whose elements are each a dictionary shaped like
	/// one chat room.
	/// </summary>
	public static void ParseStructArray_SSvChatRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatRoom[] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			// A null value under stName casts to null, and the Count read on the next line then
			// throws NullReferenceException.
			var arr = (List<object>)dictionary[stName];
			// The array length equals the list count, so an empty list yields a zero-length array,
			// not null; a list of three rooms gives indices 0 to 2, filled in list order.
			target = new SSvChatRoom[arr.Count];
			int i = 0;
			foreach(var dic in arr){
				// Each slot gets its own new instance before being filled by ref, so one element's
				// unwritten fields never inherit another element's values.
				target[i] = new SSvChatRoom();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_SSvChatRoom_Core(dic_child, ref target[i], ref stringBuilder);
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form: stName names a list of lists, each inner list becoming its own row of chat
	/// rooms.
	/// </summary>
	public static void ParseStructArrayArray_SSvChatRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatRoom[][] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			// Only the outer dimension is known here; each row is sized below from its own inner
			// list, so rows may differ in length, e.g. [[a,b],[c]] gives rows of length 2 and 1.
			target = new SSvChatRoom[arr.Count][];
			int i = 0;
			// The typed foreach variable casts each element explicitly, so a row that is not a
			// List<object> throws InvalidCastException.
			foreach(List<object> arr_child in arr){
				target[i] = new SSvChatRoom[arr_child.Count];
				int j = 0;
				foreach(var dic in arr_child){
					target[i][j] = new SSvChatRoom();
					var dic_child = (Dictionary<string, object>)dic;
					ParseStruct_SSvChatRoom_Core(dic_child, ref target[i][j], ref stringBuilder);
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Same Core shape as the chat room one; note the wire key "timestamp" feeds a field named
	/// time_stamp.
	/// </summary>
	private static void ParseStruct_SSvChatMessage_Core(Dictionary<string, object> dictionary, ref SSvChatMessage target, ref StringBuilder stringBuilder){
		ParseLong(dictionary, "uid", ref target.uid, ref stringBuilder);
		ParseString(dictionary, "cat", ref target.cat, ref stringBuilder);
		ParseInt(dictionary, "world_id", ref target.world_id, ref stringBuilder);
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseString(dictionary, "user", ref target.user, ref stringBuilder);
		ParseString(dictionary, "msg", ref target.msg, ref stringBuilder);
		{
			// The raw value is read into a local long that starts at 0, because time_stamp holds
			// the converted result of TimeUtil.ServerTime2DateTime rather than the server's long.
			long timestampBuf = 0;
			ParseLong (dictionary, "timestamp", ref timestampBuf, ref stringBuilder);
			// Whatever ParseLong left in the buffer, including the starting 0, goes through the
			// conversion, so time_stamp is written on every call.
			target.time_stamp = TimeUtil.ServerTime2DateTime (timestampBuf);
		}
	}
	public static void ParseStruct_SSvChatMessage(Dictionary<string, object> dictionary, string stName, ref SSvChatMessage target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			target = new SSvChatMessage();
			var dic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvChatMessage_Core(dic, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SSvChatMessage(Dictionary<string, object> dictionary, string stName, ref SSvChatMessage[] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SSvChatMessage[arr.Count];
			int i = 0;
			foreach(var dic in arr){
				target[i] = new SSvChatMessage();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_SSvChatMessage_Core(dic_child, ref target[i], ref stringBuilder);
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged message array built the same way as the chat room one; the inner loop's j restarts at
	/// 0 for each row.
	/// </summary>
	public static void ParseStructArrayArray_SSvChatMessage(Dictionary<string, object> dictionary, string stName, ref SSvChatMessage[][] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SSvChatMessage[arr.Count][];
			int i = 0;
			foreach(List<object> arr_child in arr){
				target[i] = new SSvChatMessage[arr_child.Count];
				int j = 0;
				foreach(var dic in arr_child){
					target[i][j] = new SSvChatMessage();
					var dic_child = (Dictionary<string, object>)dic;
					ParseStruct_SSvChatMessage_Core(dic_child, ref target[i][j], ref stringBuilder);
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Group room fields are ints and a string except password, which is read as an sbyte through
	/// ParseSbyte.
	/// </summary>
	private static void ParseStruct_SSvChatGroupRoom_Core(Dictionary<string, object> dictionary, ref SSvChatGroupRoom target, ref StringBuilder stringBuilder){
		ParseInt(dictionary, "chan", ref target.chan, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseInt(dictionary, "user_num", ref target.user_num, ref stringBuilder);
		ParseSbyte(dictionary, "password", ref target.password, ref stringBuilder);
	}
	public static void ParseStruct_SSvChatGroupRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatGroupRoom target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			target = new SSvChatGroupRoom();
			var dic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvChatGroupRoom_Core(dic, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SSvChatGroupRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatGroupRoom[] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SSvChatGroupRoom[arr.Count];
			int i = 0;
			foreach(var dic in arr){
				target[i] = new SSvChatGroupRoom();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_SSvChatGroupRoom_Core(dic_child, ref target[i], ref stringBuilder);
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SSvChatGroupRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatGroupRoom[][] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SSvChatGroupRoom[arr.Count][];
			int i = 0;
			foreach(List<object> arr_child in arr){
				target[i] = new SSvChatGroupRoom[arr_child.Count];
				int j = 0;
				foreach(var dic in arr_child){
					target[i][j] = new SSvChatGroupRoom();
					var dic_child = (Dictionary<string, object>)dic;
					ParseStruct_SSvChatGroupRoom_Core(dic_child, ref target[i][j], ref stringBuilder);
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Besides scalars, an achievement carries a nested reward list, so parsing one achievement
	/// recurses into the item-data array wrapper.
	/// </summary>
	private static void ParseStruct_SvAchievement_Core(Dictionary<string, object> dictionary, ref SvAchievement target, ref StringBuilder stringBuilder){
		ParseInt(dictionary, "achievement_id", ref target.achievement_id, ref stringBuilder);
		ParseLong(dictionary, "val", ref target.val, ref stringBuilder);
		ParseLong(dictionary, "next_val", ref target.next_val, ref stringBuilder);
		ParseInt(dictionary, "progress", ref target.progress, ref stringBuilder);
		ParseInt(dictionary, "progress_max", ref target.progress_max, ref stringBuilder);
		ParseInt(dictionary, "is_receivable", ref target.is_receivable, ref stringBuilder);
		// The reward list comes from the same dictionary level as the scalars and shares the log;
		// a missing "reward_list" adds its own error line under that key while the scalar fields
		// are still read.
		ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		ParseString(dictionary, "title_text", ref target.title_text, ref stringBuilder);
		ParseString(dictionary, "explain_text", ref target.explain_text, ref stringBuilder);
		ParseString(dictionary, "gpgsid", ref target.gpgsid, ref stringBuilder);
	}
	public static void ParseStruct_SvAchievement(Dictionary<string, object> dictionary, string stName, ref SvAchievement target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			target = new SvAchievement();
			var dic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvAchievement_Core(dic, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvAchievement(Dictionary<string, object> dictionary, string stName, ref SvAchievement[] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SvAchievement[arr.Count];
			int i = 0;
			foreach(var dic in arr){
				target[i] = new SvAchievement();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_SvAchievement_Core(dic_child, ref target[i], ref stringBuilder);
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_SvAchievement(Dictionary<string, object> dictionary, string stName, ref SvAchievement[][] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SvAchievement[arr.Count][];
			int i = 0;
			foreach(List<object> arr_child in arr){
				target[i] = new SvAchievement[arr_child.Count];
				int j = 0;
				foreach(var dic in arr_child){
					target[i][j] = new SvAchievement();
					var dic_child = (Dictionary<string, object>)dic;
					ParseStruct_SvAchievement_Core(dic_child, ref target[i][j], ref stringBuilder);
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills the master-data bundle by calling 34 independent table wrappers, each under its own
	/// key; a missing table adds one error line and leaves that field as it was, and the other
	/// tables are still parsed.
	/// </summary>
	private static void ParseStruct_BaseData_Core(Dictionary<string, object> dictionary, ref BaseData target, ref StringBuilder stringBuilder){
		// Tables read through ParseStructDictionary_ helpers become id-keyed dictionaries, the
		// rest flat arrays; which form a field takes has to match the field's declared type on
		// BaseData.
		ParseStructDictionary_SvHeroData(dictionary, "heroList", ref target.heroList, ref stringBuilder);
		ParseStructDictionary_SvHeroPersonalData(dictionary, "heroPersonalList", ref target.heroPersonalList, ref stringBuilder);
		ParseStructDictionary_SvCrewData(dictionary, "crewList", ref target.crewList, ref stringBuilder);
		ParseStructArray_SvCrewSkillData(dictionary, "crewSkillList", ref target.crewSkillList, ref stringBuilder);
		ParseStructArray_SvCrewGrowthTypeData(dictionary, "crewGrowthTypeList", ref target.crewGrowthTypeList, ref stringBuilder);
		ParseStructArray_SvCrewRarityTypeData(dictionary, "crewRarityTypeList", ref target.crewRarityTypeList, ref stringBuilder);
		ParseStructDictionary_SvUnitTypeData(dictionary, "unitTypeList", ref target.unitTypeList, ref stringBuilder);
		ParseStructArray_SvHeroGrowthTypeData(dictionary, "heroGrowthTypeList", ref target.heroGrowthTypeList, ref stringBuilder);
		ParseStructDictionary_SvHeroRarityData(dictionary, "heroRarityList", ref target.heroRarityList, ref stringBuilder);
		ParseStructDictionary_SvHeroEvolutionData(dictionary, "heroEvolutionList", ref target.heroEvolutionList, ref stringBuilder);
		ParseStructDictionary_SvHeroSkillData(dictionary, "heroSkillList", ref target.heroSkillList, ref stringBuilder);
		ParseStructDictionary_SvQuestData(dictionary, "questList", ref target.questList, ref stringBuilder);
		ParseStructDictionary_SvShipData(dictionary, "shipList", ref target.shipList, ref stringBuilder);
		ParseStructDictionary_SvLandmarkData(dictionary, "landmarkList", ref target.landmarkList, ref stringBuilder);
		ParseStructArray_SvMapData(dictionary, "mapList", ref target.mapList, ref stringBuilder);
		ParseStructArray_SvMapHubData(dictionary, "mapHubList", ref target.mapHubList, ref stringBuilder);
		ParseStructArray_SvResCodeData(dictionary, "resCodeList", ref target.resCodeList, ref stringBuilder);
		ParseStructArray_SvResourceExchangeData(dictionary, "cpExchangeList", ref target.cpExchangeList, ref stringBuilder);
		ParseStructArray_SvResourceCpRateData(dictionary, "cpRateList", ref target.cpRateList, ref stringBuilder);
		ParseStructDictionary_SvUnitSellingData(dictionary, "unitSellingList", ref target.unitSellingList, ref stringBuilder);
		ParseStructDictionary_SvShipObjectData(dictionary, "shipObjectList", ref target.shipObjectList, ref stringBuilder);
		ParseStructDictionary_SvShipCannonData(dictionary, "shipCannonList", ref target.shipCannonList, ref stringBuilder);
		ParseStructDictionary_SvScoutLineupData(dictionary, "scoutLineupList", ref target.scoutLineupList, ref stringBuilder);
		ParseStructArray_SvUserLevelData(dictionary, "userLevelList", ref target.userLevelList, ref stringBuilder);
		ParseStructArray_SvUnitCommuData(dictionary, "unitCommuList", ref target.unitCommuList, ref stringBuilder);
		ParseStructArray_SvShopProduct(dictionary, "shopProductList", ref target.shopProductList, ref stringBuilder);
		ParseStructArray_SvInAppProductData(dictionary, "inappProductList", ref target.inappProductList, ref stringBuilder);
		ParseStructArray_SvDefine(dictionary, "defineList", ref target.defineList, ref stringBuilder);
		ParseStructArray_SvChatData(dictionary, "chatList", ref target.chatList, ref stringBuilder);
		ParseStructArray_SvRotationBanner(dictionary, "bannerList", ref target.bannerList, ref stringBuilder);
		ParseStructArray_SvItemTrainingData(dictionary, "itemTrainingList", ref target.itemTrainingList, ref stringBuilder);
		ParseStructArray_SvItemResourceTicketData(dictionary, "itemResourceTicketList", ref target.itemResourceTicketList, ref stringBuilder);
		ParseStructArray_SvQuestSpecial(dictionary, "questSpecialList", ref target.questSpecialList, ref stringBuilder);
		ParseStructArray_SvRankingData(dictionary, "rankingList", ref target.rankingList, ref stringBuilder);
	}
	/// <summary>
	/// Usually the entry point for the whole bundle; every nested table error lands in the same
	/// StringBuilder the caller passes here.
	/// </summary>
	public static void ParseStruct_BaseData(Dictionary<string, object> dictionary, string stName, ref BaseData target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			target = new BaseData();
			var dic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_BaseData_Core(dic, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Array and jagged forms exist for every type in the same shape, including this bundle type.
	/// </summary>
	public static void ParseStructArray_BaseData(Dictionary<string, object> dictionary, string stName, ref BaseData[] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new BaseData[arr.Count];
			int i = 0;
			foreach(var dic in arr){
				target[i] = new BaseData();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_BaseData_Core(dic_child, ref target[i], ref stringBuilder);
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArrayArray_BaseData(Dictionary<string, object> dictionary, string stName, ref BaseData[][] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new BaseData[arr.Count][];
			int i = 0;
			foreach(List<object> arr_child in arr){
				target[i] = new BaseData[arr_child.Count];
				int j = 0;
				foreach(var dic in arr_child){
					target[i][j] = new BaseData();
					var dic_child = (Dictionary<string, object>)dic;
					ParseStruct_BaseData_Core(dic_child, ref target[i][j], ref stringBuilder);
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Besides ints, a hero holds an array of SkillOneData under "skill_data" and a single
	/// SkillOneData under "tokusei_data", both parsed by the wrappers at the end of this class
	/// part.
	/// </summary>
	private static void ParseStruct_SvHeroData_Core(Dictionary<string, object> dictionary, ref SvHeroData target, ref StringBuilder stringBuilder){
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "personal_id", ref target.personal_id, ref stringBuilder);
		ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
		ParseInt(dictionary, "max_hp", ref target.max_hp, ref stringBuilder);
		ParseInt(dictionary, "init_hp", ref target.init_hp, ref stringBuilder);
		ParseInt(dictionary, "init_atk", ref target.init_atk, ref stringBuilder);
		ParseInt(dictionary, "max_atk", ref target.max_atk, ref stringBuilder);
		ParseInt(dictionary, "init_rarity", ref target.init_rarity, ref stringBuilder);
		ParseInt(dictionary, "init_cannon_skill", ref target.init_cannon_skill, ref stringBuilder);
		ParseInt(dictionary, "max_cannon_skill", ref target.max_cannon_skill, ref stringBuilder);
		ParseInt(dictionary, "init_cannon_interval", ref target.init_cannon_interval, ref stringBuilder);
		ParseInt(dictionary, "max_cannon_interval", ref target.max_cannon_interval, ref stringBuilder);
		ParseInt(dictionary, "wanted_poster", ref target.wanted_poster, ref stringBuilder);
		ParseInt(dictionary, "color", ref target.color, ref stringBuilder);
		// skill_data is rebuilt as a new array when its key is present, sized from the list.
		ParseStructArray_SkillOneData(dictionary, "skill_data", ref target.skill_data, ref stringBuilder);
		// tokusei_data goes through the single-object wrapper, so if the key is absent it keeps
		// its previous value and only an error line is logged.
		ParseStruct_SkillOneData(dictionary, "tokusei_data", ref target.tokusei_data, ref stringBuilder);
		ParseInt(dictionary, "is_mob", ref target.is_mob, ref stringBuilder);
		ParseInt(dictionary, "is_public", ref target.is_public, ref stringBuilder);
		ParseInt(dictionary, "sp_pid", ref target.sp_pid, ref stringBuilder);
		ParseInt(dictionary, "sp_add", ref target.sp_add, ref stringBuilder);
	}
	public static void ParseStruct_SvHeroData(Dictionary<string, object> dictionary, string stName, ref SvHeroData target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			target = new SvHeroData();
			var dic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHeroData_Core(dic, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	public static void ParseStructArray_SvHeroData(Dictionary<string, object> dictionary, string stName, ref SvHeroData[] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SvHeroData[arr.Count];
			int i = 0;
			foreach(var dic in arr){
				target[i] = new SvHeroData();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_SvHeroData_Core(dic_child, ref target[i], ref stringBuilder);
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged hero array; each inner element is filled by ref into its slot, as in the flat form.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroData(Dictionary<string, object> dictionary, string stName, ref SvHeroData[][] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SvHeroData[arr.Count][];
			int i = 0;
			foreach(List<object> arr_child in arr){
				target[i] = new SvHeroData[arr_child.Count];
				int j = 0;
				foreach(var dic in arr_child){
					target[i][j] = new SvHeroData();
					var dic_child = (Dictionary<string, object>)dic;
					ParseStruct_SvHeroData_Core(dic_child, ref target[i][j], ref stringBuilder);
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Builds a lookup keyed by each hero's parsed id instead of an array; the payload is still a
	/// list, and list order is lost in the result.
	/// </summary>
	public static void ParseStructDictionary_SvHeroData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroData> target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			// A new dictionary replaces target only when the key exists, so an absent key leaves
			// any earlier dictionary in place.
			target = new Dictionary<int, SvHeroData>();
			int i = 0;
			foreach(var dic in arr){
				// Each hero is parsed into a local first because its id is only known after the
				// Core has run.
				SvHeroData temp = new SvHeroData();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_SvHeroData_Core(dic_child, ref temp, ref stringBuilder);
				// Indexer assignment instead of Add, so a repeated id never throws: ids 5, 7, 5
				// give two entries, and the second hero with id 5 replaces the first.
				target[temp.id] = temp;
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Smallest record here: three int keys, parsed at whatever dictionary level the caller hands
	/// in.
	/// </summary>
	private static void ParseStruct_SkillOneData_Core(Dictionary<string, object> dictionary, ref SkillOneData target, ref StringBuilder stringBuilder){
		ParseInt(dictionary, "skill_id", ref target.skill_id, ref stringBuilder);
		ParseInt(dictionary, "awaken", ref target.awaken, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
	}
	/// <summary>
	/// Called from the hero Core for "tokusei_data", where the value is one dictionary and not a
	/// list.
	/// </summary>
	public static void ParseStruct_SkillOneData(Dictionary<string, object> dictionary, string stName, ref SkillOneData target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			target = new SkillOneData();
			var dic = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SkillOneData_Core(dic, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Called from the hero Core for "skill_data"; an empty list leaves the hero with a zero-length
	/// skill array.
	/// </summary>
	public static void ParseStructArray_SkillOneData(Dictionary<string, object> dictionary, string stName, ref SkillOneData[] target, ref StringBuilder stringBuilder){
		if(dictionary.ContainsKey(stName)){
			var arr = (List<object>)dictionary[stName];
			target = new SkillOneData[arr.Count];
			int i = 0;
			foreach(var dic in arr){
				target[i] = new SkillOneData();
				var dic_child = (Dictionary<string, object>)dic;
				ParseStruct_SkillOneData_Core(dic_child, ref target[i], ref stringBuilder);
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
