using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "get user scout lineup"; it carries refresh_unix_time,
/// scout_items, scout_crew_datas, premium_items, is_renewed, reset_cp.
/// </summary>
public class GameGetUserScoutLineupResponse : ServerWebResponse
{
	public long refresh_unix_time;

	public SvUserScoutItemData[] scout_items;

	public SvUserCrewData[] scout_crew_datas;

	public SvUserPremiumItemData[] premium_items;

	public int is_renewed;

	public int reset_cp;

	public GameGetUserScoutLineupResponse()
		: base()
	{
		this.__type = "GameGetUserScoutLineup";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameGetUserScoutLineupResponse(dictionary, this);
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
