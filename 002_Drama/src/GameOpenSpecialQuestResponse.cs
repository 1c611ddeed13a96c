/// <summary>
/// Reply to the open special quest call, holding one quest id that the helper parser sets.
/// </summary>
public class GameOpenSpecialQuestResponse : ServerWebResponse
{
	public int quest_id;

	public GameOpenSpecialQuestResponse()
	{
		// The id starts at 0, which is what a reader sees if parsing does not set it.
		quest_id = 0;
		__type = "GameOpenSpecialQuest";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameOpenSpecialQuestResponse(dictionary, this);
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
