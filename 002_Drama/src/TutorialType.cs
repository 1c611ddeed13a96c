/// <summary>
/// Kind of a tutorial phase: the intro a new account plays through, or an in-game lesson started
/// when its condition first holds.
/// </summary>
public enum TutorialType
{
	Intro,
	Ingame,
}
