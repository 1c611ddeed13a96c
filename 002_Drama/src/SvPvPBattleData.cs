//PvP対戦データ
public class SvPvPBattleData
{
	/// <summary>
	/// Opponent info and fleet for a PvP match.
	/// </summary>
	public SvOpponentParam	param;					//対戦相手パラメータ
	public SvShipAllData[] 	ships;					//艦隊情報
}
