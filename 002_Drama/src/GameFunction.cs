/*
 * Holds two kinds of switches: server feature flags, received through SetGameFunctionData and read
 * by IsEnabled, and local option toggles. The option toggles are stored as integers through
 * SystemFunction under the names in OPTION_PREFS_NAME. Each option's key is found by using its
 * Type value as an index into that table, and the stored integer is cast to Value.
 */
using System;

public static class GameFunction
{
	public enum Type
	{
		BGM,
		SE,
		PUSH,
		SKIP,
		LANG,

		MAX
	}

	public enum Value
	{
		ON,
		OFF,

		MAX
	}

	public enum EnableType
	{
		CHAT,
		INVITE,
		HELP,
		CREDITS,
		STORE,
		PICTURE_BOOK,
		PVP,
		RANKING,
	}

	/// <summary>
	/// Indexed by (int)Type, so the order must match Type; MAX has no entry.
	/// </summary>
	private static readonly string[] OPTION_PREFS_NAME = 
	{
		"OPTION_BGM",
		"OPTION_SE",
		"OPTION_PUSH",
		"OPTION_SKIP",
		"OPTION_LANG",
	};

	private static SvGameFunctionData s_game_function_data = null;

	public static event Action<SvGameFunctionData> eventUpdateSvGameFunctionData;

	public static void SetGameFunctionData( SvGameFunctionData game_function_data )
	{
		// A null argument keeps the previous data and raises no event.
		if ( game_function_data == null ) return;

		s_game_function_data = game_function_data;

		if ( eventUpdateSvGameFunctionData != null )
		{
			eventUpdateSvGameFunctionData( s_game_function_data );
		}
	}

	public static bool IsEnabled( EnableType type )
	{
		// Every feature reads as disabled until server data arrives; a flag counts as on only when
		// it equals 1.
		if ( s_game_function_data == null ) return false;

		switch ( type )
		{
		case EnableType.CHAT:		return s_game_function_data.enable_chat == 1;
		case EnableType.INVITE:		return s_game_function_data.enable_invite == 1;
		case EnableType.STORE:		return s_game_function_data.enable_store == 1;
		case EnableType.PICTURE_BOOK:	return s_game_function_data.enable_picture_book == 1;
		case EnableType.PVP:		return s_game_function_data.enable_pvp == 1;
		case EnableType.RANKING:	return s_game_function_data.enable_ranking == 1;
		case EnableType.CREDITS:	return s_game_function_data.enable_credits == 1;
		case EnableType.HELP:		return s_game_function_data.enable_help == 1;
		}

		return false;
	}

	public static bool IsEnabled_BGM()
	{
		return IsEnabledFunction( Type.BGM );
	}
	public static bool IsEnabled_SE()
	{
		return IsEnabledFunction( Type.SE );
	}
	public static bool IsSkipDrama()
	{
		return IsEnabledFunction( Type.SKIP );
	}

	public static bool IsEnabledFunction( Type type )
	{
		// A key that was never saved loads 0, which is Value.ON, so options default to on.
		Value value = (Value)LoadPlayerPrefs( type );

		return value == Value.ON;
	}

	public static void SetFunctionEnable( Type type, bool is_enable )
	{
		Value value = is_enable ? Value.ON : Value.OFF;

		SavePlayerPrefs( type, value );
	}

	private static int LoadPlayerPrefs( Type type )
	{
		return SystemFunction.LoadInt( OPTION_PREFS_NAME[ (int)type ], 0 );
	}

	private static void SavePlayerPrefs( Type type, Value value )
	{
		SystemFunction.SaveInt( OPTION_PREFS_NAME[ (int)type ], (int)value );
	}
}
