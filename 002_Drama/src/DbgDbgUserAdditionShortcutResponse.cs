using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg user addition shortcut"; it declares no data fields.
/// </summary>
public class DbgDbgUserAdditionShortcutResponse : ServerWebResponse
{
	public DbgDbgUserAdditionShortcutResponse()
		: base()
	{
		this.__type = "DbgDbgUserAdditionShortcut";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgUserAdditionShortcutResponse(dictionary, this);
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
