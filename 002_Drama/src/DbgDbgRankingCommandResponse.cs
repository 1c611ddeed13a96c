using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg ranking command"; it declares no data fields.
/// </summary>
public class DbgDbgRankingCommandResponse : ServerWebResponse
{
	public DbgDbgRankingCommandResponse()
		: base()
	{
		this.__type = "DbgDbgRankingCommand";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgRankingCommandResponse(dictionary, this);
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
