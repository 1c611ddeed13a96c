//リソース交換データ
public class SvResourceExchangeData
{
	/// <summary>
	/// Resource exchange item with its rate.
	/// </summary>
	public int id;							//ID
	public string name;						//名前
	public int rate;						//レート
};
//リソースCP変換比データ
public class SvResourceCpRateData
{
	public int resource;					//リソース
	public int cp;							//CP
};
