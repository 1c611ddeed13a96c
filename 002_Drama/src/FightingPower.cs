/// <summary>
/// Fighting power of a fleet: the sum of what its ships bring to a battle, i.e. the hit points and
/// attack of every facility on each ship and of every hero and crew member aboard.
/// </summary>
public static class FightingPower
{
	public static int CalcFightingPowerShipAll(SvShipAllData[] ships)
	{
		int power = 0;
		if (ships == null)
		{
			return power;
		}
		foreach (SvShipAllData ship in ships)
		{
			power += CalcFightingPowerShip(ship);
		}
		return power;
	}

	public static int CalcFightingPowerShip(SvShipAllData ship)
	{
		int power = 0;
		if (ship == null)
		{
			return power;
		}
		if (ship.objdata != null)
		{
			foreach (SvShipObjectOne obj in ship.objdata)
			{
				if (obj == null || obj.obj_id <= 0) continue;
				power += obj.hp + obj.atk;
			}
		}
		if (ship.soldiers != null)
		{
			foreach (SvSoldierTeamObj team in ship.soldiers)
			{
				if (team == null) continue;
				if (team.hero != null)
				{
					power += team.hero.hp + team.hero.atk;
				}
				if (team.crew_list != null)
				{
					foreach (SvUserCrewData crew in team.crew_list)
					{
						if (crew == null) continue;
						power += crew.hp + crew.atk;
					}
				}
			}
		}
		return power;
	}
}
