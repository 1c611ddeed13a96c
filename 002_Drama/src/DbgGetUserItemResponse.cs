using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's debug call "get user item"; it carries items.
/// </summary>
public class DbgGetUserItemResponse : ServerWebResponse
{
	public SvItemData[] items;

	public DbgGetUserItemResponse()
		: base()
	{
		this.__type = "DbgGetUserItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgGetUserItemResponse(dictionary, this);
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
