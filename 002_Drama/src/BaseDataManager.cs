using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the master data the server sends (BaseData) and looks records up in it. A lookup that
/// finds nothing returns null (a define that is missing returns 0).
/// </summary>
public partial class BaseDataManager
{
	private static BaseData s_base_data;

	// Built on first use from s_base_data and dropped when new base data comes.
	private static Dictionary<int, HeroPersonalData> s_personal_cache = new Dictionary<int, HeroPersonalData>();
	private static Dictionary<int, QuestListPerArea> s_area_quest_cache = new Dictionary<int, QuestListPerArea>();

	public static void SetBaseData(BaseData base_data)
	{
		s_base_data = base_data;
		s_personal_cache.Clear();
		s_area_quest_cache.Clear();
	}

	public static BaseData GetBaseData()
	{
		return s_base_data;
	}

	/// <summary>
	/// Forgets the base data (the test accessors clear it before logging in again).
	/// </summary>
	private static void Clear()
	{
		SetBaseData(null);
	}

	/// <summary>The value of the SvDefine whose key is the type's name.</summary>
	public static float GetDefineData(DefineDataType type)
	{
		string key = type.ToString();
		if (s_base_data != null && s_base_data.defineList != null)
		{
			foreach (SvDefine define in s_base_data.defineList)
			{
				if (define != null && define.key == key)
				{
					return define.value;
				}
			}
		}
		Debug.LogWarning("BaseDataManager: no define " + key);
		return 0f;
	}

	#region ships

	public static SvShipData GetSvShipData(int ship_id)
	{
		return Find(s_base_data == null ? null : s_base_data.shipList, ship_id);
	}

	public static SvShipLevelData GetSvShipLevelData(int ship_id, int level)
	{
		SvShipData ship = GetSvShipData(ship_id);
		if (ship == null || ship.level == null)
		{
			return null;
		}
		return System.Array.Find(ship.level, l => l != null && l.level_id == level);
	}

	public static SvShipObjectData GetSvShipObjectData(int obj_id)
	{
		return Find(s_base_data == null ? null : s_base_data.shipObjectList, obj_id);
	}

	public static SvShipObjectLevelData GetSvShipObjectLevelData(int obj_id, int level)
	{
		SvShipObjectData obj = GetSvShipObjectData(obj_id);
		if (obj == null || obj.level == null)
		{
			return null;
		}
		return System.Array.Find(obj.level, l => l != null && l.level_id == level);
	}

	public static SvShipCannonLevelData GetSvShipCannonLevelData(int cannon_id, int level)
	{
		SvShipCannonData cannon = Find(s_base_data == null ? null : s_base_data.shipCannonList, cannon_id);
		if (cannon == null || cannon.level == null)
		{
			return null;
		}
		return System.Array.Find(cannon.level, l => l != null && l.level_id == level);
	}

	#endregion

	#region heroes and crews

	/// <summary>
	/// The personal data with the awakening quests of that character and its heroes, both in id
	/// order; null when the personal id is unknown.
	/// </summary>
	public static HeroPersonalData GetHeroPersonalData(int personal_id)
	{
		HeroPersonalData data;
		if (s_personal_cache.TryGetValue(personal_id, out data))
		{
			return data;
		}
		SvHeroPersonalData personal = Find(s_base_data == null ? null : s_base_data.heroPersonalList, personal_id);
		if (personal == null)
		{
			return null;
		}
		data = new HeroPersonalData();
		data.m_personal_data = personal;
		if (s_base_data.questList != null)
		{
			foreach (SvQuestData quest in s_base_data.questList.Values)
			{
				if (quest != null && quest.awaken_hero_personal_id == personal_id) data.m_awakening_quests.Add(quest);
			}
			data.m_awakening_quests.Sort((a, b) => a.id.CompareTo(b.id));
		}
		if (s_base_data.heroList != null)
		{
			foreach (SvHeroData hero in s_base_data.heroList.Values)
			{
				if (hero != null && hero.personal_id == personal_id) data.m_heroes.Add(hero);
			}
			data.m_heroes.Sort((a, b) => a.id.CompareTo(b.id));
		}
		s_personal_cache[personal_id] = data;
		return data;
	}

	/// <summary>The personal data of the character whose awakening quest this is.</summary>
	public static HeroPersonalData GetHeroPersonalDataFromQuestID(int quest_id)
	{
		SvQuestData quest = Find(s_base_data == null ? null : s_base_data.questList, quest_id);
		if (quest == null || quest.awaken_hero_personal_id == 0)
		{
			return null;
		}
		return GetHeroPersonalData(quest.awaken_hero_personal_id);
	}

	public static SvHeroLevelData GetHeroLevelData(int growth_type, int level)
	{
		Dictionary<int, SvHeroLevelData> levels = GetHeroLevelDataList(growth_type);
		SvHeroLevelData data;
		return levels != null && levels.TryGetValue(level, out data) ? data : null;
	}

	/// <summary>The levels of one hero growth type by level; null when the type is unknown.</summary>
	public static Dictionary<int, SvHeroLevelData> GetHeroLevelDataList(int growth_type)
	{
		if (s_base_data == null || s_base_data.heroGrowthTypeList == null)
		{
			return null;
		}
		SvHeroGrowthTypeData growth = System.Array.Find(s_base_data.heroGrowthTypeList, g => g != null && g.growth_type == growth_type);
		if (growth == null || growth.level == null)
		{
			return null;
		}
		Dictionary<int, SvHeroLevelData> levels = new Dictionary<int, SvHeroLevelData>();
		foreach (SvHeroLevelData level in growth.level)
		{
			if (level != null) levels[level.level_id] = level;
		}
		return levels;
	}

	public static SvCrewLevelData GetCrewLevelData(int growth_type, int level)
	{
		Dictionary<int, SvCrewLevelData> levels = GetCrewLevelDataList(growth_type);
		SvCrewLevelData data;
		return levels != null && levels.TryGetValue(level, out data) ? data : null;
	}

	/// <summary>The levels of one crew growth type by level; null when the type is unknown.</summary>
	public static Dictionary<int, SvCrewLevelData> GetCrewLevelDataList(int growth_type)
	{
		if (s_base_data == null || s_base_data.crewGrowthTypeList == null)
		{
			return null;
		}
		SvCrewGrowthTypeData growth = System.Array.Find(s_base_data.crewGrowthTypeList, g => g != null && g.growth_type == growth_type);
		if (growth == null || growth.level == null)
		{
			return null;
		}
		Dictionary<int, SvCrewLevelData> levels = new Dictionary<int, SvCrewLevelData>();
		foreach (SvCrewLevelData level in growth.level)
		{
			if (level != null) levels[level.level_id] = level;
		}
		return levels;
	}

	/// <summary>The rarity row of a crew rarity type (SvCrewData.crew_type_id).</summary>
	public static SvCrewRarityData GetSvCrewRarityData(int rarity_type, int rarity)
	{
		if (s_base_data == null || s_base_data.crewRarityTypeList == null)
		{
			return null;
		}
		SvCrewRarityTypeData type = System.Array.Find(s_base_data.crewRarityTypeList, t => t != null && t.rarity_type == rarity_type);
		if (type == null || type.rarity == null)
		{
			return null;
		}
		return System.Array.Find(type.rarity, r => r != null && r.rarity_id == rarity);
	}

	public static SvCrewSkillData GetCrewSkillData(int skill_id)
	{
		if (s_base_data == null || s_base_data.crewSkillList == null)
		{
			return null;
		}
		return System.Array.Find(s_base_data.crewSkillList, s => s != null && s.skill == skill_id);
	}

	/// <summary>Sell prices by rarity (the records' id).</summary>
	public static SvUnitSellingData GetSvUnitSellingData(int rarity)
	{
		return Find(s_base_data == null ? null : s_base_data.unitSellingList, rarity);
	}

	#endregion

	#region items, resources, maps and the rest

	public static SvItemTrainingData GetItemTraningData(int item_category, int item_id)
	{
		if (s_base_data == null || s_base_data.itemTrainingList == null)
		{
			return null;
		}
		return System.Array.Find(s_base_data.itemTrainingList, i => i != null && i.item_category == item_category && i.item_id == item_id);
	}

	public static SvItemResourceTicketData GetItemResourceTicketData(int item_category, int item_id)
	{
		if (s_base_data == null || s_base_data.itemResourceTicketList == null)
		{
			return null;
		}
		return System.Array.Find(s_base_data.itemResourceTicketList, i => i != null && i.item_category == item_category && i.item_id == item_id);
	}

	/// <summary>The CP-to-resource rate table as sent.</summary>
	public static SvResourceCpRateData[] GetResourceCpRateData()
	{
		return s_base_data == null ? null : s_base_data.cpRateList;
	}

	/// <summary>The exchange rate whose id is the exchange type.</summary>
	public static SvResourceExchangeData GetResourceExchangeData(int type)
	{
		if (s_base_data == null || s_base_data.cpExchangeList == null)
		{
			return null;
		}
		return System.Array.Find(s_base_data.cpExchangeList, e => e != null && e.id == type);
	}

	/// <summary>Whether the map of the area is enabled (SvMapData.is_enable).</summary>
	public static bool GetMapEnable(int area_id)
	{
		if (s_base_data == null || s_base_data.mapList == null)
		{
			return false;
		}
		SvMapData map = System.Array.Find(s_base_data.mapList, m => m != null && m.area_id == area_id);
		return map != null && map.is_enable == 1;
	}

	/// <summary>The quests placed in the area, in id order; null before base data.</summary>
	public static QuestListPerArea GetQuestListPerMap(int area_id)
	{
		QuestListPerArea list;
		if (s_area_quest_cache.TryGetValue(area_id, out list))
		{
			return list;
		}
		if (s_base_data == null || s_base_data.questList == null)
		{
			return null;
		}
		List<SvQuestData> quests = new List<SvQuestData>();
		foreach (SvQuestData quest in s_base_data.questList.Values)
		{
			if (quest != null && quest.area_id == area_id) quests.Add(quest);
		}
		quests.Sort((a, b) => a.id.CompareTo(b.id));
		list = new QuestListPerArea(area_id);
		foreach (SvQuestData quest in quests)
		{
			list.AddQuest(quest);
		}
		s_area_quest_cache[area_id] = list;
		return list;
	}

	/// <summary>The banners of one group, in the order sent (their times are checked by the banner).</summary>
	public static List<SvRotationBanner> GetRotationBanner(int group_id)
	{
		List<SvRotationBanner> banners = new List<SvRotationBanner>();
		if (s_base_data != null && s_base_data.bannerList != null)
		{
			foreach (SvRotationBanner banner in s_base_data.bannerList)
			{
				if (banner != null && banner.group_id == group_id) banners.Add(banner);
			}
		}
		return banners;
	}

	/// <summary>The chat settings (the first chat record).</summary>
	public static SvChatData GetSvChatData()
	{
		if (s_base_data == null || s_base_data.chatList == null || s_base_data.chatList.Length == 0)
		{
			return null;
		}
		return s_base_data.chatList[0];
	}

	public static SvUserLevelData GetSvUserLevelData(int level)
	{
		if (s_base_data == null || s_base_data.userLevelList == null)
		{
			return null;
		}
		return System.Array.Find(s_base_data.userLevelList, l => l != null && l.level_id == level);
	}

	#endregion

	private static T Find<T>(Dictionary<int, T> list, int id) where T : class
	{
		T data;
		return list != null && list.TryGetValue(id, out data) ? data : null;
	}
}
