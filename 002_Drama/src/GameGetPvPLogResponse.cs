using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get PvP log"; it carries logs_attack, logs_defence.
/// </summary>
public class GameGetPvPLogResponse : ServerWebResponse
{
	public SvPvPBattleAttackLog[] logs_attack;

	public SvPvPBattleDefenceLog[] logs_defence;

	public GameGetPvPLogResponse()
		: base()
	{
		this.__type = "GameGetPvPLog";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetPvPLogResponse(dictionary, this);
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
