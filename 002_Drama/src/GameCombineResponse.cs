/*
 * Receives the combine reply, is_great_success and a hero array, which ServerResponseParseHelper
 * fills while ParseResponse steps it along.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "combine"; it carries is_great_success, hero.
/// </summary>
public class GameCombineResponse : ServerWebResponse
{
	public int is_great_success;

	public SvUserHeroData[] hero;

	public GameCombineResponse()
		: base()
	{
		this.__type = "GameCombine";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameCombineResponse(dictionary, this);
		while (true) 
		{
			try 
			{
				// Only MoveNext sits inside the try, because C# forbids yield return inside a try
				// block that has a catch clause.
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
