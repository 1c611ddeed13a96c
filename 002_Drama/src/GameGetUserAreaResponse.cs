/// <summary>
/// Reply to the user area call, holding an int array of areas that the helper parser may set.
/// </summary>
public class GameGetUserAreaResponse : ServerWebResponse
{
	public int[] areas;

	public GameGetUserAreaResponse()
	{
		// Starts null, not empty, so check for null before use.
		areas = null;
		__type = "GameGetUserArea";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameGetUserAreaResponse(dictionary, this);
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
			// Each step yields the helper enumerator object itself, not its Current value.
			yield return coroutine;
		}
	}
}
