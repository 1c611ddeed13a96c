/// <summary>
/// Reply to the quest end call, holding a quest result and level-up data that ParseResponse fills
/// through its helper.
/// </summary>
public class GameEndQuestBattleResponse : ServerWebResponse
{
	public SvQuestResultData result;

	public SvLevelupData levelup;

	public GameEndQuestBattleResponse()
	{
		// Both objects exist before parsing, so neither field starts null.
		result = new SvQuestResultData();
		levelup = new SvLevelupData();
		__type = "GameEndQuestBattle";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!coroutine.MoveNext())
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return coroutine;
		}
	}
}
