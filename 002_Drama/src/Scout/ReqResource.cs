namespace Scout
{
	/// <summary>
	/// Resource a scout lineup slot is paid with; cast from SvScoutLineupData.resource_type. The
	/// first three share their numbers with the item categories of gold, food and gems.
	/// </summary>
	public enum ReqResource
	{
		Gold = 1,
		Food = 2,
		Gem = 3,
		GachaPoint = 4,
		DecoPoint = 5,
	}
}
