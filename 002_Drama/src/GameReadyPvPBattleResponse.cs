using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "ready PvP battle"; it carries opponent_data, points, leader,
/// next_ready_req_gold.
/// </summary>
public class GameReadyPvPBattleResponse : ServerWebResponse
{
	public SvPvPBattleData opponent_data;

	public SvPvPPointData points;

	public SvPvPLeaderData leader;

	public int next_ready_req_gold;

	public GameReadyPvPBattleResponse()
		: base()
	{
		this.__type = "GameReadyPvPBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReadyPvPBattleResponse(dictionary, this);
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
