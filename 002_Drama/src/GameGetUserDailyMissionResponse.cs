/*
 * Receives the daily-mission list; ServerResponseParseHelper fills it, and parse errors go to
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserDailyMissionResponse : ServerWebResponse
{
	public SvDailyMission[] missions;

	public GameGetUserDailyMissionResponse()
		: base()
	{
		// missions stays null until the helper assigns it, so readers must check for null.
		this.missions = null;

		this.__type = "GameGetUserDailyMission";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserDailyMissionResponse(dictionary, this);
		while (true) 
		{
			// The try covers MoveNext alone because C# forbids yield return in a try with a catch.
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
