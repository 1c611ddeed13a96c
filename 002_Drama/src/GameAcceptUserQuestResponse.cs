/// <summary>
/// Reply to the accept-quest call, with no data fields of its own, so parsing only runs the helper
/// over the dictionary.
/// </summary>
public class GameAcceptUserQuestResponse : ServerWebResponse
{
	public GameAcceptUserQuestResponse()
	{
		__type = "GameAcceptUserQuest";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameAcceptUserQuestResponse(dictionary, this);
		while (true)
		{
			try
			{
				// MoveNext sits inside the try because C# forbids a yield return inside a try that
				// has a catch.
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
