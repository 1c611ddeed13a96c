/// <summary>
/// Reply to the battle recovery call, holding two counts that the helper parser fills.
/// </summary>
public class GameNotifyBattleRecoveryResponse : ServerWebResponse
{
	public int continue_num;

	public int recovery_num;

	public GameNotifyBattleRecoveryResponse()
	{
		// Both counts start at zero, so a zero read before or without parsing cannot be told apart
		// from a real zero.
		continue_num = 0;
		recovery_num = 0;
		__type = "GameNotifyBattleRecovery";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameNotifyBattleRecoveryResponse(dictionary, this);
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
