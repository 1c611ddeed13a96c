//リソースコードデータ
public class SvResCodeData
{
	/// <summary>
	/// state 0 disabled, 1 enabled.
	/// </summary>
	public int res;								//リソースコード
	public int state;							//状態 0: Disabled, 1: Enabled
};
