using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "collect resources"; it declares no data fields.
/// </summary>
public class GameCollectResourcesResponse : ServerWebResponse
{
	public GameCollectResourcesResponse()
		: base()
	{
		this.__type = "GameCollectResources";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameCollectResourcesResponse(dictionary, this);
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
