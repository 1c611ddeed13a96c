/// <summary>
/// Constants shared across the game.
/// </summary>
public static class GameGlobalConstant
{
	/// <summary>
	/// Map series numbers (the key of the MapSeries table).
	/// </summary>
	public enum MapSeries
	{
		Newbie	= 1,	// 最初に遊ぶ通常マップ（MAP_SERIES.NORMAL）
	}
}
