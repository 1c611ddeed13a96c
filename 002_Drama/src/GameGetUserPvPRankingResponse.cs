/*
 * Holds the PvP ranking reply: the ranking id, four long timestamps, top and nearby players, and a
 * reward list. ServerResponseParseHelper fills it, and exceptions are recorded through
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserPvPRankingResponse : ServerWebResponse
{
	public int ranking_id;

	public long start_time;

	public long end_time;

	public long start_reward_time;

	public long end_reward_time;

	/// <summary>
	/// top_players, near_players and reward_list all start as null, so each needs a null check
	/// until the helper assigns it.
	/// </summary>
	public SvRankingPlayer[] top_players;

	public SvRankingPlayer[] near_players;

	public SvRankingReward[] reward_list;
	
	public GameGetUserPvPRankingResponse()
		: base()
	{
		this.ranking_id = 0;
		
		// All four time fields default to 0L before parsing.
		this.start_time = 0L;
		
		this.end_time = 0L;
		
		this.start_reward_time = 0L;
		
		this.end_reward_time = 0L;
		
		this.top_players = null;
		
		this.near_players = null;

		this.reward_list = null;
		
		this.__type = "GameGetUserPvPRanking";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
        IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserPvPRankingResponse(dictionary, this);
		while (true) 
		{
			// Only MoveNext is inside the try because yield return cannot be placed in a try with
			// a catch.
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
