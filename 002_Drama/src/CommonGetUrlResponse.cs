using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's common call "get url"; it carries functions, asset_bundle_url,
/// base_data_url, notice_url, help_url, chat_url, banner_web_url, banner_asset_url, tokushou_url,
/// kiyaku_url, picture_book_url, invite_url, contact_url, update_url, credit_url.
/// </summary>
public class CommonGetUrlResponse : ServerWebResponse
{
	public SvGameFunctionData functions;

	public string asset_bundle_url;

	public string base_data_url;

	public string notice_url;

	public string help_url;

	public string chat_url;

	public string banner_web_url;

	public string banner_asset_url;

	public string tokushou_url;

	public string kiyaku_url;

	public string picture_book_url;

	public string invite_url;

	public string contact_url;

	public string update_url;

	public string credit_url;

	public CommonGetUrlResponse()
		: base()
	{
		this.__type = "CommonGetUrl";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_CommonGetUrlResponse(dictionary, this);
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
