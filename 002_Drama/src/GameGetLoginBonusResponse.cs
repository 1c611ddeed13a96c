using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get login bonus"; it carries received_bonus, bonus_calendar.
/// </summary>
public class GameGetLoginBonusResponse : ServerWebResponse
{
	public SvLoginBonus received_bonus;

	public SvLoginBonus[] bonus_calendar;

	public GameGetLoginBonusResponse()
		: base()
	{
		this.__type = "GameGetLoginBonus";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetLoginBonusResponse(dictionary, this);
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
