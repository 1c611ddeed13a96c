//マップハブデータ
public class SvMapHubData
{
	/// <summary>
	/// Production cap per hub; game systems can push the stored amount above it.
	/// </summary>
	public int area_id;							//エリアID
	public int hub_id;							//ハブID
	public int type;							//ハブ種別
	public string title_text;					//ハブタイトル
	public int product_gold;						//最大量	生産施設に入る資源の最大量。ゲームシステムの影響を受けるので超えることもあります
	public int product_food;						//最大量	生産施設に入る資源の最大量。ゲームシステムの影響を受けるので超えることもあります
};
