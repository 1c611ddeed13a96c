using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "concent to kiyaku"; it declares no data fields.
/// </summary>
public class GameConcentToKiyakuResponse : ServerWebResponse
{
	public GameConcentToKiyakuResponse()
		: base()
	{
		this.__type = "GameConcentToKiyaku";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameConcentToKiyakuResponse(dictionary, this);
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
