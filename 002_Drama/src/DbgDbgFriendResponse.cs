/*
 * Receives the DbgDbgFriend reply, letting ServerResponseParseHelper fill it step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgFriendResponse : ServerWebResponse
{
	public DbgDbgFriendResponse()
		: base()
	{
		this.__type = "DbgDbgFriend";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_DbgDbgFriendResponse(dictionary, this);
		while (true) 
		{
			try 
			{
				// Only MoveNext sits in the try because C# forbids yield return inside a try that
				// has a catch. A thrown exception goes to SetException and ends the loop.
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
