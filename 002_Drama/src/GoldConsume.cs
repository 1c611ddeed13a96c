/*
 * Covers a gold shortfall the same way food is covered. It prices the missing gold in gems through
 * the exchange table and shows that price with the player's gem total. On OK a nested CpConsume
 * pays it, and a successful payment ends this instruction as consumed.
 */
using UnityEngine;

public class GoldConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.Gold; } }

	private int m_fill_cp;

	protected override void BeginShortageInstruction(int value)
	{
		// The shortfall is the requested amount minus current gold, for example 1000 requested
		// with 750 held gives 250 to convert.
		int need_gem = value - UserDataManager.Param.gold;
		string msg = Localization.Get("DIALOG_LESS_GOLD_CONTEXT");
		msg = string.Format(msg, SimFunc.GetResourcesStr(need_gem));
		// Kept in a field so the button label, the nested payment and the tracking call all use
		// one price.
		m_fill_cp = ResourceConsumeManager.GetExchangeResult(ExchangeType.GOLD, need_gem);
		if( m_dialog == null ) {
			m_dialog = new UIDialogData(
			                            Localization.Get("DIALOG_LESS_GOLD_TITLE"), msg, 
			                            DialogBase.Type.Confirm, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr(m_fill_cp), 
			                            string.Empty);
		}
		DialogPossessResource.Open(m_dialog, null, OnDialogClosed, 3, UserDataManager.Cp.cp_total);
	}
	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if( rep == WindowResponse.Reply.OK ) {
			m_cp_consumer = new CpConsume();
			m_cp_consumer.SetConnection(m_request, m_responce, true);
			// The nested consumer carries this instruction's request and response, so the gold
			// action's server call goes out under the gem payment.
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
            // After a gem payment, the player's current gold total is passed on as the consumed
            // value.
            EndInstruction(true, UserDataManager.Param.gold);
		}
		else {
			EndInstruction(false, 0);
		}
	}
	protected override void EndInstruction(bool consume, int consume_value)
	{
		// The gold sound is kept for a plain gold spend; when m_cp_consumer is set, the gem path
		// already ran.
		if( consume && m_cp_consumer == null ) {
			SeManager.PlaySE("SIM_01");
            
        }
		base.EndInstruction(consume, consume_value);
	}
}
