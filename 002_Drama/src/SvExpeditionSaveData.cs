//遠征警報クエストセーブデータ情報
public class SvExpeditionSaveData
{
	public SvExpeditionSaveShip[] my_ships;			//自分の部隊情報
	/// <summary>
	/// Heroes on the player's side, alongside my_ships.
	/// </summary>
	public SvExpeditionSaveHero[] my_heroes;
	public SvExpeditionSaveShip[] enemy_ships;		//敵の部隊情報
	/// <summary>
	/// Heroes on the enemy side, alongside enemy_ships.
	/// </summary>
	public SvExpeditionSaveHero[] enemy_heroes;
}
