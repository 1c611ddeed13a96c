/// <summary>
/// Named numeric system constant.
/// </summary>
public class SvDefine
{
	public string				key;		// キー
	public float value;						// 数値データ
}
