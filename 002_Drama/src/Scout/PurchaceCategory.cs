namespace Scout
{
	/// <summary>
	/// Which kind of shop entry an IScoutItem is; PurchaseConnection picks the purchase path by it.
	/// </summary>
	public enum PurchaceCategory
	{
		Scout,
		WantedPoster,
		DecorationPoint,
		PremiumItem,
	}
}
