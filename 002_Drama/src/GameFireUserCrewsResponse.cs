using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "fire user crews"; it declares no data fields.
/// </summary>
public class GameFireUserCrewsResponse : ServerWebResponse
{
	public GameFireUserCrewsResponse()
		: base()
	{
		this.__type = "GameFireUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameFireUserCrewsResponse(dictionary, this);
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
