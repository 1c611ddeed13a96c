using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server's in-app purchase call "CP product list"; it carries product_list.
/// </summary>
public class IapCpProductListResponse : ServerWebResponse
{
	public SvProductID[] product_list;

	public IapCpProductListResponse()
		: base()
	{
		this.__type = "IapCpProductList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_IapCpProductListResponse(dictionary, this);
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
