/*
 * Fills user from a parsed reply dictionary by stepping a helper's parse enumerator, and records
 * any exception the helper throws through SetException so it does not escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get profile"; it carries user.
/// </summary>
public class GameGetProfileResponse : ServerWebResponse
{
	public SvFriendProfileData user;

	public GameGetProfileResponse()
		: base()
	{
		this.__type = "GameGetProfile";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetProfileResponse(dictionary, this);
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
			// This stays outside the try, because C# forbids yield return inside a try block that
			// has a catch clause.
			yield return enumerator;
		}
	}
}
