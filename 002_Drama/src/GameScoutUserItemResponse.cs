using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "scout user item"; it declares no data fields.
/// </summary>
public class GameScoutUserItemResponse : ServerWebResponse
{
	public GameScoutUserItemResponse()
		: base()
	{
		this.__type = "GameScoutUserItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameScoutUserItemResponse(dictionary, this);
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
