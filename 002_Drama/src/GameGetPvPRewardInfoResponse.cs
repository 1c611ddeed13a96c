/*
 * Holds the PvP reward-info reply, which ServerResponseParseHelper fills step by step. Any
 * exception it throws is stored through SetException rather than escaping.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetPvPRewardInfoResponse : ServerWebResponse
{
    public int rank;
    public SvRankingReward reward;
    public long next_start;
    public long next_end;
    public int next_end_margin;

    public GameGetPvPRewardInfoResponse()
		: base()
	{
		this.rank = 0;
        // reward starts as an object rather than null, so it is non-null even if the helper never
        // assigns it. The numeric fields start at 0.
        this.reward = new SvRankingReward();
        this.next_start = 0;
        this.next_end = 0;
        this.next_end_margin = 0;

		this.__type = "GameGetPvPRewardInfo";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
        IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetPvPRewardInfoResponse(dictionary, this);
		while (true) 
		{
			// Only MoveNext is guarded, since yield return cannot sit in a try that has a catch.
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
