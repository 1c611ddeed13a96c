/*
 * Fills this premium-item purchase reply from the server's dictionary by stepping the helper's
 * parse coroutine, yielding after each step, and handing any exception to SetException so parsing
 * stops without throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "purchase premium item"; it carries result.
/// </summary>
public class GamePurchasePremiumItemResponse : ServerWebResponse
{
	public SvUserPremiumItemData result;

	public GamePurchasePremiumItemResponse()
		: base()
	{
		this.__type = "GamePurchasePremiumItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GamePurchasePremiumItemResponse(dictionary, this);
		// C# forbids yield return inside a try that has a catch, so only MoveNext is guarded and
		// the yield sits after it.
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
