using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "put user heroes"; it declares no data fields.
/// </summary>
public class GamePutUserHeroesResponse : ServerWebResponse
{
	public GamePutUserHeroesResponse()
		: base()
	{
		this.__type = "GamePutUserHeroes";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePutUserHeroesResponse(dictionary, this);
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
