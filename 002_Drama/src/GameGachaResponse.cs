/*
 * Reply to the gacha call with the pack lineup, two counts and a lineup explanation text, filled
 * by the helper's parser, which ParseResponse steps one MoveNext at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "gacha"; it carries packs, cp_num, ticket_num, lineup_explanation.
/// </summary>
public class GameGachaResponse : ServerWebResponse
{
	/// <summary>
	/// Of the type GachaUI.SetPacks takes, which treats null as an empty lineup.
	/// </summary>
	public SvGachaPack[] packs;

	public int cp_num;

	public int ticket_num;

	public string lineup_explanation;

	public GameGachaResponse()
		: base()
	{
		this.__type = "GameGacha";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGachaResponse(dictionary, this);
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
