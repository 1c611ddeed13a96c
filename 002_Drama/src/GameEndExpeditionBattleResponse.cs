/// <summary>
/// Reply to the expedition end call, carrying one SvQuestResultData that ParseResponse fills
/// through its helper.
/// </summary>
public class GameEndExpeditionBattleResponse : ServerWebResponse
{
	public SvQuestResultData result;

	public GameEndExpeditionBattleResponse()
	{
		// Created up front so result is not null before parsing.
		result = new SvQuestResultData();
		__type = "GameEndExpeditionBattle";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameEndExpeditionBattleResponse(dictionary, this);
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
