using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "release user crews"; it declares no data fields.
/// </summary>
public class GameReleaseUserCrewsResponse : ServerWebResponse
{
	public GameReleaseUserCrewsResponse()
		: base()
	{
		this.__type = "GameReleaseUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReleaseUserCrewsResponse(dictionary, this);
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
