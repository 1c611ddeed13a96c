/*
 * Fills the found player's profile by driving the parse helper's enumerator one step at a time,
 * and stores any exception from a step through SetException instead of letting it escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "search friend"; it carries friend.
/// </summary>
public class GameSearchFriendResponse : ServerWebResponse
{
	public SvFriendProfileData friend;

	public GameSearchFriendResponse()
		: base()
	{
		this.__type = "GameSearchFriend";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSearchFriendResponse(dictionary, this);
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
			// The yield sits outside the try because C# forbids yield return inside a try block
			// that has a catch clause.
			yield return enumerator;
		}
	}
}
