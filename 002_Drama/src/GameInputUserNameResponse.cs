/*
 * Receives the GameInputUserName reply, declares no fields of its own, and leaves parsing to
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameInputUserNameResponse : ServerWebResponse
{
	public GameInputUserNameResponse()
		: base()
	{
		this.__type = "GameInputUserName";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameInputUserNameResponse(dictionary, this);
		while (true) 
		{
			// The try wraps only MoveNext because yield return may not appear in a try with a
			// catch. Errors go to SetException.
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
