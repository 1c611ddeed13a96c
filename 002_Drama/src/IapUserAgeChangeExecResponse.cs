using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's in-app purchase call "user age change exec"; it carries limit.
/// </summary>
public class IapUserAgeChangeExecResponse : ServerWebResponse
{
	public int limit;

	public IapUserAgeChangeExecResponse()
		: base()
	{
		this.__type = "IapUserAgeChangeExec";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_IapUserAgeChangeExecResponse(dictionary, this);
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
