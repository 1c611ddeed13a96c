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

	/// <summary>
	/// The number the text holds, or default_value when it holds none ("abc".ToInt(-1) is -1).
	/// </summary>
	public static int ToInt(this string str, int default_value)
	{
		int value;
		return int.TryParse(str, out value) ? value : default_value;
	}
}
