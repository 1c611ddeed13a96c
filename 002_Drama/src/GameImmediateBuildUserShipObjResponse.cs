using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "immediate build user ship obj"; it declares no data fields.
/// </summary>
public class GameImmediateBuildUserShipObjResponse : ServerWebResponse
{
	public GameImmediateBuildUserShipObjResponse()
		: base()
	{
		this.__type = "GameImmediateBuildUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserShipObjResponse(dictionary, this);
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
