using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg ready PvP battle"; it carries opponent_data, points,
/// leader, next_ready_req_gold.
/// </summary>
public class DbgDbgReadyPvPBattleResponse : ServerWebResponse
{
	public SvPvPBattleData opponent_data;

	public SvPvPPointData points;

	public SvPvPLeaderData leader;

	public int next_ready_req_gold;

	public DbgDbgReadyPvPBattleResponse()
		: base()
	{
		this.__type = "DbgDbgReadyPvPBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgReadyPvPBattleResponse(dictionary, this);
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
