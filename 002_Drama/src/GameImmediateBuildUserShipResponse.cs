using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "immediate build user ship"; it carries ships.
/// </summary>
public class GameImmediateBuildUserShipResponse : ServerWebResponse
{
	public SvShipAllData[] ships;

	public GameImmediateBuildUserShipResponse()
		: base()
	{
		this.__type = "GameImmediateBuildUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserShipResponse(dictionary, this);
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
