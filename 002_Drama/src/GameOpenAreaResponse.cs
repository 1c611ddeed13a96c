/// <summary>
/// Reply to the open-area call, carrying one SvUserHeroData that ParseResponse fills through its
/// helper parser.
/// </summary>
public class GameOpenAreaResponse : ServerWebResponse
{
	public SvUserHeroData hero_data;

	public GameOpenAreaResponse()
	{
		// Created up front so hero_data is not null before parsing.
		hero_data = new SvUserHeroData();
		__type = "GameOpenArea";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameOpenAreaResponse(dictionary, this);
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
