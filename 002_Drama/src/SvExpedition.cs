//遠征警報クエスト
public class SvExpedition
{
	/// <summary>
	/// 0 forces the expedition to end; a negative value means no limit.
	/// </summary>
	public int available_reset_num;			//リセット可能残り回数	0で強制終了	負の値で無制限
}
