/*
 * Spawns one team's soldiers for an owning ship and keeps them in a list. Load sets the ship, team
 * and list and must run before SpawnSoldierAll, which pulls soldiers until the team reports
 * spawning done. Crew are scattered around the barrack, while the hero appears at its exact
 * position. GoShip forwards to every spawned character.
 */
using UnityEngine;
using System.Collections.Generic;

public class Barrack : MonoBehaviour
{
	private const float CREW_SPAWN_RANDOM_RANGE = 3f; //クルーのスポーン位置のランダムさの度合い

	private Ship m_owner;
	private Team m_team;
	private int m_index;
	private BtlObject m_attack_target;
	private List<CharaBase> m_chara;

	public void Load( int idx, Ship owner, Team team)
	{
		m_index		  = idx;
		m_owner		  = owner;
		m_team		  = team;
		m_chara		  = new List<CharaBase> ( m_team.Member.Length );
	}

	public void Exec()
	{

	}
	
	public void SpawnSoldierAll()
	{
		// Each pass takes the next soldier from the team; a null spawn is skipped and the loop
		// keeps going.
		while( !m_team.IsSpawnEnd ) 
		{
			CharaBase chara = SpawnSoldier();

			if( chara ) 
			{
				//プレイヤーならAIは、ユーザー操作で出撃させるまで止めておく
				if( BtlFunc.IsPlayer( m_owner.m_pl_idx ) ) 
				{
					chara.SetAIStop( true );
				}

				m_chara.Add( chara );

				// Register hero character to ship's assign heroes dictionary.
				CharaHero chara_hero = chara as CharaHero;
				// Only the first hero spawned for this barrack index is registered; later heroes
				// under the same index are not added.
				if( chara_hero != null && !m_owner.AssignHeroes.ContainsKey( m_index ) )
				{
					m_owner.AssignHeroes.Add( m_index, chara_hero );
				}
			}
		}
	}

	//艦から降り立つ( 今はバリケードのみ )
	public void GoShip( bool relase_chara_ai_stop = false )
	{
		if( m_chara != null ) {
			foreach( CharaBase c in m_chara ) {
				c.GoShip( relase_chara_ai_stop );
			}
		}
	}

	public Team		GetTeam     ()
	{
		return m_team;
	}

	private CharaBase SpawnSoldier()
	{
		BtlUnitOneData data = m_team.NextSoldier();

		Vector3 pos = transform.position;
		bool item_drop = false;
		// A soldier whose id matches the team hero spawns at the barrack position and may drop
		// items per the team; others are offset by up to 3 units on x and z.
		if( data.id == m_team.Hero.id ) 
		{
			item_drop = m_team.IsItemDrop;
		} 
		else 
		{
			pos.x += Random.Range( -CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE );
			pos.z += Random.Range( -CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE );
		}

		return m_owner.m_my_player.AddCharaJob( data, m_owner.m_pl_idx, m_owner.m_index, -1, -1, -1, 
												pos, null, 5f, m_team, m_index, 1f, item_drop );
	}
}
