/*
 * Holds the parsed reply to GameRegistAccountRequest, which is its account_id, and is tagged with
 * the same name that request passes to ServerWebRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "regist account"; it carries account_id.
/// </summary>
public class GameRegistAccountResponse : ServerWebResponse
{
	public string account_id;

	public GameRegistAccountResponse()
		: base()
	{
		this.__type = "GameRegistAccount";
	}

	/// <summary>
	/// A try block that has a catch cannot hold yield return, so the loop guards only MoveNext and
	/// records any parse exception with SetException.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameRegistAccountResponse(dictionary, this);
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
