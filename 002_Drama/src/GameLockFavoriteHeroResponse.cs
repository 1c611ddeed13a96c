using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "lock favorite hero"; it declares no data fields.
/// </summary>
public class GameLockFavoriteHeroResponse : ServerWebResponse
{
	public GameLockFavoriteHeroResponse()
		: base()
	{
		this.__type = "GameLockFavoriteHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameLockFavoriteHeroResponse(dictionary, this);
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
