using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "cancel user ship obj"; it declares no data fields.
/// </summary>
public class GameCancelUserShipObjResponse : ServerWebResponse
{
	public GameCancelUserShipObjResponse()
		: base()
	{
		this.__type = "GameCancelUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameCancelUserShipObjResponse(dictionary, this);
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
