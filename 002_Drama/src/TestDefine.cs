/// <summary>
/// Switches for the in-game test scenes. TEST_CALLBACK, while TEST_MODE is on, answers table lookups
/// in place of the loaded tables.
/// </summary>
public static class TestDefine
{
	public delegate object TestCallback(int id, System.Type type, int sub_id = 0);

	public static bool TEST_MODE = false;
	public static TestCallback TEST_CALLBACK = null;
	public static bool TEST_BREAK_FLAG = false;
	public static bool TEST_BREAK_INVALID = false;
}
