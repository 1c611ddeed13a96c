/// <summary>
/// A hero's weapon hands; the value indexes CharaHero.m_buki_mdl.
/// </summary>
public enum BUKI_TYPE
{
	RIGHT,
	LEFT,
}
