/**
 *	System SE(Jingle ME)
 */
public class CSoundSESys
{
	/// <summary>
	/// System sound paths: two jingles at indices 0 and 1, then seven effects at 2 to 8.
	/// </summary>
	public static string[] name = new string[] {
		"Sounds/SE/System/Jingle_01",
        "Sounds/SE/System/Jingle_02",
        "Sounds/SE/System/SE_001",
        "Sounds/SE/System/SE_002",
        "Sounds/SE/System/SE_003",
        "Sounds/SE/System/SE_004",
        "Sounds/SE/System/SE_018",
        "Sounds/SE/System/SE_019",
        "Sounds/SE/System/SE_020"
	};
}
