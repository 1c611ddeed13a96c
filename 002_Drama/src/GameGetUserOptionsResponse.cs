using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user options"; it carries option.
/// </summary>
public class GameGetUserOptionsResponse : ServerWebResponse
{
	public SvOptionData option;

	public GameGetUserOptionsResponse()
		: base()
	{
		this.__type = "GameGetUserOptions";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserOptionsResponse(dictionary, this);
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
