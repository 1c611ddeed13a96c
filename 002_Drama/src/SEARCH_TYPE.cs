/// <summary>
/// How a target search picks among the candidates.
/// </summary>
public enum SEARCH_TYPE
{
	NEAREST,
	FARTHEST,
	RANDOM,
	MIN_HP,
	MAX_HP,
}
