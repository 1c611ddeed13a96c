/*
 * Receives the user's item list; ServerResponseParseHelper populates it, and any exception it
 * raises is stored by SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserItemResponse : ServerWebResponse
{
	public SvItemData[] items;

	public GameGetUserItemResponse()
		: base()
	{
		// items stays null until the helper sets it, so code reading it must allow for null.
		this.items = null;

		this.__type = "GameGetUserItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserItemResponse(dictionary, this);
		while (true) 
		{
			// MoveNext is isolated in the try because yield return is not allowed inside a try
			// with a catch.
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
