/*
 * Receives the GameDenyFriendRequest reply, declares no fields, and leaves the reading of the
 * dictionary to ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameDenyFriendRequestResponse : ServerWebResponse
{
	public GameDenyFriendRequestResponse()
		: base()
	{
		this.__type = "GameDenyFriendRequest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameDenyFriendRequestResponse(dictionary, this);
		while (true) 
		{
			// MoveNext alone is guarded because C# disallows yield return in a try that has a
			// catch. On an exception, SetException records it and the loop exits.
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
