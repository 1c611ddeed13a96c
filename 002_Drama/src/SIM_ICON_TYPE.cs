/// <summary>
/// Action icon over a landmark. The value is the landmark type it stands over and names the sprite
/// ("obj_icon_01" for the pub); NONE is the default of an unused icon.
/// </summary>
public enum SIM_ICON_TYPE
{
	NONE		= 0,
	PUB			= 1,
	HERO_LIST	= 3,
	TRAINING	= 4,
}
