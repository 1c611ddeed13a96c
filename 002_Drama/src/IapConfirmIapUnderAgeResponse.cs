using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's in-app purchase call "confirm IAP under age"; it carries item_id,
/// uniq_id.
/// </summary>
public class IapConfirmIapUnderAgeResponse : ServerWebResponse
{
	public string item_id;

	public string uniq_id;

	public IapConfirmIapUnderAgeResponse()
		: base()
	{
		this.__type = "IapConfirmIapUnderAge";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_IapConfirmIapUnderAgeResponse(dictionary, this);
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
