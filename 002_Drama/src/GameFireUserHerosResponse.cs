using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "fire user heros"; it declares no data fields.
/// </summary>
public class GameFireUserHerosResponse : ServerWebResponse
{
	public GameFireUserHerosResponse()
		: base()
	{
		this.__type = "GameFireUserHeros";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameFireUserHerosResponse(dictionary, this);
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
