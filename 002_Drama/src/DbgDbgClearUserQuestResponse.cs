using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg clear user quest"; it declares no data fields.
/// </summary>
public class DbgDbgClearUserQuestResponse : ServerWebResponse
{
	public DbgDbgClearUserQuestResponse()
		: base()
	{
		this.__type = "DbgDbgClearUserQuest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgClearUserQuestResponse(dictionary, this);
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
