/// <summary>
/// Reply to the user quest call, holding an array of SvQuestAllData filled through the helper
/// parser.
/// </summary>
public class GameGetUserQuestResponse : ServerWebResponse
{
	public SvQuestAllData[] quests;

	public GameGetUserQuestResponse()
	{
		// Starts null rather than empty, so readers must check for null.
		quests = null;
		__type = "GameGetUserQuest";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameGetUserQuestResponse(dictionary, this);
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
				// The exception is recorded and the loop ends, so it does not propagate from this
				// enumerator.
				SetException(ex);
				break;
			}
			yield return coroutine;
		}
	}
}
