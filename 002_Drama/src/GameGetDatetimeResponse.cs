/*
 * Receives the get datetime reply, a datetime kept as a string, which ServerResponseParseHelper
 * fills while ParseResponse steps it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get datetime"; it carries datetime.
/// </summary>
public class GameGetDatetimeResponse : ServerWebResponse
{
	public string datetime;

	public GameGetDatetimeResponse()
		: base()
	{
		this.__type = "GameGetDatetime";
	}

	/// <summary>
	/// As an iterator, this method parses nothing when it is merely called. datetime is filled only
	/// as the caller steps the returned enumerator to its end.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetDatetimeResponse(dictionary, this);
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
