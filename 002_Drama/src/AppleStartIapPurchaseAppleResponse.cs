using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's App Store call "start IAP purchase apple"; it carries
/// need_parental_confirm, item_id, uniq_id.
/// </summary>
public class AppleStartIapPurchaseAppleResponse : ServerWebResponse
{
	public int need_parental_confirm;

	public string item_id;

	public string uniq_id;

	public AppleStartIapPurchaseAppleResponse()
		: base()
	{
		this.__type = "AppleStartIapPurchaseApple";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_AppleStartIapPurchaseAppleResponse(dictionary, this);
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
