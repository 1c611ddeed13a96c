using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "open drama encount"; it declares no data fields.
/// </summary>
public class GameOpenDramaEncountResponse : ServerWebResponse
{
	public GameOpenDramaEncountResponse()
		: base()
	{
		this.__type = "GameOpenDramaEncount";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenDramaEncountResponse(dictionary, this);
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
