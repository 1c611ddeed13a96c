/*
 * Holds the parsed reply to GameReceivePresentRequest and is tagged with the same name that
 * request passes to ServerWebRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "receive present"; it carries presents, is_delete.
/// </summary>
public class GameReceivePresentResponse : ServerWebResponse
{
	public SvPresent[] presents;

	public int is_delete;

	public GameReceivePresentResponse()
		: base()
	{
		this.__type = "GameReceivePresent";
	}

	/// <summary>
	/// Yield return is not allowed inside a try block that has a catch, so only MoveNext is
	/// guarded; a parse error goes to SetException and stops the iteration.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameReceivePresentResponse(dictionary, this);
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
