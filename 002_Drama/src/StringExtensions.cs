/// <summary>
/// Small string helpers.
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// The number the text holds, or 0 when it holds none.
	/// </summary>
	public static int ToInt(this string str)
	{
		int value;
		int.TryParse(str, out value);
		return value;
	}
}
