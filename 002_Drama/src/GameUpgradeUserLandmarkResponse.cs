using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "upgrade user landmark"; it declares no data fields.
/// </summary>
public class GameUpgradeUserLandmarkResponse : ServerWebResponse
{
	public GameUpgradeUserLandmarkResponse()
		: base()
	{
		this.__type = "GameUpgradeUserLandmark";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameUpgradeUserLandmarkResponse(dictionary, this);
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
