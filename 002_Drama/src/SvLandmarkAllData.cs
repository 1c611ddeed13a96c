/// <summary>
/// Player landmark state; build start and end are timestamps.
/// </summary>
public class SvLandmarkAllData
{
	public long user_landmark_id;					// ランドマークレコードID
	public int is_building;							// 建築フラグ
	public int level;								// 現レベル
	public int landmark_id;							// ランドマークID
	public long last_build_start_time;				// ビルド開始時刻(timestamp)
	public long last_build_end_time;				// ビルド終了時刻(timestamp)
	public int type;								// 拠点施設タイプ
}
