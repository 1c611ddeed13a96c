//ローテーションバナーデータ
public class SvRotationBanner
{
	/// <summary>
	/// Rotating banner shown between start_time and end_time.
	/// </summary>
	public int group_id;					//グループID
	public string banner_file_name;			//バナー画像ファイル名
	public string action_url;				//タップ時のURL
	public int caption_text_id;				//キャプションテキストID
	public float timer;						//表示時間
	public int flag;						//フラグ
	public long start_time;					//開始日時
	public long end_time;					//終了日時
}
