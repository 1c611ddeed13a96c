/*
 * Handles a gem (CP) shortage by offering a confirm dialog that leads to the shop. Both of its own
 * callbacks end the instruction as not consumed. EndInstruction plays the gem sound whenever it is
 * called with consume set, then hands over to the base class.
 */
using UnityEngine;

public class CpConsume : ResourceConsumeBase
{
    public override ConsumeType Type { get { return ConsumeType.CP; } }

	protected override void BeginShortageInstruction(int value)
	{
        // A dialog already held in m_dialog is kept, so the localized default is built only when
        // none was supplied.
        if( m_dialog == null ) {
			m_dialog = new UIDialogData(
					Localization.Get("DIALOG_LESS_GEM_TITLE"), Localization.Get("DIALOG_LESS_GEM_CONTEXT"), 
					DialogBase.Type.Confirm, Localization.Get("DIALOG_LESS_GEM_BUTTON"), string.Empty);
		}
		DialogMessage.Open(m_dialog, null, OnDialogClosed);
	}
	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if( rep == WindowResponse.Reply.OK ) {
			// Only OK opens the shop; any other reply ends the instruction unconsumed.
			ShopWindow.Open(null, OnGemShopClosed);
		}
		else {
			EndInstruction(false, 0);
		}
	}
	private void OnGemShopClosed(ShopWindow.Reply rep)
	{
		// The shop reply is ignored, so a purchase made in the shop is not reported as consumed
		// here.
		EndInstruction(false, 0);
	}
	protected override void EndInstruction(bool consume, int consume_value)
	{
		if( consume ) {
            SeManager.PlayUseGem();
        }
		base.EndInstruction(consume, consume_value);
	}
}
