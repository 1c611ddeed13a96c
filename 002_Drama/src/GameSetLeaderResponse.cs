using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "set leader"; it declares no data fields.
/// </summary>
public class GameSetLeaderResponse : ServerWebResponse
{
	public GameSetLeaderResponse()
		: base()
	{
		this.__type = "GameSetLeader";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSetLeaderResponse(dictionary, this);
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
