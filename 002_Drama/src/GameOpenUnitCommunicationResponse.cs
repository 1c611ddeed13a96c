/*
 * Holds the reply carrying one hero record, filled when ParseResponse runs a parse helper to
 * completion or until it throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reply to the game server call "open unit communication"; it carries hero.
/// </summary>
public class GameOpenUnitCommunicationResponse : ServerWebResponse
{
	public SvUserHeroData hero;

	public GameOpenUnitCommunicationResponse()
		: base()
	{
		this.__type = "GameOpenUnitCommunication";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameOpenUnitCommunicationResponse(dictionary, this);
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
			// Yields the helper enumerator itself after each successful step, so the caller
			// advances parsing one step at a time.
			yield return enumerator;
		}
	}
}
