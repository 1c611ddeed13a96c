using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user decoration point shop lineup"; it carries shop_items,
/// premium_items, refresh_unix_time, is_renewed.
/// </summary>
public class GameGetUserDecorationPointShopLineupResponse : ServerWebResponse
{
	public SvUserDecoPointShopItem[] shop_items;

	public SvUserPremiumItemData[] premium_items;

	public long refresh_unix_time;

	public int is_renewed;

	public GameGetUserDecorationPointShopLineupResponse()
		: base()
	{
		this.__type = "GameGetUserDecorationPointShopLineup";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserDecorationPointShopLineupResponse(dictionary, this);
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
