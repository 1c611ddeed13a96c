/// <summary>
/// Reply to the open awakening quest call, holding one quest id that the helper parser sets.
/// </summary>
public class GameOpenAwakeningQuestResponse : ServerWebResponse
{
	public int quest_id;

	public GameOpenAwakeningQuestResponse()
	{
		// The id starts at 0, so 0 is what remains when parsing does not set it.
		quest_id = 0;
		__type = "GameOpenAwakeningQuest";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameOpenAwakeningQuestResponse(dictionary, this);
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
