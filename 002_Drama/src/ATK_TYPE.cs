/// <summary>
/// Attack range class of an object: SHOT hits close, LONG fires from afar. Flying facilities cannot
/// be marked by SHOT.
/// </summary>
public enum ATK_TYPE
{
	SHOT,
	LONG,
}
