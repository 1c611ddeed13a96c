using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "receive item inbox"; it declares no data fields.
/// </summary>
public class GameReceiveItemInboxResponse : ServerWebResponse
{
	public GameReceiveItemInboxResponse()
		: base()
	{
		this.__type = "GameReceiveItemInbox";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReceiveItemInboxResponse(dictionary, this);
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
