using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "set user formation"; it declares no data fields.
/// </summary>
public class GameSetUserFormationResponse : ServerWebResponse
{
	public GameSetUserFormationResponse()
		: base()
	{
		this.__type = "GameSetUserFormation";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSetUserFormationResponse(dictionary, this);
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
