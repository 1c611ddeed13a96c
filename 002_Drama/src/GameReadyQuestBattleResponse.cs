using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "ready quest battle"; it carries enemy_ships, enemy_pos_x,
/// enemy_pos_y, enemy_dir, helper_list.
/// </summary>
public class GameReadyQuestBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships;

	public float enemy_pos_x;

	public float enemy_pos_y;

	public float enemy_dir;

	public SvFriendProfileData[] helper_list;

	public GameReadyQuestBattleResponse()
		: base()
	{
		this.__type = "GameReadyQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReadyQuestBattleResponse(dictionary, this);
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
