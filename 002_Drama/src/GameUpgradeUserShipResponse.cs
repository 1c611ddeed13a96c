using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "upgrade user ship"; it carries ships.
/// </summary>
public class GameUpgradeUserShipResponse : ServerWebResponse
{
	public SvShipAllData[] ships;

	public GameUpgradeUserShipResponse()
		: base()
	{
		this.__type = "GameUpgradeUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameUpgradeUserShipResponse(dictionary, this);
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
