/*
 * Creates one PathFinder per ship in the battle, plus extra ones for players after 0, and sets
 * their SimpleAI path manager limits from the define data that matches the enemy fort level. Load
 * picks the define data, writes the limits into the loaded prefab, then instantiates the finders.
 * Each finder's child agent is kept in m_prefab_agent at the same index, and PathAgentPool builds
 * its pool from it. GetPathFinder and GetPathFinderCount serve later lookups.
 */
using UnityEngine;

using SimpleAI;
using SimpleAI.Navigation;

/// <summary>
/// PathFinder管理クラス
///　プレイヤー数＋エネミー数分のPathFinderを管理.
/// </summary>
public class PathFindManager : MonoBehaviour {

	private const string PREFAB_PATHFINDER_PATH = "Prefabs/PathFinder";
	private const string PREFAB_PATHAGENT_PATH = "Prefabs/PathAgent";
	
	[HideInInspector]
	public	PathFinder[]  	m_path_finder;					
	[HideInInspector]
	public	GameObject[]	m_prefab_agent;					//PathFinderの用のPathAgent

	/// <summary>
	/// Added on top of the chosen define data values in Load, so setting one before Load raises
	/// that limit; e.g. 2 here with maxNumberOfNodesPerPlanner 100 gives 102.
	/// </summary>
	public static int m_AddMaxNumberOfNodesPerPlanner	=	0;	//定義データに加算する値.動作チェック用.
	public static int m_AddMaxNumberOfPlanners			=	0;	
	public static int m_AddMaxNumberOfCyclesPerFrame	=	0;	
	public static int m_AddMaxNumberOfCyclesPerPlanner	=	0;	

	[System.Serializable]											//戦闘種別ごとの定義データ.
	public class PathFindDefineData
	{
		public int maxNumberOfNodesPerPlanner;			//PathGridの最大数
		public int maxNumberOfPlanners;					//PathFinder＊艦船数
		public int maxNumberOfCyclesPerFrame;			//１フレームにつき計算する回数
		public int maxNumberOfCyclesPerPlanner;			//１艦船で計算する最大回数
		
		//砦レベル.
		public enum Type
		{
			Normal = 0,	//共通・通常ステージ.
			Fort_Lv01,	//砦レベル1.
			Fort_Lv02,	//砦レベル2.
			Fort_Lv03,	//砦レベル3.
			Max,
		};
	}
	
	[SerializeField] 
	PathFindDefineData[] m_define_datas;				//定義 戦闘種別.
	
	[SerializeField]
	PathFindDefineData m_use_define_data;			        //定義 戦闘に使用する定義.
	
	//基本はAwake 2回動くと生成されるパスファインダーの数が変わってきてしまうので・・・
	public void Load()										
	{
		// m_define_datas must hold one entry per Type value before Max, four in all, indexed by
		// that value; on a mismatch the editor is paused but loading continues.
		if( m_define_datas == null || m_define_datas.Length != (int)PathFindDefineData.Type.Max )
		{
			Debug.LogWarning( "ルート探索の定義データが正しく設定されていません" );
			Debug.Break();
		}
		
		//開始時のデータ
		BtlStartData start_data = BtlMain.GetBtlMain().m_start_data;

		m_use_define_data = GetPathFindDefineData( start_data );//砦レベルを見て使うデータを変更.
		
		//PathFinderの生成.
		GameObject prefab_pf   = (GameObject)Resources.Load( PREFAB_PATHFINDER_PATH );
		
		PathFinder			path_finder = prefab_pf.GetComponent<PathFinder>();
		// The limits are written into the prefab loaded from Resources before instantiating, so
		// every instance created from it gets them.
		path_finder.m_path_manager.m_maxNumberOfNodesPerPlanner	= m_use_define_data.maxNumberOfNodesPerPlanner + m_AddMaxNumberOfNodesPerPlanner;
		path_finder.m_path_manager.m_maxNumberOfPlanners 		= m_use_define_data.maxNumberOfPlanners + m_AddMaxNumberOfPlanners;
		path_finder.m_path_manager.m_maxNumberOfCyclesPerFrame	= m_use_define_data.maxNumberOfCyclesPerFrame + m_AddMaxNumberOfCyclesPerFrame;
		path_finder.m_path_manager.m_maxNumberOfCyclesPerPlanner	= m_use_define_data.maxNumberOfCyclesPerPlanner + m_AddMaxNumberOfCyclesPerPlanner;
		
		int path_finder_count = CalcPathFinderCount( start_data );
		int sp_ship_count = BtlMain.GetBtlMain().GetSPTreasureShipCount();
		LoadPathFinder( start_data , path_finder_count , prefab_pf , sp_ship_count );
	}

	//プレイヤー番号、艦船インデックスでPathFinderの取得
	public PathFinder GetPathFinder( int pl_idx , int ship_idx )
	{
		for( int i=0; i < m_path_finder.Length; i++ )
		{
			PathFinder finder = m_path_finder[i];
			if( finder.m_pl_idx == pl_idx && finder.m_ship_idx == ship_idx )
			{
				return finder;
			}
		}

		BtlFunc.DEBUG_LOG( "PathFindManager.GetPathFinder is error. pl_idx or ship_idx is illegal. pl_idx : " + pl_idx + " ship_idx:" + ship_idx );
		BtlFunc.DEBUG_BREAK();
		return null;
	}

	//PathFinderの数を返す
	public int GetPathFinderCount()
	{
		// Includes the extra entries added for GetSPTreasureShipCount, not only the regular count
		// from CalcPathFinderCount.
		return m_path_finder.Length;
	}
	
	//要塞か通常マップかによって生成するPathFinderのデータを変える.
	//使用する定義のTypeを返す.
	PathFindDefineData GetPathFindDefineData( BtlStartData btl_start_data )
	{
		//エネミーの艦をすべて調べて、砦レベルがあったらタイプを変える.
		foreach( BtlStartShipData start_data in btl_start_data.player_data[ 1 ].ship_data )
		{
			// Only player 1's ships are checked; the first with a fort height level above 0
			// selects m_define_datas[height_lv], e.g. level 2 selects the Fort_Lv02 entry,
			// otherwise the Normal entry is used.
			int ship_id = start_data.ship_all_data.ship_id;
			int height_lv = ShipUtil.GetFortHeightLv( ship_id );
			if( height_lv > 0 )
			{
				return m_define_datas[ height_lv ];
			}
		}
		return m_define_datas[ (int)PathFindDefineData.Type.Normal ];
	}
	
	int CalcPathFinderCount( BtlStartData start_data )
	{
		int count = 0;
		for( int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX ;pl_idx++ )
		{
			count += start_data.player_data[ pl_idx ].ship_data.Length;
		}
		return count;
	}

	void LoadPathFinder( BtlStartData start_data , int finder_count , GameObject prefab , int sp_ship_count )
	{
		// Both arrays share index i. With two players having 3 and 4 ships and sp_ship_count 2,
		// the size is 9: indices 0-2 are player 0's ships 0-2, 3-6 player 1's ships 0-3, and 7-8
		// player 1 with ship_idx 4 and 5.
		m_path_finder  = new PathFinder[ finder_count + sp_ship_count ];
		m_prefab_agent = new GameObject[ finder_count + sp_ship_count ];

		int i = 0;
		for( int pl_idx = 0; pl_idx < BtlDef.PLAYER_MAX ;pl_idx++ )
		{
			BtlStartPlayerData player_data = start_data.player_data[ pl_idx ];
			
			for( int ship_idx = 0; ship_idx < player_data.ship_data.Length ; ship_idx++ )
			{
				GameObject obj = SceneManager.Instantiate( prefab ) as GameObject;
				obj.transform.parent = transform;
				m_path_finder[ i ] = obj.GetComponent<PathFinder>();
				m_path_finder[ i ].m_pl_idx = pl_idx;
				m_path_finder[ i ].m_ship_idx = ship_idx;
				// The finder's child found at PREFAB_PATHAGENT_PATH serves as the template agent
				// for PathAgentPool.
				m_prefab_agent[ i ] = obj.transform.FindChild( PREFAB_PATHAGENT_PATH ).gameObject;

				i++;
			}
			if( pl_idx > 0 )
			{
				if( sp_ship_count > 0 )
				{
					int ship_count = player_data.ship_data.Length;
					int max_ship_count = ship_count + sp_ship_count;

					for( int ship_idx = ship_count; ship_idx < max_ship_count; ship_idx++ )
					{
						GameObject obj = SceneManager.Instantiate( prefab ) as GameObject;
						obj.transform.parent = transform;
						m_path_finder[ i ] = obj.GetComponent<PathFinder>();
						m_path_finder[ i ].m_pl_idx = pl_idx;
						m_path_finder[ i ].m_ship_idx = ship_idx;
						m_prefab_agent[ i ] = obj.transform.FindChild( PREFAB_PATHAGENT_PATH ).gameObject;
						
						i++;
					}
				}
			}
		}
	}
}
