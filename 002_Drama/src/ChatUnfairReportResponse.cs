using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the chat server call "unfair report"; it declares no data fields.
/// </summary>
public class ChatUnfairReportResponse : ServerWebResponse
{
	public ChatUnfairReportResponse()
		: base()
	{
		this.__type = "ChatUnfairReport";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_ChatUnfairReportResponse(dictionary, this);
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
