using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "sell user heroes"; it carries total_hero_price, total_crew_price.
/// </summary>
public class GameSellUserHeroesResponse : ServerWebResponse
{
	public int total_hero_price;

	public int total_crew_price;

	public GameSellUserHeroesResponse()
		: base()
	{
		this.__type = "GameSellUserHeroes";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSellUserHeroesResponse(dictionary, this);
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
