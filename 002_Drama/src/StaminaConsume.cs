/*
 * Refills stamina through a recovery dialog that offers either gems or a potion. The gem price and
 * product come from the shop product whose item has category 19 and id 0. The gem path sends a
 * purchase request with the stamina discount campaign id through a nested CpConsume. The potion
 * path sends an item-use request and, on success, lowers the local potion count.
 */
using UnityEngine;

public class StaminaConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.Stamina; } }

	private int m_fill_cp;
	private int m_stamina_gem_full_id;

	protected override void BeginShortageInstruction(int value)
	{
		SvShopProduct[] base_data_product_list = BaseDataManager.GetBaseData().shopProductList;
		// Array.Find returns the first match, and its fields are read right away, so base data
		// must list this product.
		SvShopProduct target_product = System.Array.Find<SvShopProduct>( base_data_product_list
		                                                                , (SvShopProduct a) => { return a.item.category == 19 && a.item.id == 0; }
		);
		m_fill_cp = target_product.req_gem;
		m_stamina_gem_full_id = target_product.product_id;

		StaminaRecoveryDialog.Open(m_fill_cp, null, false, false, OnDialogClosed);
	}
	private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
	{
		if(rep == StaminaRecoveryDialog.Reply.UseCp) {
			m_cp_consumer = new CpConsume();
			// The request is built here, not taken from the caller, so this purchase does not
			// carry the caller's own server action.
			m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_stamina_gem_full_id, CampaignUtil.GetCampaignID(CampaignTypeDef.STAMINA_DISCOUNT_RATE)) , null, true); 
			// The amount charged goes through the stamina discount, so it can be lower than the
			// listed m_fill_cp.
			m_cp_consumer.Consume(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.STAMINA_DISCOUNT_RATE, 0), OnGemShopClosed);
			Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackEnergyRefill(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.STAMINA_DISCOUNT_RATE, 0),19);
		}
		else if( rep == StaminaRecoveryDialog.Reply.UsePotion ) {
			// 体力回復
			SvItemData stamina_potion = UserDataManager.GetItemData(8,0);
			// With no potion held, nothing is sent and the instruction is not ended from here.
			if (stamina_potion != null && stamina_potion.num > 0)
			{
				m_connecting = new ConnectBase();
				m_connecting.Request( GameUseItemRequest.Create(8,0), 
				                     (bool success, ServerWebResponse res) => {
					// Tracking runs whether the request succeeds or fails.
					Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackRefillItemUse(stamina_potion.id,stamina_potion.category);
					if (success) {
						// 個数を手動で減らしておく
						stamina_potion.num--;
					}
					// Unlike the PvP version, stamina itself is not set locally here; only the
					// potion count is.
					EndInstruction(success, 0);
				});
			}
		}
		else {
			EndInstruction(false, 0);
		}
	}
	private void OnGemShopClosed(bool purchased)
	{
		// The gem path always ends unconsumed, whatever the purchase result.
		EndInstruction(false, 0);
	}
}
