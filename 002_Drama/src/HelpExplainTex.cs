/// <summary>
/// Help pictures a drama can show (EXPLANATION's column 2 names one); the value is the
/// HelpExplainTex row.
/// </summary>
public enum EXPLAIN_TEXTURES
{
	BATTLE	= 1,
	FLEET	= 2,
	HERO	= 3,
}

/// <summary>
/// Table record: the picture files (PictureExplanation.TEXTURE_PATH) of one help, in page order.
/// </summary>
public class HelpExplainTex : BinaryData
{
	public string[] names;
}
