using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "notify ship display"; it declares no data fields.
/// </summary>
public class GameNotifyShipDisplayResponse : ServerWebResponse
{
	public GameNotifyShipDisplayResponse()
		: base()
	{
		this.__type = "GameNotifyShipDisplay";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameNotifyShipDisplayResponse(dictionary, this);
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
