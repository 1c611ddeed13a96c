using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "gacha exec"; it carries cp_num, ticket_num, is_present_box,
/// got_bonus, items, heroes, packs.
/// </summary>
public class GameGachaExecResponse : ServerWebResponse
{
	public int cp_num;

	public int ticket_num;

	public int is_present_box;

	public int got_bonus;

	public SvItemData[] items;

	public SvUserHeroData[] heroes;

	public SvGachaPack[] packs;

	public GameGachaExecResponse()
		: base()
	{
		this.__type = "GameGachaExec";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGachaExecResponse(dictionary, this);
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
