using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "release friend"; it declares no data fields.
/// </summary>
public class GameReleaseFriendResponse : ServerWebResponse
{
	public GameReleaseFriendResponse()
		: base()
	{
		this.__type = "GameReleaseFriend";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReleaseFriendResponse(dictionary, this);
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
