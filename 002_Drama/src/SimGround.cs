/*
 * Loads and keeps the sim area's ocean, island and island-collision models. One of the two Make
 * methods must fill its static path list before Load runs. Load takes the ocean from index 0 and
 * the island from index 1, and adds the collision model as a child of the island only when a third
 * path exists. The models live in static fields so they can outlive this singleton: UnmanageObject
 * detaches them and raises the keep flags, the destroy hook then leaves the references set, and
 * the next Load reparents and reactivates them instead of instantiating again.
 * EnableDestoryWhenChangeScene drops all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimGround : SingletonBase<SimGround>
{
	static List<string>			m_asset_list;
	static List<string>			m_friend_asset_list;

	public static GameObject	m_ground;
	public static GameObject	m_ocean;
	public static GameObject	m_col;

	/// <summary>
	/// When true, OnSingletonDestroy keeps m_ocean and m_ground; UnmanageObject sets it and each
	/// singleton awake resets it.
	/// </summary>
	public static bool			m_dont_destroy_object;

	Transform					m_landmark_root;
	Transform					m_tree_root;

	const string SIM_OCEAN_PATH = "_other_simarea_ocean_01_01_.prefab";			// 海部分
	const string SIM_ISLAND_PATH = "_sim_homeport_islandbase_01_.prefab";		// 島本体
	const string SIM_ISLAND_COLLISION_PATH = "_sim_homeport_islandbase_01_col_.prefab";		// 島コリジョン

	//=========================================================================
	protected override void OnSingletonAwake()
	{
		// Each new singleton starts with both keep flags cleared; models kept from the previous
		// one are still reused, because Load only checks the fields for null.
		m_dont_destroy_object = false;
		SimBuildingManager.m_dont_destroy_object = false;
	}
	//=========================================================================
	protected override void OnSingletonDestroy()
	{
		// m_col is not cleared here; it stays a child of the kept island.
		if (m_dont_destroy_object == false) {
			m_ocean		= null;
			m_ground	= null;
		} 
	}

	#region QMGHAssetBundleLoadTargetPathsMethod
	//=========================================================================
	public static void MakeAssetBundleLoadTargetPaths()
	{
		// Load relies on this order: 0 ocean, 1 island, 2 collision.
		m_asset_list = new List<string>( 3 );

		m_asset_list.Add( BtlDef.OTHER_MDL_PATH + SIM_OCEAN_PATH );
		m_asset_list.Add( BtlDef.SIM_MDL_PATH + SIM_ISLAND_PATH );
		m_asset_list.Add( BtlDef.SIM_MDL_PATH + SIM_ISLAND_COLLISION_PATH );
		m_asset_list.TrimExcess();
	}
	//=========================================================================
	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}
	//=========================================================================
	public static void DisposeAssetBundleLoadTargetPaths()
	{
		m_asset_list.Clear();
		m_asset_list = null;
	}
	#endregion

	#region QMGHAssetBundleLoadTargetPathsMethod_Friend
	//=========================================================================
	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		// There is no collision path here, so LoadGround skips the collision model when this list
		// is used.
		m_friend_asset_list = new List<string>( 2 );

		m_friend_asset_list.Add( BtlDef.OTHER_MDL_PATH + SIM_OCEAN_PATH );
		m_friend_asset_list.Add( BtlDef.SIM_MDL_PATH + SIM_ISLAND_PATH );
		m_friend_asset_list.TrimExcess();
	}
	//=========================================================================
	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}
	//=========================================================================
	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}
	#endregion

	List<string> LoadList()
	{
		// The main list wins when both exist; with neither it returns null, so a Make method must
		// run before Load.
		if( m_asset_list != null )			{ return m_asset_list; }
		if( m_friend_asset_list != null )	{ return m_friend_asset_list; }
		return null;
	}

	public void Load()
	{
		if( m_ocean == null )
		{
			var prefab = ResourceLoader.Load( LoadList()[ 0 ] );
			m_ocean = SceneManager.Instantiate( prefab ) as GameObject;
		}
		else
		{
			//persistent化されていることを考慮して
			m_ocean.transform.parent = gameObject.transform;
			m_ocean.SetActive( true );
		}

		LoadGround();
	}

	void LoadGround()
	{
		if( m_ground == null )
		{
			var prefab = ResourceLoader.Load( LoadList()[ 1 ] );
			m_ground = SceneManager.Instantiate( prefab ) as GameObject;

			// Count > 2 holds only for the list built by MakeAssetBundleLoadTargetPaths.
			if( LoadList().Count > 2 )
			{
				var col_prefab = ResourceLoader.Load( LoadList()[ 2 ] );
				m_col = Instantiate( col_prefab ) as GameObject;
				m_col.transform.parent = m_ground.transform;
			}
		}
		else
		{
			//persistent化されていることを考慮して
			m_ground.transform.parent = gameObject.transform;
			m_ground.SetActive( true );
		}

		// Both roots are looked up on every load, whether the island is new or kept; Find returns
		// null when no child has that name.
		m_landmark_root = m_ground.transform.Find( "null:null" );
		m_tree_root = m_ground.transform.Find( "tree:tree" );
	}

	public void Init()
	{
	}

	//=========================================================================
	// 港シーンから自港シーンへシーン遷移する目前にSimAreaObjectの参照を維持する
	public static void UnmanageObject()
	{
		// Clearing the parents takes the objects out from under this singleton's object before it
		// is destroyed.
		if( m_ground != null ) { m_ground.transform.parent = null; }
		if( m_ocean != null ) { m_ocean.transform.parent = null; }
		m_dont_destroy_object = true;
		SimBuildingManager.m_dont_destroy_object = true;
	}
	//=========================================================================
	// 自港シーンから港シーンへ戻る際はStaticフィールドを消す
	public static void EnableDestoryWhenChangeScene()
	{
		// Only this class's keep flag is reset here; SimBuildingManager's flag is reset in
		// OnSingletonAwake.
		SimBuildingManager.m_sim_building = null;
		m_ground	= null;
		m_ocean		= null;
		m_col		= null;
		m_dont_destroy_object = false;
	}

	public void Exec()
	{
	}

	/// <summary>
	/// Set by LoadGround, so it is null until Load has run.
	/// </summary>
	public Transform GetLandmarkRoot()
	{
		return m_landmark_root;
	}

	public Transform GetTreeRoot()
	{
		return m_tree_root;
	}
}
