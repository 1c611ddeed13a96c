/// <summary>
/// Reply to the helper list call; ParseResponse hands the dictionary and this object to the helper
/// parser.
/// </summary>
public class GameGetBattleHelperListResponse : ServerWebResponse
{
	public SvFriendProfileData[] helper_list;

	public GameGetBattleHelperListResponse()
	{
		// The list starts null rather than empty, so readers must test for null before indexing it
		// or reading its Length.
		helper_list = null;
		__type = "GameGetBattleHelperList";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameGetBattleHelperListResponse(dictionary, this);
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
