/*
 * Holds the friend-list reply, filled by ServerResponseParseHelper, with parse exceptions routed
 * to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetFriendListResponse : ServerWebResponse
{
	public int friend_code;

	public SvFriendProfileData[] friend_list;

	public GameGetFriendListResponse()
		: base()
	{
		// These defaults stay in place until the helper assigns the fields: friend_code stays 0
		// and friend_list stays null, so readers must allow for a null list.
		this.friend_code = 0;

		this.friend_list = null;

		this.__type = "GameGetFriendList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetFriendListResponse(dictionary, this);
		while (true) 
		{
			// The try holds only MoveNext because C# bars yield return inside a try with a catch.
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
