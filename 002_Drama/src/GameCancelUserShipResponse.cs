using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "cancel user ship"; it declares no data fields.
/// </summary>
public class GameCancelUserShipResponse : ServerWebResponse
{
	public GameCancelUserShipResponse()
		: base()
	{
		this.__type = "GameCancelUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameCancelUserShipResponse(dictionary, this);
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
