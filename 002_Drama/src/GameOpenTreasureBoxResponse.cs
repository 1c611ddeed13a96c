using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "open treasure box"; it carries result.
/// </summary>
public class GameOpenTreasureBoxResponse : ServerWebResponse
{
	public SvQuestResultData result;

	public GameOpenTreasureBoxResponse()
		: base()
	{
		this.__type = "GameOpenTreasureBox";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenTreasureBoxResponse(dictionary, this);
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
