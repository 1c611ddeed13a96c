using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "upgrade user crew"; it carries crew.
/// </summary>
public class GameUpgradeUserCrewResponse : ServerWebResponse
{
	public SvUserCrewData crew;

	public GameUpgradeUserCrewResponse()
		: base()
	{
		this.__type = "GameUpgradeUserCrew";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameUpgradeUserCrewResponse(dictionary, this);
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
