using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "purchase decoration point shop item"; it declares no data fields.
/// </summary>
public class GamePurchaseDecorationPointShopItemResponse : ServerWebResponse
{
	public GamePurchaseDecorationPointShopItemResponse()
		: base()
	{
		this.__type = "GamePurchaseDecorationPointShopItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePurchaseDecorationPointShopItemResponse(dictionary, this);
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
