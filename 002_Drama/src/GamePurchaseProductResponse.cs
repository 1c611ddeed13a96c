using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "purchase product"; it declares no data fields.
/// </summary>
public class GamePurchaseProductResponse : ServerWebResponse
{
	public GamePurchaseProductResponse()
		: base()
	{
		this.__type = "GamePurchaseProduct";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePurchaseProductResponse(dictionary, this);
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
