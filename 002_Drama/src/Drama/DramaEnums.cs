using System;

namespace Drama
{
	/// <summary>
	/// Command names of column 1 of a drama script. Scripts name them as text; the order follows
	/// CommandParser's table.
	/// </summary>
	public enum COMMAND
	{
		INIT,
		TALK,
		TALK_OUT,
		NARRATION,
		BGM,
		BG,
		SE,
		EFFECT,
		TWEEN_SCREEN,
		WAIT,
		PUT_CHARA,
		PUT_OBJ,
		SELECTION_SET,
		SELECTION,
		FADE,
		TUTORIAL,
		EXPLANATION,
		TALK_SYS,
		SCENE_CHANGE,
		CLEAR,
		CHARA_BRANCH_SET,
		JOIN_IN,
		AWAKENING,
		END,
	}

	/// <summary>
	/// Asset kinds a command needs; one bit each, so a command may need several
	/// (LoadRequierment splits them with BitEnum.ToEnumArray).
	/// </summary>
	[Flags]
	public enum ASSET
	{
		NONE		= 0,
		BG			= 1 << 0,
		BGM			= 1 << 1,
		EFFECT		= 1 << 2,
		TEXT		= 1 << 3,
		TEX_CHARA	= 1 << 4,
		TEX_OBJ		= 1 << 5,
		VOICE		= 1 << 6,
	}

	/// <summary>
	/// Screen places of the drama (the player's alignment nodes); NONE closes the system text box.
	/// </summary>
	public enum ALIGNMENT
	{
		NONE,
		TOP,
		CENTER,
		BOTTOM,
		LEFT,
		RIGHT,
	}

	/// <summary>
	/// Character slots. STAY keeps the character where it stands; NONE takes it off the stage.
	/// </summary>
	public enum CHARA_POS
	{
		LEFT,
		RIGHT,
		STAY,
		NONE,
	}

	/// <summary>
	/// Who speaks. LEFT and RIGHT must stay 0 and 1 (TalkHandler casts 0 and 1 to them).
	/// </summary>
	public enum TALKER
	{
		None = -1,
		LEFT = 0,
		RIGHT = 1,
		NARRATION,
		TEXT_BOX,
		OUTSIDE,
	}

	/// <summary>
	/// Balloon shapes of a line.
	/// </summary>
	public enum BALLOON_TYPE
	{
		NORMAL,
		SHOCK,
		THINK,
	}

	/// <summary>
	/// Movements of a character picture (TalkerCharacter.ExecMovement).
	/// </summary>
	public enum CHARA_MOVEMENT
	{
		NONE,
		JUMP,
		SHAKE,
	}

	/// <summary>
	/// Movements of the whole screen (TweenHandler).
	/// </summary>
	public enum SCREEN_MOVEMENT
	{
		SOFT_VIBRATION,
	}

	/// <summary>
	/// CHARA_BRANCH_SET: the tag is set when the personal's hero has joined (PRESENCE) or has not
	/// (ABSENCE).
	/// </summary>
	public enum CHARA_BRANCH
	{
		PRESENCE,
		ABSENCE,
	}

	/// <summary>
	/// Fade directions: IN clears the screen from the colour, OUT covers it, OUT_IN does both.
	/// </summary>
	public enum FADE
	{
		IN,
		OUT,
		OUT_IN,
	}

	/// <summary>
	/// Fade colours; each value packs 0xRRGGBB (FadeCommand unpacks it).
	/// </summary>
	public enum COLOR : uint
	{
		BLACK	= 0x000000,
		WHITE	= 0xFFFFFF,
	}
}
