using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "end PvP battle"; it carries items, result, levelup.
/// </summary>
public class GameEndPvPBattleResponse : ServerWebResponse
{
	public SvItemData[] items;

	public SvPvPResultData result;

	public SvLevelupData levelup;

	public GameEndPvPBattleResponse()
		: base()
	{
		this.__type = "GameEndPvPBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameEndPvPBattleResponse(dictionary, this);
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
