using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "open PvP log"; it declares no data fields.
/// </summary>
public class GameOpenPvPLogResponse : ServerWebResponse
{
	public GameOpenPvPLogResponse()
		: base()
	{
		this.__type = "GameOpenPvPLog";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenPvPLogResponse(dictionary, this);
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
