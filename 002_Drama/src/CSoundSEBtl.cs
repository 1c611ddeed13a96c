/**
 *	BATTLE SE(Jingle ME)
 */
public class CSoundSEBtl
{
	/// <summary>
	/// As a plain array, entries are reached by position, so inserting or reordering shifts every
	/// later index. Indices 0 to 12 are effects and 13 to 16 are voice clips.
	/// </summary>
	public static string[] name = new string[] {
        "Sounds/SE/Battle/SE_005",
        "Sounds/SE/Battle/SE_006",
        "Sounds/SE/Battle/SE_007",
        "Sounds/SE/Battle/SE_008",
        "Sounds/SE/Battle/SE_009",
        "Sounds/SE/Battle/SE_010",
        "Sounds/SE/Battle/SE_011",
        "Sounds/SE/Battle/SE_012",
        "Sounds/SE/Battle/SE_013",
        "Sounds/SE/Battle/SE_014",
        "Sounds/SE/Battle/SE_015",
        "Sounds/SE/Battle/SE_016",
        "Sounds/SE/Battle/SE_017",
        "Sounds/SE/Battle/vo_001",
        "Sounds/SE/Battle/vo_002",
        "Sounds/SE/Battle/vo_003",
        "Sounds/SE/Battle/vo_004",
	};
}
