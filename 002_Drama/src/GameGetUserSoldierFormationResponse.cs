using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user soldier formation"; it carries soldiers.
/// </summary>
public class GameGetUserSoldierFormationResponse : ServerWebResponse
{
	public SvSoldierTeamObj[] soldiers;

	public GameGetUserSoldierFormationResponse()
		: base()
	{
		this.__type = "GameGetUserSoldierFormation";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserSoldierFormationResponse(dictionary, this);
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
