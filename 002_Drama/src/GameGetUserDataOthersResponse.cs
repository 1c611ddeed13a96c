using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user data others"; it carries user_id, server_time.
/// </summary>
public class GameGetUserDataOthersResponse : ServerWebResponse
{
	public int user_id;

	public long server_time;

	public GameGetUserDataOthersResponse()
		: base()
	{
		this.__type = "GameGetUserDataOthers";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserDataOthersResponse(dictionary, this);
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
