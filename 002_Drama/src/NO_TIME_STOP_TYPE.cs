/// <summary>
/// What keeps running for an object while a skill stops time.
/// </summary>
public enum NO_TIME_STOP_TYPE
{
	NONE,
	ALL,
}
