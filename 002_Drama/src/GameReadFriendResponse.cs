using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "read friend"; it declares no data fields.
/// </summary>
public class GameReadFriendResponse : ServerWebResponse
{
	public GameReadFriendResponse()
		: base()
	{
		this.__type = "GameReadFriend";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReadFriendResponse(dictionary, this);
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
