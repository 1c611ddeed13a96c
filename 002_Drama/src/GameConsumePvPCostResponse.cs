using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "consume PvP cost"; it declares no data fields.
/// </summary>
public class GameConsumePvPCostResponse : ServerWebResponse
{
	public GameConsumePvPCostResponse()
		: base()
	{
		this.__type = "GameConsumePvPCost";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameConsumePvPCostResponse(dictionary, this);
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
