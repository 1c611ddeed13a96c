using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg init account"; it declares no data fields.
/// </summary>
public class DbgDbgInitAccountResponse : ServerWebResponse
{
	public DbgDbgInitAccountResponse()
		: base()
	{
		this.__type = "DbgDbgInitAccount";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgInitAccountResponse(dictionary, this);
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
