using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg user ingame tutorial"; it declares no data fields.
/// </summary>
public class DbgDbgUserIngameTutorialResponse : ServerWebResponse
{
	public DbgDbgUserIngameTutorialResponse()
		: base()
	{
		this.__type = "DbgDbgUserIngameTutorial";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgUserIngameTutorialResponse(dictionary, this);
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
