using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user data"; it carries user_id, friend_code, server_time,
/// functions.
/// </summary>
public class GameGetUserDataResponse : ServerWebResponse
{
	public int user_id;

	public int friend_code;

	public long server_time;

	public SvGameFunctionData functions;

	public GameGetUserDataResponse()
		: base()
	{
		this.__type = "GameGetUserData";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserDataResponse(dictionary, this);
		while (true) 
		{
			try 
			{
				if (!enumerator.MoveNext()) 
				{
					break;
				}
			}
			catch (Exception ex) 
			{
				this.SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
