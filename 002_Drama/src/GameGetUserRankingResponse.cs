/*
 * Holds the ranking reply: the current period's times, players and rewards, plus pre_top_players
 * and pre_my_rank. ServerResponseParseHelper fills it, with exceptions captured by SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserRankingResponse : ServerWebResponse
{
	public int ranking_id;

	public long start_time;

	public long end_time;

	public long start_reward_time;

	public long end_reward_time;

	public SvRankingPlayer[] top_players;

	public SvRankingPlayer[] near_players;

	public SvRankingReward[] reward_list;


	/// <summary>
	/// pre_top_players starts as null like the other arrays, so readers must handle null.
	/// </summary>
	public SvRankingPlayer[] pre_top_players;

	public SvRankingPlayer pre_my_rank;

	public GameGetUserRankingResponse()
		: base()
	{
		this.ranking_id = 0;
		
		this.start_time = 0L;
		
		this.end_time = 0L;
		
		this.start_reward_time = 0L;
		
		this.end_reward_time = 0L;
		
		this.top_players = null;
		
		this.near_players = null;

		this.reward_list = null;


		this.pre_top_players = null;

		// pre_my_rank is created empty rather than left null, so it is never null before parsing.
		this.pre_my_rank = new SvRankingPlayer();

		this.__type = "GameGetUserRanking";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
        IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserRankingResponse(dictionary, this);
		while (true) 
		{
			// MoveNext sits alone in the try because C# rejects yield return inside a try that has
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
