using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "upgrade user ship obj"; it declares no data fields.
/// </summary>
public class GameUpgradeUserShipObjResponse : ServerWebResponse
{
	public GameUpgradeUserShipObjResponse()
		: base()
	{
		this.__type = "GameUpgradeUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameUpgradeUserShipObjResponse(dictionary, this);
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
