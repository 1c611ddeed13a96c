/// <summary>
/// Reply to a PvP battle start, holding a battle id, a friend hero team and opponent data that
/// ParseResponse fills through its helper parser, with any parse exception recorded by
/// SetException.
/// </summary>
public class GameStartPvPBattleResponse : ServerWebResponse
{
	public long pvp_battle_id;
	public SvSoldierTeamObj friend_hero;
	public SvPvPBattleData opponent_data;

	public GameStartPvPBattleResponse()
	{
		// The id starts at 0, while both objects are created here, so neither object field is null
		// before parsing.
		pvp_battle_id = 0L;
		friend_hero = new SvSoldierTeamObj();
		opponent_data = new SvPvPBattleData();
		__type = "GameStartPvPBattle";
	}

	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator coroutine = ServerResponseParseHelper.ParseClass_GameStartPvPBattleResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!coroutine.MoveNext())
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return coroutine;
		}
	}
}
