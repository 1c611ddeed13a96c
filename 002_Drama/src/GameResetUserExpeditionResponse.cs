using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "reset user expedition"; it declares no data fields.
/// </summary>
public class GameResetUserExpeditionResponse : ServerWebResponse
{
	public GameResetUserExpeditionResponse()
		: base()
	{
		this.__type = "GameResetUserExpedition";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameResetUserExpeditionResponse(dictionary, this);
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
