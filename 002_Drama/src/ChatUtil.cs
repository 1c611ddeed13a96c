/*
 * Posts hero and quest tag messages to the chat timeline and formats chat strings. Each
 * CheckTimeLine overload filters its candidates, queues a ChatTimeLineData on ChatManager for the
 * selected channel per hit, then calls CheckTimeLineData once.
 */
using UnityEngine;

public class ChatUtil {

	public static void CheckTimeLine(params SvUserHeroData[] heroes) {

		if(!TutorialManager.IsIntroDone) {	// まだ始められない人
			return ;
		}
		
		foreach(var hero in heroes) {
			if(hero == null) {
				continue;
			}
			// Heroes at or above ChatDef.TIMELINE_COND_HERO_RARITY are announced with a hero tag;
			// null entries are skipped.
			if(hero.rarity >= ChatDef.TIMELINE_COND_HERO_RARITY) {
				SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.CHANNEL, ChatViewController.SelectChannel, 
				                                                                       CreateTimeLineMessage(hero)));
			}
		}

		// Called even when nothing was added.
		SingletonBase<ChatManager>.Instance.CheckTimeLineData();
	}

	public static void CheckTimeLine(SvQuestAllData[] quests) {

		if(!TutorialManager.IsIntroDone) {	// まだ始められない人
			return ;
		}

		var _appear_timer = Mathf.FloorToInt(BaseDataManager.GetDefineData(DefineDataType.SHARE_QUEST_APPEAR_TIME));
		// Example: a define value of 8 gives 480 and a threshold of 450, so quests whose time_left
		// is 450 or more are posted.
		var _share_appear_time_8h = _appear_timer * 60;

		var _threshold_time = _share_appear_time_8h - 30;	// クエストの出現時間からおおよそ30分経過したクエストの情報を通知

		foreach(var quest in quests) {

			var bq_data = QuestUtil.GetBaseQuestByID(quest.quest_id);
			// Only quests whose base quest type is 8 are considered.
			if(bq_data.type != 8) {
				continue;
			}


			if(quest.time_left >= _threshold_time) {
				SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.CHANNEL, ChatViewController.SelectChannel,
				                                                                       CreateTimeLineMessage(quest)));
			}
		}

		SingletonBase<ChatManager>.Instance.CheckTimeLineData();
	}

	private static ChatTimeLineData CreateTimeLineData(string category, int channel, string message) {
		return new ChatTimeLineData(category, channel, message);
	}

	private static string CreateTimeLineMessage(SvUserHeroData hero) {
		// Passes the four hero values in the order the hero tag requires.
		return ChatMessageProcessor.CreateHeroTag(hero.hero_id, hero.level, hero.evolve_count, hero.rarity, hero.awakening_type);
	}

	private static string CreateTimeLineMessage(SvQuestAllData quest) {
		return ChatMessageProcessor.CreateQuestTag(quest.quest_id);
	}

	public static string GetUserNameText(string user_name) {
		// Wraps the name, itself set in square brackets, in underline markup.
		return string.Format("[u][{0}][/u]", user_name);
	}

	public static string GetChannelText(int ch) {
		return string.Format(Localization.Get("CHAT_CHANNEL_TAB"), ch);
	}

	public static SSvChatMessage GetConnetErrorMessage() {
		// uid is long.MaxValue, the largest possible value, with user id -1 and user name SYSTEM.
		return CreateSSvChatMessage(long.MaxValue, ChatCategoryName.SYSTEM, -1, "SYSTEM", Localization.Get("CHAT_MSG_CONNECT_ERROR"));
	}

	private static SSvChatMessage CreateSSvChatMessage(long arg_uid, string arg_cat, int arg_user_id, string arg_user, string arg_msg, int arg_world_id = -1) {
		var _chat = new SSvChatMessage();
		_chat.uid = arg_uid;
		_chat.cat = arg_cat;
		_chat.user_id = arg_user_id;
		_chat.user = arg_user;
		_chat.msg = arg_msg;
		_chat.world_id = arg_world_id;
		return _chat;
	}
}
