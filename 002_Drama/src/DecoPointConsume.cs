/*
 * Handles a deco point shortage with a brief on-screen message and ends at once as not consumed,
 * with no dialog and no chance to buy.
 */
using UnityEngine;

public class DecoPointConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.DecoPoint; } }

	protected override void BeginShortageInstruction(int value)
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SCOUT_LESS_DECO_POINT"));
		// This runs right after the message is queued, so the caller's callback fires before the
		// player has read it.
		EndInstruction(false, 0);
	}

	protected override void EndInstruction(bool consume, int consume_value)
	{
		base.EndInstruction(consume, consume_value);
	}
}
