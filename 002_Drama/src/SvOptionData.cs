/// <summary>
/// The option API returns no specific values.
/// </summary>
public class SvOptionData
{
	//	オプションAPIで特に返してる値はなし
}
