/// <summary>
/// Values of a record's is_new flag.
/// </summary>
public static class NewBadgeFlag
{
	public const int FLAG_OFF	= 0;
	public const int FLAG_ON	= 1;
}
