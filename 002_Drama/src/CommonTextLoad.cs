/// <summary>
/// The id-numbered texts every scene uses (Assets/Download/Data/Text/&lt;language&gt;/).
/// </summary>
public class CommonTextLoad : DataTextLoader
{
	private static readonly string[] s_files = { "common_text.txt" };

	public override string[] FileNames { get { return s_files; } }
}
