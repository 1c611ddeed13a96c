using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg CP shop exec"; it declares no data fields.
/// </summary>
public class DbgDbgCpShopExecResponse : ServerWebResponse
{
	public DbgDbgCpShopExecResponse()
		: base()
	{
		this.__type = "DbgDbgCpShopExec";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgCpShopExecResponse(dictionary, this);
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
