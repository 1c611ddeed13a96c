using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "sell user crews"; it carries total_price.
/// </summary>
public class GameSellUserCrewsResponse : ServerWebResponse
{
	public int total_price;

	public GameSellUserCrewsResponse()
		: base()
	{
		this.__type = "GameSellUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSellUserCrewsResponse(dictionary, this);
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
