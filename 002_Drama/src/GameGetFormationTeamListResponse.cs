using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get formation team list"; it carries teams.
/// </summary>
public class GameGetFormationTeamListResponse : ServerWebResponse
{
	public SvSoldierFormation[] teams;

	public GameGetFormationTeamListResponse()
		: base()
	{
		this.__type = "GameGetFormationTeamList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetFormationTeamListResponse(dictionary, this);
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
