/*
 * Pools PathAgent objects with one pool entry per PathFinder created by PathFindManager, so the
 * manager's Load must run before Load here. Each entry uses that finder's child agent as its
 * template. GetPathAgent maps player and ship index to an entry, takes a pooled copy and
 * initialises its path finder, and Release deactivates the copy to return it.
 */
using UnityEngine;

public class PathAgentPool : ObjectPoolBase< PathAgentPool >
{
    //1ミッションで１艦隊に搭乗する最大艦船数.
	[SerializeField] int   m_agent_pool_count = 20;
	
	/// <summary>
	/// プールデータのロード.
	/// 戦闘開始前にパスファインダーがロードされているのが前提.
	/// </summary>
	public override void LoadPoolObject()
	{
		int path_finder_count = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinderCount();

		PoolData[] pool = new PoolData[ path_finder_count ];

		int sp_ship_count = BtlMain.GetBtlMain().GetSPTreasureShipCount();
		int i = 0;
		// Walks players and ships in the same order PathFindManager.LoadPathFinder filled
		// m_prefab_agent, so i stays aligned with it: each player's ships, then for players after
		// 0 the extra entries counted by GetSPTreasureShipCount, numbered after their regular
		// ships.
		for( int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX; pl_idx++ )
		{
			int count = BtlMain.GetBtlMain().m_start_data.player_data[ pl_idx ].ship_data.Length;
			for( int ship_idx = 0; ship_idx < count ; ship_idx++ )
			{
				GameObject obj = BtlMain.GetBtlMain().m_path_find_manager.m_prefab_agent[ i ];
				PathAgent path_agent = obj.GetComponent<PathAgent>();
				path_agent.m_pl_idx = pl_idx;
				path_agent.m_ship_idx = ship_idx;

				PoolData data = new PoolData();
				data.prefab = obj;
				// Nothing is created up front; copies are made on demand, up to m_agent_pool_count
				// per entry.
				data.max_count = m_agent_pool_count;
				data.prepare_count = 0;

				pool[ i ] = data;
				i++;
			}
			if( pl_idx > 0 )
			{
				if( sp_ship_count > 0 )
				{
					int ship_count = count;
					int max_ship_count = ship_count + sp_ship_count;
					for( int ship_idx = ship_count; ship_idx < max_ship_count; ship_idx++ )
					{
						GameObject obj = BtlMain.GetBtlMain().m_path_find_manager.m_prefab_agent[ i ];
						PathAgent path_agent = obj.GetComponent<PathAgent>();
						path_agent.m_pl_idx = pl_idx;
						path_agent.m_ship_idx = ship_idx;
						
						PoolData data = new PoolData();
						data.prefab = obj;
						data.max_count = m_agent_pool_count;
						data.prepare_count = 0;
						
						pool[ i ] = data;
						i++;
					}
				}
			}
		}
		
		m_pool_data = pool;

		base.LoadPoolObject();
	}
	
	#region インターフェース関数
	public static void Load()
	{
		if( Instance )
		{
			Instance.LoadPoolObject();
		}
	}

	//外部に非公開のゲームオブジェクトを取得します.
	public static PathAgent GetPathAgent( int pl_idx , int ship_idx )
	{
		PathAgent path_agent = null;
		if( Instance )
		{
			int index = GetPoolIndex( pl_idx , ship_idx );
			GameObject obj = Instance.GetPooledObject( index );
			if( obj )
			{
				path_agent = obj.GetComponent<PathAgent>();
				path_agent.m_path_finder.Init( pl_idx , ship_idx );
			}
			else
			{
				BtlFunc.DEBUG_WARNING( "PathAgentの数がたりません. pl_idx : " + pl_idx + "  ship_idx : " + ship_idx );
			}
		}
		return path_agent;
	}

	//ゲームオブジェクトを解放します.
	public static void Release( ref PathAgent agent )
	{
		if( Instance )
		{
			// Deactivating marks the copy free for GetPooledObject, and the caller's reference is
			// cleared.
			agent.gameObject.SetActive(false);
			agent = null;
		}
	}
	#endregion
}
