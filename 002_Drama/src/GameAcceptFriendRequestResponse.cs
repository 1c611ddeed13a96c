using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Receives the GameAcceptFriendRequest reply and adds no fields of its own. Parsing is delegated
/// to ServerResponseParseHelper.
/// </summary>
public class GameAcceptFriendRequestResponse : ServerWebResponse
{
	public GameAcceptFriendRequestResponse()
		: base()
	{
		this.__type = "GameAcceptFriendRequest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameAcceptFriendRequestResponse(dictionary, this);
		while (true) 
		{
			// The try wraps only MoveNext because yield return cannot appear in a try with a
			// catch. An exception is kept through SetException and iteration stops.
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
