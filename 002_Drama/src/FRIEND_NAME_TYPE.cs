/// <summary>
/// Which helper label a hero shows.
/// </summary>
public enum FRIEND_NAME_TYPE
{
	NONE,
	FRIEND,
	HELPER,
}
