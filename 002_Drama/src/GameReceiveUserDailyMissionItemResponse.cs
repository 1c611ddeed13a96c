/*
 * Receives the GameReceiveUserDailyMissionItem reply without declaring fields of its own.
 * ServerResponseParseHelper does the parsing, and SetException keeps any failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReceiveUserDailyMissionItemResponse : ServerWebResponse
{
	public GameReceiveUserDailyMissionItemResponse()
		: base()
	{
		this.__type = "GameReceiveUserDailyMissionItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReceiveUserDailyMissionItemResponse(dictionary, this);
		while (true) 
		{
			// MoveNext is guarded alone since C# forbids yield return inside a try that has a
			// catch.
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
