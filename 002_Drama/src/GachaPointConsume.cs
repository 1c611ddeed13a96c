/*
 * Handles a gacha point shortage with a preset message dialog. Any reply ends the instruction as
 * not consumed.
 */
using UnityEngine;

public class GachaPointConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.GachaPoint; } }

	protected override void BeginShortageInstruction(int value)
	{
		// The reply is ignored, so closing the dialog in any way gives the same false result.
		DialogMessage.Open(DIALOG_KIND.GACHA_NORMAL_POINT_SHORTAGE, null, (rep) => {
				EndInstruction(false, 0);
				return;
			});
	}

	protected override void EndInstruction(bool consume, int consume_value)
	{
		base.EndInstruction(consume, consume_value);
	}
}
