using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's App Store call "complete IAP purchase apple"; it carries cp,
/// cp_destination, msg, stat.
/// </summary>
public class AppleCompleteIapPurchaseAppleResponse : ServerWebResponse
{
	public int cp;

	public int cp_destination;

	public string msg;

	public int stat;

	public AppleCompleteIapPurchaseAppleResponse()
		: base()
	{
		this.__type = "AppleCompleteIapPurchaseApple";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_AppleCompleteIapPurchaseAppleResponse(dictionary, this);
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
