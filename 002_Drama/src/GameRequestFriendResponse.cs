using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "request friend"; it declares no data fields.
/// </summary>
public class GameRequestFriendResponse : ServerWebResponse
{
	public GameRequestFriendResponse()
		: base()
	{
		this.__type = "GameRequestFriend";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameRequestFriendResponse(dictionary, this);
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
