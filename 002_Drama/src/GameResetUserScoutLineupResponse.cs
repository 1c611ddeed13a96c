using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "reset user scout lineup"; it carries scout_items,
/// scout_crew_datas, reset_cp.
/// </summary>
public class GameResetUserScoutLineupResponse : ServerWebResponse
{
	public SvUserScoutItemData[] scout_items;

	public SvUserCrewData[] scout_crew_datas;

	public int reset_cp;

	public GameResetUserScoutLineupResponse()
		: base()
	{
		this.__type = "GameResetUserScoutLineup";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameResetUserScoutLineupResponse(dictionary, this);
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
