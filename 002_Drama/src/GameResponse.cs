using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply that carries only the common fields; the parse helper reads it for game calls whose own
/// reply class declares nothing more.
/// </summary>
public class GameResponse : ServerWebResponse
{
	public GameResponse()
		: base()
	{
		this.__type = "Game";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameResponse(dictionary, this);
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
