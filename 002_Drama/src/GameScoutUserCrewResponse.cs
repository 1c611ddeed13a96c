using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "scout user crew"; it carries crew.
/// </summary>
public class GameScoutUserCrewResponse : ServerWebResponse
{
	public SvUserCrewData crew;

	public GameScoutUserCrewResponse()
		: base()
	{
		this.__type = "GameScoutUserCrew";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameScoutUserCrewResponse(dictionary, this);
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
