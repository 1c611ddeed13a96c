using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "start quest battle"; it carries quest_battle_id, enemy_ships,
/// enemy_pos_x, enemy_pos_y, enemy_dir, friend_hero, victory_conditions, sp_ship_num.
/// </summary>
public class GameStartQuestBattleResponse : ServerWebResponse
{
	public long quest_battle_id;

	public SvShipAllData[] enemy_ships;

	public float enemy_pos_x;

	public float enemy_pos_y;

	public float enemy_dir;

	public SvSoldierTeamObj friend_hero;

	public SvVictoryCondition[] victory_conditions;

	public int sp_ship_num;

	public GameStartQuestBattleResponse()
		: base()
	{
		this.__type = "GameStartQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse(dictionary, this);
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
