using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "build user ship obj"; it carries user_ship_obj_id.
/// </summary>
public class GameBuildUserShipObjResponse : ServerWebResponse
{
	public long user_ship_obj_id;

	public GameBuildUserShipObjResponse()
		: base()
	{
		this.__type = "GameBuildUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameBuildUserShipObjResponse(dictionary, this);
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
