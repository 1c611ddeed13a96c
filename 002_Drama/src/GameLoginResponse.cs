/*
 * Holds the login reply; ParseResponse steps a parse helper that fills these fields and stops at
 * the first exception the helper throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "login"; it carries intro_tutorial, ingame_tutorial, borrowed_num,
/// kiyaku_consent, server_time, item_reward_list, ddna_app_key.
/// </summary>
public class GameLoginResponse : ServerWebResponse
{
	public int intro_tutorial;

	public long ingame_tutorial;

	public int borrowed_num;

	public int kiyaku_consent;

	public long server_time;

	public SvItemData[] item_reward_list;

	public string ddna_app_key;

	public GameLoginResponse()
		: base()
	{
		this.__type = "GameLogin";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameLoginResponse(dictionary, this);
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
				// The exception is stored on the response, not rethrown, so iteration ends
				// normally and the error stays on the response.
				this.SetException(ex);
				break;
			}
			// Each step yields the helper's own enumerator.
			yield return enumerator;
		}
	}
}
