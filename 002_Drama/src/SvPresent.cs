//プレゼント情報

public class SvPresent
{
	/// <summary>
	/// Gift box entry with its reward list and expiry.
	/// </summary>
	public long user_present_id;					// プレゼントレコードID
	public int is_new;								// 新規プレゼント
	public SvItemData[] reward_list;				// プレゼントリスト
	public int is_received;							// 受け取り済みかどうか
	public string title;							// プレゼントタイトル
	public string body;								// プレゼント本文
	public long received_time;							// プレゼント受取日時
	public long limit_time;							// プレゼント有効期限
}
