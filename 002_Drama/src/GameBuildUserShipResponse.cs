using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "build user ship"; it carries user_ship_id.
/// </summary>
public class GameBuildUserShipResponse : ServerWebResponse
{
	public long user_ship_id;

	public GameBuildUserShipResponse()
		: base()
	{
		this.__type = "GameBuildUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameBuildUserShipResponse(dictionary, this);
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
