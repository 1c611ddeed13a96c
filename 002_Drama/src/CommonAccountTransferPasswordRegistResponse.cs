using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's common call "account transfer password regist"; it declares no data
/// fields.
/// </summary>
public class CommonAccountTransferPasswordRegistResponse : ServerWebResponse
{
	public CommonAccountTransferPasswordRegistResponse()
		: base()
	{
		this.__type = "CommonAccountTransferPasswordRegist";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_CommonAccountTransferPasswordRegistResponse(dictionary, this);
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
