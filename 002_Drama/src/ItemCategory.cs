/// <summary>
/// Item categories (SvItemData.category) named by the collection pages.
/// </summary>
public static class ItemCategory
{
	public const int WANTED_POSTER = 18;
}
