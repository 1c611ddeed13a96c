/*
 * Holds the battle id, the enemy ships and the helper's hero, filled by driving the parse helper's
 * enumerator step by step. Any exception from a step is stored with SetException, and parsing
 * stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "start expedition battle"; it carries quest_battle_id,
/// enemy_ships, friend_hero.
/// </summary>
public class GameStartExpeditionBattleResponse : ServerWebResponse
{
	public long quest_battle_id;

	public SvShipAllData[] enemy_ships;

	public SvSoldierTeamObj friend_hero;

	public GameStartExpeditionBattleResponse()
		: base()
	{
		this.__type = "GameStartExpeditionBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameStartExpeditionBattleResponse(dictionary, this);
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
			// The yield stays outside the try because C# allows no yield return in a try block
			// that has a catch.
			yield return enumerator;
		}
	}
}
