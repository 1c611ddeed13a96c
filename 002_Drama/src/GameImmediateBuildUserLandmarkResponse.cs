using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "immediate build user landmark"; it declares no data fields.
/// </summary>
public class GameImmediateBuildUserLandmarkResponse : ServerWebResponse
{
	public GameImmediateBuildUserLandmarkResponse()
		: base()
	{
		this.__type = "GameImmediateBuildUserLandmark";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserLandmarkResponse(dictionary, this);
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
