namespace Scout
{
	/// <summary>
	/// One entry of the scout or decoration point shop, shown by a ScoutCell.
	/// </summary>
	public interface IScoutItem
	{
		PurchaceCategory PurchaseCategory { get; }

		/// <summary>
		/// The request that buys (or exchanges) this entry on the server.
		/// </summary>
		ServerWebRequestFunctions GetPurchaseRequest();
	}
}
