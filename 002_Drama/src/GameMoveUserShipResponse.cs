using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "move user ship"; it declares no data fields.
/// </summary>
public class GameMoveUserShipResponse : ServerWebResponse
{
	public GameMoveUserShipResponse()
		: base()
	{
		this.__type = "GameMoveUserShip";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameMoveUserShipResponse(dictionary, this);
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
