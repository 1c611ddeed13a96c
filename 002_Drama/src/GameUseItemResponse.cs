/*
 * Receives the GameUseItem reply with no fields of its own, parsed by ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameUseItemResponse : ServerWebResponse
{
	public GameUseItemResponse()
		: base()
	{
		this.__type = "GameUseItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameUseItemResponse(dictionary, this);
		while (true) 
		{
			// Only MoveNext is in the try, because yield return is barred inside a try with a
			// catch. SetException stores any exception and the loop ends.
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
