using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user present"; it carries presents.
/// </summary>
public class GameGetUserPresentResponse : ServerWebResponse
{
	public SvPresent[] presents;

	public GameGetUserPresentResponse()
		: base()
	{
		this.__type = "GameGetUserPresent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserPresentResponse(dictionary, this);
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
