using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "scout user hero"; it carries hero.
/// </summary>
public class GameScoutUserHeroResponse : ServerWebResponse
{
	public SvUserHeroData hero;

	public GameScoutUserHeroResponse()
		: base()
	{
		this.__type = "GameScoutUserHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameScoutUserHeroResponse(dictionary, this);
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
