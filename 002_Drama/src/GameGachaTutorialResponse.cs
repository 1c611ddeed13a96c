/*
 * Receives the gacha tutorial reply, an array of heroes, which ServerResponseParseHelper fills
 * while ParseResponse steps it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "gacha tutorial"; it carries heroes.
/// </summary>
public class GameGachaTutorialResponse : ServerWebResponse
{
	public SvUserHeroData[] heroes;

	public GameGachaTutorialResponse()
		: base()
	{
		this.__type = "GameGachaTutorial";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGachaTutorialResponse(dictionary, this);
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
				// A parse error ends the loop once SetException records it, so heroes may be left
				// partly filled or unset.
				this.SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
