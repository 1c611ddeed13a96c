namespace Scout
{
	/// <summary>
	/// スカウト購入時のコネクション
	/// </summary>
	public class PurchaseConnection_Scout : PurchaseConnection
	{
		public PurchaseConnection_Scout(DataContainerWindowBase window, System.Action<bool> eventFinished)
			: base(window, eventFinished)
		{}

		/// <summary>
		/// キャンペーン考慮したアイテムコスト
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override int GetCampaignCost(PremiumShopItem item)
		{
			//通常建材はスカウトレートに影響を受ける
			return CampaignUtil.GetCost(item.Price, CampaignTypeDef.SCOUT_RATE);
		}
	}

	/// <summary>
	/// デコショップ購入時
	/// </summary>
	public class PurchaseConnection_DecoShop : PurchaseConnection
	{
		public PurchaseConnection_DecoShop(DataContainerWindowBase window, System.Action<bool> eventFinished)
			: base(window, eventFinished)
		{}

		/// <summary>
		/// キャンペーン考慮したアイテムコスト
		/// ＊＊仕様上キャンペーンを考慮していないので、基本価格で返す
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override int GetCampaignCost(PremiumShopItem item)
		{
			return item.Price;
		}
	}

}
