/// <summary>
/// Color choices numbered 0 to 5; NONE, 0, is the default.
/// </summary>
public enum ColorTypeDef
{
	NONE,
	GREEN,
	BLUE,
	RED,
	ALL,
	WHITE,
}
