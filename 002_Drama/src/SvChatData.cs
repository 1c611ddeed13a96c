//チャットデータ
public class SvChatData
{
	/// <summary>
	/// Which channels a chat table entry targets.
	/// </summary>
	public int id;							//チャットテーブルID
	public int channel_range;				//対象チャンネル
}
