using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "dbg consume resource"; it carries param.
/// </summary>
public class DbgDbgConsumeResourceResponse : ServerWebResponse
{
	public SvUserParam param;

	public DbgDbgConsumeResourceResponse()
		: base()
	{
		this.__type = "DbgDbgConsumeResource";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgConsumeResourceResponse(dictionary, this);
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
