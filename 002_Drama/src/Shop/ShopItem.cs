namespace Shop
{
	/// <summary>
	/// One gem product of the gem shop.
	/// </summary>
	public class ShopItem
	{
		public string product_id;
		public string name;
		/// <summary>
		/// Price as the store shows it; empty when the store does not offer the product.
		/// </summary>
		public string price;
		/// <summary>
		/// Paid gems and the free gems added to them.
		/// </summary>
		public int num;
		public int num_free;
	}
}
