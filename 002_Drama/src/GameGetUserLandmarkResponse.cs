/*
 * Holds the landmark reply, whose array is filled by stepping a parse helper and recording any
 * exception it throws rather than rethrowing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user landmark"; it carries landmarks.
/// </summary>
public class GameGetUserLandmarkResponse : ServerWebResponse
{
	public SvLandmarkAllData[] landmarks;

	public GameGetUserLandmarkResponse()
		: base()
	{
		this.__type = "GameGetUserLandmark";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserLandmarkResponse(dictionary, this);
		while (true) 
		{
			try 
			{
				// MoveNext sits inside the try because C# forbids yield return inside a try block
				// that has a catch.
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
