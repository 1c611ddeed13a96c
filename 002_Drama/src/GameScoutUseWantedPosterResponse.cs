using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "scout use wanted poster"; it carries hero, used_item.
/// </summary>
public class GameScoutUseWantedPosterResponse : ServerWebResponse
{
	public SvUserHeroData hero;

	public SvItemData used_item;

	public GameScoutUseWantedPosterResponse()
		: base()
	{
		this.__type = "GameScoutUseWantedPoster";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameScoutUseWantedPosterResponse(dictionary, this);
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
