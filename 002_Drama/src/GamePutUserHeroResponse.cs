using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "put user hero"; it declares no data fields.
/// </summary>
public class GamePutUserHeroResponse : ServerWebResponse
{
	public GamePutUserHeroResponse()
		: base()
	{
		this.__type = "GamePutUserHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePutUserHeroResponse(dictionary, this);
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
