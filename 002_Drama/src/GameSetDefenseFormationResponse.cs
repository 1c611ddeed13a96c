using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "set defense formation"; it declares no data fields.
/// </summary>
public class GameSetDefenseFormationResponse : ServerWebResponse
{
	public GameSetDefenseFormationResponse()
		: base()
	{
		this.__type = "GameSetDefenseFormation";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSetDefenseFormationResponse(dictionary, this);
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
