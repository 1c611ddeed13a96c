using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "move user ship obj"; it declares no data fields.
/// </summary>
public class GameMoveUserShipObjResponse : ServerWebResponse
{
	public GameMoveUserShipObjResponse()
		: base()
	{
		this.__type = "GameMoveUserShipObj";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameMoveUserShipObjResponse(dictionary, this);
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
