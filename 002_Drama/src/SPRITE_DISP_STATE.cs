/// <summary>
/// State of a sprite display request.
/// </summary>
public enum SPRITE_DISP_STATE
{
	NONE,
	READY,
	PLAY,
}
