using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "put user crews"; it carries team.
/// </summary>
public class GamePutUserCrewsResponse : ServerWebResponse
{
	public SvSoldierTeamObj team;

	public GamePutUserCrewsResponse()
		: base()
	{
		this.__type = "GamePutUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePutUserCrewsResponse(dictionary, this);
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
