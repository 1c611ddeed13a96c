/*
 * Refills PvP cost through a recovery dialog that offers either gems or a potion. The gem price
 * and product id come from the shop product list in base data. Paying with gems sends a purchase
 * request for that product through a nested CpConsume. Using a potion sends an item-use request,
 * and on success it lowers the potion count and fills PvP cost to its maximum locally.
 */
using UnityEngine;

public class PvPCostConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.PvPCost; } }
	
	private int m_fill_cp;
	private int m_stamina_gem_full_id;
	
	protected override void BeginShortageInstruction(int value)
	{
		SvShopProduct[] base_data_product_list = BaseDataManager.GetBaseData().shopProductList;
		// The lookup takes the first product whose item has category 25 and id 0. Its gem price
		// and product id are read directly, so base data must contain such a product.
		SvShopProduct target_product = System.Array.Find<SvShopProduct>( base_data_product_list
		                                                                , (SvShopProduct a) => { return a.item.category == 25 && a.item.id == 0; }
		);
		m_fill_cp = target_product.req_gem;
		m_stamina_gem_full_id = target_product.product_id;
		
		StaminaRecoveryDialog.Open(m_fill_cp, null, false, true, OnDialogClosed);
	}
	private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
	{
		if(rep == StaminaRecoveryDialog.Reply.UseCp) {
			m_cp_consumer = new CpConsume();
			// The purchase request carries the campaign id for the PvP cost discount, while the
			// gem amount charged comes from CampaignUtil.GetCost on the listed price.
			m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_stamina_gem_full_id, CampaignUtil.GetCampaignID(CampaignTypeDef.PVPCOST_DISCOUNT_RATE)) , null, true); 
			m_cp_consumer.Consume(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.PVPCOST_DISCOUNT_RATE, 0), OnGemShopClosed);
			Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackEnergyRefill(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.PVPCOST_DISCOUNT_RATE, 0),25);
		}
		else if( rep == StaminaRecoveryDialog.Reply.UsePotion ) {
			// 体力回復
			SvItemData stamina_potion = UserDataManager.GetItemData(9,0);
			// If the player has no such potion, or its count is zero, no request is sent and
			// EndInstruction is not called here.
			if (stamina_potion != null && stamina_potion.num > 0)
			{
				m_connecting = new ConnectBase();
				m_connecting.Request( GameUseItemRequest.Create(9,0), 
				                     (bool success, ServerWebResponse res) => {
					Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackRefillItemUse(stamina_potion.id,stamina_potion.category);
					if (success) {
						// 個数を手動で減らしておく
						stamina_potion.num--;
						// Server data is not reloaded here, so the local count and PvP cost are
						// changed by hand to match the successful item use.
						UserDataManager.Param.pvp_cost = UserDataManager.Param.pvp_cost_max;
					}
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
		// Every gem-path result ends as not consumed, purchased or not.
		EndInstruction(false, 0);
	}
}
