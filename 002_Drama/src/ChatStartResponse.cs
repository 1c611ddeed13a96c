/*
 * Holds the chat start reply; ParseResponse steps a shared parse helper one yield at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the chat server call "start"; it carries room, black_list.
/// </summary>
public class ChatStartResponse : ServerWebResponse
{
	public SSvChatRoom[] room;

	public int[] black_list;

	public ChatStartResponse()
		: base()
	{
		this.__type = "ChatStart";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_ChatStartResponse(dictionary, this);
		while (true) 
		{
			// MoveNext sits in its own try because C# forbids yield return inside a try with a
			// catch; a throw is stored through SetException and ends parsing.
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
