//クエストリスト情報
public class SvQuestAllData
{
	/// <summary>
	/// Player quest state; expiration_time is a timestamp.
	/// </summary>
	public int quest_id;							//クエストマスターID
	public int time_left;							//残り時間
	public int has_expiration;						//制限時間の有無
	public long expiration_time;						//クエスト制限時刻 timestamp
	public int is_accepted;							//クエスト受注済みフラグ
	public int is_cleared;							//クリア済みフラグ
	public int is_new;								//新規クエストフラグ(新規フラグ)
	public int best_point;							//ハイスコアポイント
	/// <summary>
	/// General text, A to F.
	/// </summary>
	public string[] general_text;					//一般Ａ～Ｆ
}
