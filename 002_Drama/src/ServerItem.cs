/// <summary>
/// Item categories as the server numbers them (SvItemData.category).
/// </summary>
public static class ServerItem
{
	public static class TYPE
	{
		/// <summary>
		/// Scout (gacha) tickets.
		/// </summary>
		public const int TICKET = 10;
	}
}
