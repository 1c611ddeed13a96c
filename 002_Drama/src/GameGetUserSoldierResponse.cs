using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user soldier"; it carries soldiers.
/// </summary>
public class GameGetUserSoldierResponse : ServerWebResponse
{
	public SvSoldierTeamObj[] soldiers;

	public GameGetUserSoldierResponse()
		: base()
	{
		this.__type = "GameGetUserSoldier";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserSoldierResponse(dictionary, this);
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
