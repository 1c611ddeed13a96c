/*
 * Receives the evolve reply, a single hero. ServerResponseParseHelper fills it as ParseResponse
 * steps its enumerator, and parsing stops at the first exception, which SetException records.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "evolve"; it carries hero.
/// </summary>
public class GameEvolveResponse : ServerWebResponse
{
	public SvUserHeroData hero;

	public GameEvolveResponse()
		: base()
	{
		this.__type = "GameEvolve";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameEvolveResponse(dictionary, this);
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
			// Each step yields the inner enumerator itself, not its Current value.
			yield return enumerator;
		}
	}
}
