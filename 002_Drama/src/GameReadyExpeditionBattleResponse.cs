/*
 * Holds the parsed reply to GameReadyExpeditionBattleRequest and is tagged with the same name that
 * request passes to ServerWebRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "ready expedition battle"; it carries enemy_ships, helper_list,
/// save_data.
/// </summary>
public class GameReadyExpeditionBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships;

	public SvFriendProfileData[] helper_list;

	public SvExpeditionSaveData save_data;

	public GameReadyExpeditionBattleResponse()
		: base()
	{
		this.__type = "GameReadyExpeditionBattle";
	}

	/// <summary>
	/// A try block that has a catch cannot contain yield return, so only MoveNext sits inside the
	/// try; a parse exception is stored through SetException and ends the loop instead of escaping
	/// to the caller.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReadyExpeditionBattleResponse(dictionary, this);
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
