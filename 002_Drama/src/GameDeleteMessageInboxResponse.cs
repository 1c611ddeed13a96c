using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "delete message inbox"; it declares no data fields.
/// </summary>
public class GameDeleteMessageInboxResponse : ServerWebResponse
{
	public GameDeleteMessageInboxResponse()
		: base()
	{
		this.__type = "GameDeleteMessageInbox";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameDeleteMessageInboxResponse(dictionary, this);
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
