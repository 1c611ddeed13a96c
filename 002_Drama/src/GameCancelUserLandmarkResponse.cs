using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "cancel user landmark"; it declares no data fields.
/// </summary>
public class GameCancelUserLandmarkResponse : ServerWebResponse
{
	public GameCancelUserLandmarkResponse()
		: base()
	{
		this.__type = "GameCancelUserLandmark";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameCancelUserLandmarkResponse(dictionary, this);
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
