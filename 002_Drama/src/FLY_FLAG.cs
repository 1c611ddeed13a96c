/// <summary>
/// State of a flying shot.
/// </summary>
public enum FLY_FLAG
{
	NONE,
	WAIT,
	PLAY,
	END,
}
