using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "notify tutorial phase"; it declares no data fields.
/// </summary>
public class GameNotifyTutorialPhaseResponse : ServerWebResponse
{
	public GameNotifyTutorialPhaseResponse()
		: base()
	{
		this.__type = "GameNotifyTutorialPhase";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameNotifyTutorialPhaseResponse(dictionary, this);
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
