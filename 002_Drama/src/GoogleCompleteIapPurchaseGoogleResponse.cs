using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's Google Play call "complete IAP purchase google"; it carries cp,
/// cp_destination, msg, stat.
/// </summary>
public class GoogleCompleteIapPurchaseGoogleResponse : ServerWebResponse
{
	public int cp;

	public int cp_destination;

	public string msg;

	public int stat;

	public GoogleCompleteIapPurchaseGoogleResponse()
		: base()
	{
		this.__type = "GoogleCompleteIapPurchaseGoogle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GoogleCompleteIapPurchaseGoogleResponse(dictionary, this);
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
