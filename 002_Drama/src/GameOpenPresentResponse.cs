using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "open present"; it declares no data fields.
/// </summary>
public class GameOpenPresentResponse : ServerWebResponse
{
	public GameOpenPresentResponse()
		: base()
	{
		this.__type = "GameOpenPresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenPresentResponse(dictionary, this);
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
