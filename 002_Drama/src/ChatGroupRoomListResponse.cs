/*
 * Holds the chat server's group room list reply; ParseResponse steps the shared parse helper one
 * item at a time, and on its first exception records it with SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the chat server call "group room list"; it carries group_room_array.
/// </summary>
public class ChatGroupRoomListResponse : ServerWebResponse
{
	public SSvChatGroupRoom[] group_room_array;

	public ChatGroupRoomListResponse()
		: base()
	{
		this.__type = "ChatGroupRoomList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_ChatGroupRoomListResponse(dictionary, this);
		while (true) 
		{
			// Only MoveNext sits in the try, since C# allows no yield return inside a try that has
			// a catch.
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
