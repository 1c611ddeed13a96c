/*
 * Defines chat constants, the mapping from ChatCategory values to short category strings, and
 * ChatRoomData, which describes one chat tab and decides which categories it shows.
 */
using UnityEngine;


public class ChatDef
{
	public const int CASHE_MAX = 30;
	public const int CHANNEL_RANGE_DEFAULT = 20;

	public const int CHANNEL_DEFAULT = 0;
	public const string CATEGORY_DEFAULT = "wg";

	public readonly static int TIMELINE_COND_HERO_RARITY = 5;			// u;<uid>;<lv>;<rarity> の rarity
	public readonly static int TIMELINE_COND_QUEST_TIME_LEFT = 60*59;	// q;<stage>;<start>;<end> の<end>-<now>

	public const string CHAT_CHANNEL_KEY = "chat_channel_key";

	public const long SYSTEM_MSG_UID = long.MaxValue;
}

public static class ChatCategoryName
{
	/// <summary>
	/// Indexed by the ChatCategory value cast to int, so the order must follow that enum's integer
	/// values; an index past 3 throws IndexOutOfRangeException.
	/// </summary>
	private readonly static string[] NAMES =
	{
		"s" ,"wg" , "w", "wn" ,
	};
	public readonly static string SYSTEM    = NAMES[(int)ChatCategory.SYSTEM];
	public readonly static string CHANNEL   = NAMES[(int)ChatCategory.Channel];
	public readonly static string ALL       = NAMES[(int)ChatCategory.All];
	public readonly static string ALLIANCE  = NAMES[(int)ChatCategory.Alliance];

	public static string TypeToName(ChatCategory type)
	{
		return NAMES[(int)type];
	}
}

public class ChatRoomData
{
	public ChatCategory cat_type;	// カテゴリーの種類
	public string name_key;			// 表示名称キー
	public int tab_index;			// タブ表示順
	public ColorType color;			// 基本色
	public string[] disp_cats;		// 表示するカテゴリー

	public string GetRoomName( int ch = 0 )
	{
		// Channel tabs are named from the channel number; every other tab uses its localization
		// key and ignores ch.
		if( cat_type == ChatCategory.Channel )
		{
			return ChatUtil.GetChannelText( ch );
		}

		return Localization.Get( name_key );
	}

	// カテゴリー表示判定
	public bool IsDispOK( string catrgory )
	{
		// Exact, case-sensitive match against each listed category.
		foreach( string s in disp_cats ) {
			if( s == catrgory ) return true;
		}
		return false;
	}
}
