/// <summary>
/// State of an effect play slot.
/// </summary>
public enum EFF_PLAY_STATE
{
	NONE,
	READY,
	PLAY,
}
