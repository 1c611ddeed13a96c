using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "take user hero"; it declares no data fields.
/// </summary>
public class GameTakeUserHeroResponse : ServerWebResponse
{
	public GameTakeUserHeroResponse()
		: base()
	{
		this.__type = "GameTakeUserHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameTakeUserHeroResponse(dictionary, this);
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
