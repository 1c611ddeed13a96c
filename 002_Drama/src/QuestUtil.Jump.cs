// The jumps of QuestUtil to the quest map: the map scene opens where GameWork.s_map_start_data says.
public static partial class QuestUtil
{
	/// <summary>Opens the quest map on the quest (its area, hub and the quest itself).</summary>
	public static void JumpQuestMap(int quest_id, bool is_confirm = false, DIALOG_KIND kind = DIALOG_KIND.NONE)
	{
		SvQuestData quest = GetBaseQuestByID(quest_id);
		if (quest == null)
		{
			return;
		}
		Jump(quest.area_id, quest.position_id, quest.id, is_confirm, kind);
	}

	/// <summary>Opens the quest map on the quest's area only.</summary>
	public static void JumpAreaMap(int quest_id, bool is_confirm = false, DIALOG_KIND kind = DIALOG_KIND.NONE)
	{
		SvQuestData quest = GetBaseQuestByID(quest_id);
		if (quest == null)
		{
			return;
		}
		Jump(quest.area_id, 0, 0, is_confirm, kind);
	}

	/// <summary>Opens the quest map on the hub where a friend's shared quest (type 8) is placed.</summary>
	public static void JumpFriendShareHub(int position_id)
	{
		BaseData base_data = BaseDataManager.GetBaseData();
		if (base_data == null || base_data.questList == null)
		{
			return;
		}
		SvQuestData found = null;
		foreach (SvQuestData quest in base_data.questList.Values)
		{
			if (quest == null || quest.position_id != position_id) continue;
			if (found == null || (quest.type == 8 && found.type != 8)) found = quest;
		}
		if (found == null)
		{
			return;
		}
		Jump(found.area_id, position_id, 0, false, DIALOG_KIND.NONE);
	}

	/// <summary>With is_confirm the dialog of kind asks first, and only a yes goes.</summary>
	private static void Jump(int area_id, int hub_id, int quest_id, bool is_confirm, DIALOG_KIND kind)
	{
		System.Action go = () =>
		{
			MapStartData data = GameWork.s_map_start_data;
			if (data == null)
			{
				data = new MapStartData();
				GameWork.s_map_start_data = data;
			}
			data.m_is_open_quest = true;
			data.m_open_quest_area = area_id;
			data.m_open_quest_hub = hub_id;
			data.m_open_quest_id = quest_id;
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.map));
		};

		if (is_confirm && kind != DIALOG_KIND.NONE)
		{
			DialogBase dialog = DialogMessage.Open(kind, null, (WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.YES || rep == WindowResponse.Reply.Yes)
				{
					go();
				}
			});
			// A kind the dialog table lacks opens nothing; the jump then goes without asking.
			if (dialog != null)
			{
				return;
			}
		}
		go();
	}
}
