/*
 * Reply to building a user landmark, carrying the new landmark's id; ParseResponse steps the
 * helper's parse enumerator, yielding it after each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "build user landmark"; it carries user_landmark_id.
/// </summary>
public class GameBuildUserLandmarkResponse : ServerWebResponse
{
	public long user_landmark_id;

	public GameBuildUserLandmarkResponse()
		: base()
	{
		this.__type = "GameBuildUserLandmark";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameBuildUserLandmarkResponse(dictionary, this);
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
				// A throwing step is stored on the reply and stops parsing rather than escaping
				// the coroutine.
				this.SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
