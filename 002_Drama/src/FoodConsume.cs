/*
 * Covers a food shortfall by offering to pay the gap in gems. It works out the missing amount,
 * turns it into a gem price through the exchange table, and shows a dialog with the player's gem
 * total. On OK it hands the price to a nested CpConsume, whose result decides how this instruction
 * ends.
 */
using UnityEngine;

public class FoodConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.Food; } }

	private int m_fill_cp;

	protected override void BeginShortageInstruction(int value)
	{
		// The shortfall is the requested amount minus current food, for example 500 requested with
		// 320 held gives 180.
		int need_gem = value - UserDataManager.Param.food;
		string msg = Localization.Get("DIALOG_LESS_FOOD_CONTEXT");
		msg = string.Format(msg, SimFunc.GetResourcesStr(need_gem));
		// Stored in a field because the button label, the nested CpConsume and the tracking call
		// all need the same price.
		m_fill_cp = ResourceConsumeManager.GetExchangeResult(ExchangeType.FOOD, need_gem);
		if( m_dialog == null ) {
			m_dialog = new UIDialogData( Localization.Get("DIALOG_LESS_FOOD_TITLE"), msg, 
			                            DialogBase.Type.Confirm, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr(m_fill_cp), 
			                            string.Empty);
		}
		// The dialog's button label uses the m_fill_cp worked out above. If the dialog was
		// supplied from outside, the formatted message is not used.
		DialogPossessResource.Open(
		m_dialog, null, OnDialogClosed, 3, UserDataManager.Cp.cp_total);
	}
	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if( rep == WindowResponse.Reply.OK ) {
			// The nested consumer reuses this instruction's request and response, so the server
			// call is made under the gem payment.
			m_cp_consumer = new CpConsume();
			m_cp_consumer.SetConnection(m_request, m_responce, true);
			m_cp_consumer.Consume(m_fill_cp, OnGemShopClosed);
		}
		else {
			EndInstruction(false, 0);
		}
	}
	private void OnGemShopClosed(bool purchased)
	{
        if( purchased ) {
            Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackSpendGems("not_enough_soft_currency",m_fill_cp);
			// A successful gem payment reports the player's current food total as the consumed
			// value.
			EndInstruction(true, UserDataManager.Param.food);
        }
		else {
			EndInstruction(false, 0);
		}
	}
	protected override void EndInstruction(bool consume, int consume_value)
	{
		// The food sound plays only when no gem payment was involved; a gem payment leaves sound
		// to the nested CpConsume.
		if( consume && m_cp_consumer == null ) {
			SeManager.PlaySE("SIM_02");
		}
		base.EndInstruction(consume, consume_value);
	}
}
