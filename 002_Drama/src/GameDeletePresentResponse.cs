using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "delete present"; it declares no data fields.
/// </summary>
public class GameDeletePresentResponse : ServerWebResponse
{
	public GameDeletePresentResponse()
		: base()
	{
		this.__type = "GameDeletePresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameDeletePresentResponse(dictionary, this);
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
