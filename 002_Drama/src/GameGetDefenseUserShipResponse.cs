using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get defense user ship"; it carries ships, soldiers.
/// </summary>
public class GameGetDefenseUserShipResponse : ServerWebResponse
{
	public SvShipAllData[] ships;

	public SvSoldierTeamObj[] soldiers;

	public GameGetDefenseUserShipResponse()
		: base()
	{
		this.__type = "GameGetDefenseUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetDefenseUserShipResponse(dictionary, this);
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
