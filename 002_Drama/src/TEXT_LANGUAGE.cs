/// <summary>
/// The text languages the game ships, by id (the content list's language column; -1 is any).
/// </summary>
public enum TEXT_LANGUAGE
{
	EN = 0,
	JA = 1,
}
