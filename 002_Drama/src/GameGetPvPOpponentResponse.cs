using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get PvP opponent"; it carries opponent_data, points.
/// </summary>
public class GameGetPvPOpponentResponse : ServerWebResponse
{
	public SvPvPBattleData opponent_data;

	public SvPvPPointData points;

	public GameGetPvPOpponentResponse()
		: base()
	{
		this.__type = "GameGetPvPOpponent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetPvPOpponentResponse(dictionary, this);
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
