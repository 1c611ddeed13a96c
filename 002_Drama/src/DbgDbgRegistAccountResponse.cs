using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg regist account"; it carries account_id.
/// </summary>
public class DbgDbgRegistAccountResponse : ServerWebResponse
{
	public string account_id;

	public DbgDbgRegistAccountResponse()
		: base()
	{
		this.__type = "DbgDbgRegistAccount";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgRegistAccountResponse(dictionary, this);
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
