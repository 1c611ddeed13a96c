/**
 *	BGM
 */
public class CSoundBGM
{
	/// <summary>
	/// Resource paths of background music tracks, in index order.
	/// </summary>
	public static string[] name = new string[] {
		"Sounds/BGM/BGM_01",
	};
}
