/// <summary>
/// Shared sentinel values for drama data. -1 and null mark invalid ids, and the string NONE marks
/// no drama. It also holds the message-send sound name and volume, and the fixed ids 10000 and
/// 20000 that mark dynamic hero and crew characters.
/// </summary>
public class DramaDef
{
	public const string INVALID_DRAMA_NAME= "NONE";
	public const string EMPTY_PARAM 	= "";
	public const string CANCEL_PARAM 	= "-1";
	public const int 	INVALID_CHARA_ID= -1;
	public const int	INVALID_OUTER_ID= -1;
	public const string INVALID_BG_ID	= null;
	public const string INVALID_BGM_ID	= null;
	public const string INVALID_OBJ_ID	= null;
	public const string INVALID_EFFECT_ID= null;
	public const int 	INVALID_VOICE_ID= -1;
	public const string BALLOON_DEACTIVATE_PARAM = "-1";
	public const string INVALID_CHARA_TEX = "-1";
	public const int 	INVALID_TEXT_ID = -1;

	public const string MSG_SEND_SE = "SIM_18";
	public const float MSG_SEND_SE_VOL = 0.5f;

	/// 出現修正チェック 名前被りのガードとする
	public const int DYNAMIC_CHARA_HERO_ID	= 10000;	// 英雄ID
	public const int DYNAMIC_CHARA_CREW_ID	= 20000;	// 冒険者ID 冒険者メーカー
}
