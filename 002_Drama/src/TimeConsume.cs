/*
 * Offers to finish a timed wait at once for gems. The whole remaining time is priced with the
 * linear exchange, the player confirms in a dialog, and a nested CpConsume pays. The purchase
 * result becomes this instruction's result.
 */
using UnityEngine;

public class TimeConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.Time; } }
	
	private int m_fill_cp;
	
	protected override void BeginShortageInstruction(int value)
	{
		// The full value is converted, not a shortfall, for example 125 with rate 60 costs 3 gems.
		m_fill_cp = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, value);
		string msg = Localization.Get("DIALOG_COMPLETE_NOW_CONTEXT");
		msg = string.Format(msg, SimFunc.GetResourcesStr(m_fill_cp));
		if( m_dialog == null ) {
			m_dialog = new UIDialogData(
			                            Localization.Get("DIALOG_COMPLETE_NOW_TITLE"), msg, 
			                            DialogBase.Type.Confirm, "<icon=font_gem_icon_32>"+SimFunc.GetResourcesStr(m_fill_cp), 
			                            string.Empty);
		}
		DialogMessage.Open(m_dialog, null, OnDialogClosed);
	}
	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if( rep == WindowResponse.Reply.OK ) {
			m_cp_consumer = new CpConsume();
			// The caller's request travels with the gem payment, so the finish-now action is sent
			// as part of that payment.
			m_cp_consumer.SetConnection(m_request, m_responce, true);
			m_cp_consumer.Consume(m_fill_cp, OnGemShopClosed);
		}
		else {
			EndInstruction(false, 0);
		}
	}
	private void OnGemShopClosed(bool purchased)
	{
		// Unlike gold and food, no consumed value is passed, only whether the gems were paid.
		EndInstruction(purchased, 0);
	}
}
