using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's common call "get root urls"; it carries serverData.
/// </summary>
public class CommonGetRootUrlsResponse : ServerWebResponse
{
	public List<RootServerData> serverData;

	public CommonGetRootUrlsResponse()
		: base()
	{
		// The parse helper appends each server to this list, so it must exist before parsing.
		this.serverData = new List<RootServerData>();
		this.__type = "CommonGetRootUrls";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_CommonGetRootUrlsResponse(dictionary, this);
		while (true) 
		{
			try 
			{
				if (!enumerator.MoveNext()) 
				{
					break;
				}
			}
			catch (Exception ex) 
			{
				this.SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
