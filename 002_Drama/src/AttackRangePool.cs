/*
 * Keeps one pool entry of range circles per ship and routes show and hide requests by ship index
 * to the base pool. LoadPoolObject builds m_pool_data before handing over to the base load.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackRangePool : ObjectPoolBase<AttackRangePool>
{
	[SerializeField]
	private GameObject m_circle_prefab;
	[SerializeField]
	private int m_circle_max;

	#region ObjectPoolBase
	public override void LoadPoolObject()
	{
		List<PoolData> poolList = new List<PoolData>();

		// During a battle the count is the ship count of player_data index 1, else
		// BtlDef.SHIP_MAX; for example, 3 ships give 3 entries that share the same prefab and max
		// count.
		int ship_max = ( BtlMain.GetBtlMain() != null ) ? BtlMain.GetBtlMain().m_start_data.player_data[1].ship_data.Length : BtlDef.SHIP_MAX;
		for( int i = 0; i < ship_max; i++ ) 
		{
			PoolData p = new PoolData();
			p.prefab = m_circle_prefab;
			p.max_count = m_circle_max;
			p.prepare_count = 0;
			poolList.Add( p );
		}

		m_pool_data = poolList.ToArray();

		base.LoadPoolObject();
	}
	#endregion

	//Preload
	public static void Load()
	{
		if( Instance )
		{
			Instance.LoadPoolObject();
		}
	}

	//攻撃範囲を表示する( すでに表示中なら非表示にしてから表示 )
	public static void ShowAttackRangeCircle( int ship_idx, Vector3 pos, float outer_range, float inner_range )
	{
		if( Instance != null )
		{
			// ship_idx selects the per-ship entry built in LoadPoolObject; Show hides that
			// object's circles before drawing new ones, and a missing instance leaves nothing
			// shown.
			GameObject instance = Instance.GetPooledObject( ship_idx );
			if( instance )
			{
				instance.GetComponent<AttackRangeCircle>().Show( pos, outer_range, inner_range );
			}
		}
	}

	//指定艦の攻撃範囲表示の消去
	public static void HideAttackRangeCircle( int ship_idx )
	{
		if( Instance != null )
		{
			Instance.Relase( ship_idx );
		}
	}

	//すべての範囲表示を消去
	public static void HideAttackRangeCircleAll()
	{
		if( Instance != null )
		{
			Instance.RelaseAll();
		}
	}
}
