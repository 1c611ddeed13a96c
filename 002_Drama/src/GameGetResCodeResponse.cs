using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get res code"; it declares no data fields.
/// </summary>
public class GameGetResCodeResponse : ServerWebResponse
{
	public GameGetResCodeResponse()
		: base()
	{
		this.__type = "GameGetResCode";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetResCodeResponse(dictionary, this);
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
