using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's common call "account transfer"; it declares no data fields.
/// </summary>
public class CommonAccountTransferResponse : ServerWebResponse
{
	public CommonAccountTransferResponse()
		: base()
	{
		this.__type = "CommonAccountTransfer";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_CommonAccountTransferResponse(dictionary, this);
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
