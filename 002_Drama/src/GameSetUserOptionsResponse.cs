using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "set user options"; it declares no data fields.
/// </summary>
public class GameSetUserOptionsResponse : ServerWebResponse
{
	public GameSetUserOptionsResponse()
		: base()
	{
		this.__type = "GameSetUserOptions";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSetUserOptionsResponse(dictionary, this);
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
