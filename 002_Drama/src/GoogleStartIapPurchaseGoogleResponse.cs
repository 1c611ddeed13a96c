using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's Google Play call "start IAP purchase google"; it carries
/// need_parental_confirm, item_id, uniq_id.
/// </summary>
public class GoogleStartIapPurchaseGoogleResponse : ServerWebResponse
{
	public int need_parental_confirm;

	public string item_id;

	public string uniq_id;

	public GoogleStartIapPurchaseGoogleResponse()
		: base()
	{
		this.__type = "GoogleStartIapPurchaseGoogle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GoogleStartIapPurchaseGoogleResponse(dictionary, this);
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
