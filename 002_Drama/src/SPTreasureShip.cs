/*
 * Marks this ship type through IsSPTreasureShip and supplies its start data: one shared
 * SvShipAllData with a fixed ship ID, level 1 and no soldiers or objects, built on first access.
 */
using UnityEngine;

public class SPTreasureShip : Ship 
{
	private const int TREASURE_SHIP_ID = 70060000;
	//開始時の艦船データをエネミーの艦数と同じ分作ってしまうとややこしいので必要なときに一つ作る.
	private static SvShipAllData s_treasure_ship;
	
	public static SvShipAllData SP_TREASURE_SHIP
	{
		get
		{
			// Every access returns the same instance, so changes made through it are seen by all
			// later callers.
			if( s_treasure_ship == null )
			{
				s_treasure_ship = new SvShipAllData();
				s_treasure_ship.ship_id			=	TREASURE_SHIP_ID;
				s_treasure_ship.level			=	1;
				s_treasure_ship.key				=	0;
				s_treasure_ship.pos_x			=	0;
				s_treasure_ship.pos_y			=	0;
				s_treasure_ship.atk_pos_x		=	0;
				s_treasure_ship.atk_pos_y		=	0;
				s_treasure_ship.sortie_index	=	-1;
				s_treasure_ship.is_building		=	0;
				s_treasure_ship.soldiers		=	new SvSoldierTeamObj[0];
				s_treasure_ship.objdata			=	new SvShipObjectOne[0];
				s_treasure_ship.last_build_start_time = 0;
				s_treasure_ship.last_build_end_time   = 0;
				s_treasure_ship.is_drop				  = 1;
			}
			
			return s_treasure_ship;
		}
	}
	
	/// <summary>
	/// スペシャル船かどうか
	/// </summary>
	public override bool IsSPTreasureShip()
	{
		return true;
	}
}
