using System.Collections.Generic;

/// <summary>
/// Quest lookups over the base data (SvQuestData) and the player's quests (SvQuestAllData), the
/// quest last played, and the jumps to the quest map (QuestUtil.Jump.cs).
/// </summary>
public static partial class QuestUtil
{
	// The quest last started (0: none).
	private static int s_last_quest_id;

	#region last quest

	public static void SetLastQuest(int quest_id)
	{
		s_last_quest_id = quest_id;
	}

	public static void ClearLastQuest()
	{
		s_last_quest_id = 0;
	}

	public static int GetLastQuestId()
	{
		return s_last_quest_id;
	}

	public static SvQuestData GetLastBaseQuest()
	{
		return GetBaseQuestByID(s_last_quest_id);
	}

	public static SvQuestAllData GetLastUserQuest()
	{
		return GetUserQuestByID(s_last_quest_id);
	}

	/// <summary>The area of the last quest, or 0.</summary>
	public static int GetLastAreaId()
	{
		SvQuestData quest = GetLastBaseQuest();
		return quest == null ? 0 : quest.area_id;
	}

	/// <summary>The map data of the last quest's area.</summary>
	public static SvMapData GetLastMapData()
	{
		SvQuestData quest = GetLastBaseQuest();
		BaseData base_data = BaseDataManager.GetBaseData();
		if (quest == null || base_data == null || base_data.mapList == null)
		{
			return null;
		}
		return System.Array.Find(base_data.mapList, m => m != null && m.area_id == quest.area_id);
	}

	#endregion

	#region lookups

	public static SvQuestData GetBaseQuestByID(int quest_id)
	{
		BaseData base_data = BaseDataManager.GetBaseData();
		SvQuestData quest;
		if (base_data != null && base_data.questList != null && base_data.questList.TryGetValue(quest_id, out quest))
		{
			return quest;
		}
		return null;
	}

	public static SvQuestAllData GetUserQuestByID(int quest_id)
	{
		SvQuestAllData quest;
		return UserDataManager.Quests.TryGetValue(quest_id, out quest) ? quest : null;
	}

	/// <summary>The base quests placed in the given areas, area by area in id order.</summary>
	public static List<SvQuestData> GetBaseQuestBySeries(int[] area_ids)
	{
		List<SvQuestData> quests = new List<SvQuestData>();
		foreach (int area_id in area_ids)
		{
			QuestListPerArea list = BaseDataManager.GetQuestListPerMap(area_id);
			if (list != null) quests.AddRange(list.m_quests);
		}
		return quests;
	}

	/// <summary>The player's quests placed in the given areas.</summary>
	public static List<SvQuestAllData> GetUserQuestBySeries(int[] area_ids)
	{
		List<SvQuestAllData> quests = new List<SvQuestAllData>();
		foreach (SvQuestData quest in GetBaseQuestBySeries(area_ids))
		{
			SvQuestAllData user_quest = GetUserQuestByID(quest.id);
			if (user_quest != null) quests.Add(user_quest);
		}
		return quests;
	}

	/// <summary>The player's quests of one kind (SvQuestData.type, e.g. 8 for share quests).</summary>
	public static List<SvQuestAllData> GetUserQuestsByKind(int type)
	{
		List<SvQuestAllData> quests = new List<SvQuestAllData>();
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData quest = GetBaseQuestByID(user_quest.quest_id);
			if (quest != null && quest.type == type) quests.Add(user_quest);
		}
		return quests;
	}

	/// <summary>The area's story quest of the highest id (its last chapter), or null.</summary>
	public static SvQuestData GetFinalStoryQuest(int area_id)
	{
		QuestListPerArea list = BaseDataManager.GetQuestListPerMap(area_id);
		if (list == null || list.m_story_quests.Count == 0)
		{
			return null;
		}
		return list.m_story_quests[list.m_story_quests.Count - 1];
	}

	#endregion

	#region what is open

	public static bool IsAreaOpened(int area_id)
	{
		bool opened;
		return UserDataManager.Areas.TryGetValue(area_id, out opened) && opened;
	}

	/// <summary>
	/// The quest's hub (its area and position) is open: the area is open and the player has some
	/// quest at that position.
	/// </summary>
	public static bool IsHubOpened(int quest_id)
	{
		SvQuestData quest = GetBaseQuestByID(quest_id);
		if (quest == null || !IsAreaOpened(quest.area_id))
		{
			return false;
		}
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData other = GetBaseQuestByID(user_quest.quest_id);
			if (other != null && other.area_id == quest.area_id && other.position_id == quest.position_id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The player has the quest and can reach its hub.</summary>
	public static bool CanPlayQuest(int quest_id)
	{
		return GetUserQuestByID(quest_id) != null && IsHubOpened(quest_id);
	}

	/// <summary>Some friend shares a quest that can still be played.</summary>
	public static bool HasFriendShare()
	{
		foreach (SvFriendProfileData friend in UserDataManager.Friends.Values)
		{
			if (friend.share_quest_position_id > 0 && TimeUtil.GetDateTime(friend.share_quest_limit_time) > TimeUtil.Now)
			{
				return true;
			}
		}
		return false;
	}

	#endregion
}
