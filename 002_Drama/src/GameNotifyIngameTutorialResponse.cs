using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "notify ingame tutorial"; it declares no data fields.
/// </summary>
public class GameNotifyIngameTutorialResponse : ServerWebResponse
{
	public GameNotifyIngameTutorialResponse()
		: base()
	{
		this.__type = "GameNotifyIngameTutorial";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameNotifyIngameTutorialResponse(dictionary, this);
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
