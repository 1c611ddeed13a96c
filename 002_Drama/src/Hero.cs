/// <summary>
/// Hero constants.
/// </summary>
public static class Hero
{
	/// <summary>
	/// A hero's colour (SvHeroData.color); the values are those of ColorTypeDef, where a gold hero
	/// is the one that suits every ship (ALL).
	/// </summary>
	public enum HeroColor
	{
		NONE	= (int)ColorTypeDef.NONE,
		GREEN	= (int)ColorTypeDef.GREEN,
		BLUE	= (int)ColorTypeDef.BLUE,
		RED		= (int)ColorTypeDef.RED,
		GOLD	= (int)ColorTypeDef.ALL,
	}
}
