using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "open message inbox"; it declares no data fields.
/// </summary>
public class GameOpenMessageInboxResponse : ServerWebResponse
{
	public GameOpenMessageInboxResponse()
		: base()
	{
		this.__type = "GameOpenMessageInbox";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenMessageInboxResponse(dictionary, this);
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
