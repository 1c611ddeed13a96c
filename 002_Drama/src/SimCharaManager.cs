/*
 * Picks which heroes appear on the simulation field, collects and loads their asset bundles, then
 * builds one Party per hero (the hero object plus at most one crew object) and places it on its
 * ship or at a random spawn point. The hero list, crew dictionary, asset lists and friend flag are
 * static. A MakeAssetBundleLoadTargetPaths variant must run before Load, and the matching Dispose
 * variant after the scene is done. Load extends the list and starts _Load, which creates the
 * parties. AllReloadHero and ReloadHero later keep the parties in step with hero-to-ship
 * assignments in UserDataManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimCharaManager : MonoBehaviour
{
	/// <summary>
	/// Initial capacity of the hero lists. RegistFieldChara and the Add helpers compare Count with
	/// Capacity, so this caps how many heroes they register.
	/// </summary>
	public const int MAX_CHARA_NUM = 15;

	public SimUnitSpawnPointManager m_spawn_point;

	public Transform m_icon_balloon_parent;

	/// <summary>
	/// Static so the Make calls, which run before any instance exists, can fill these and Load can
	/// extend them.
	/// </summary>
	private static List<SvUserHeroData> m_hero_list;
	private static Dictionary<long, SvUserCrewData> m_crew_list;
	private static List<SvUserHeroData> m_friend_hero_list;
	private static List<string> m_asset_list;
	private static List<string> m_friend_asset_list;

	/// <summary>
	/// Set by whichever Make call ran last; it selects the list that HeroList, RegistFieldChara and
	/// Load use.
	/// </summary>
	private static bool m_is_friend;
	/// <summary>
	/// False while _PutNewParty or _SwapParty is running; _AllReloadHero polls it so that only one
	/// reload runs at a time.
	/// </summary>
	private bool m_reload_ended = true;

	public bool ReloadEnded { get { return m_reload_ended; } }

	static private List<SvUserHeroData> HeroList { get { return m_is_friend ? m_friend_hero_list : m_hero_list; } }

	/// <summary>
	/// Keyed by user_hero_id.
	/// </summary>
	private Dictionary<long, Party> m_charas;

	private UnityEngine.Object sim_chara_prefab;

	#region 寮曞唴鍒╃敤
	/// <summary>
	/// Own-fleet preload pass: seeds the hero list with heroes boarded on ships, then gathers each
	/// one's model asset paths. The capacity hint of two paths per hero is only a starting size.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths()
	{
		m_is_friend = false;
		m_hero_list = new List<SvUserHeroData>( MAX_CHARA_NUM );
		m_crew_list = new Dictionary<long, SvUserCrewData>();
		AddShipHero();

		m_asset_list = new List<string>( m_hero_list.Count * 2 );
		foreach ( var hero in m_hero_list )
		{
			m_asset_list.AddRange( HeroModel.GetAssetList( hero.hero_id ) );
		}
	}

	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}

	/// <summary>
	/// Calling this twice, or before the Make call, throws NullReferenceException on the first
	/// Clear.
	/// </summary>
	public static void DisposeAssetBundleLoadTargetPaths()
	{
		m_hero_list.Clear();
		m_hero_list = null;

		m_crew_list.Clear();
		m_crew_list = null;

		m_asset_list.Clear();
		m_asset_list = null;

		SimUnitCommunicationManager.Dispose();
	}

	/// <summary>
	/// The flag is set before AddShipHero so that boarded heroes go into the friend list; no crew
	/// dictionary is created on this path.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		m_is_friend = true;
		m_friend_hero_list = new List<SvUserHeroData>( MAX_CHARA_NUM );
		AddShipHero();

		m_friend_asset_list = new List<string>( m_friend_hero_list.Count * 2 );
		foreach ( var hero in m_friend_hero_list )
		{
			m_friend_asset_list.AddRange( HeroModel.GetAssetList( hero.hero_id ) );
		}
	}

	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_hero_list.Clear();
		m_friend_hero_list = null;

		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	/// <summary>
	/// Only called from the own-fleet branch of Load, where HeroList is m_hero_list, so the
	/// capacity and duplicate checks here test the same list RegistFieldChara writes to.
	/// </summary>
	private static void AddNewHero()
	{
		foreach ( var hero in SimUnitCommunicationManager.m_new_heros.Values )
		{
			if ( m_hero_list.Count == m_hero_list.Capacity )
			{
				break;
			}

			if ( m_hero_list.Find( ( i ) => i.user_hero_id == hero.user_hero_id ) != null )
			{
				continue;
			}

			RegistFieldChara( hero );
		}
	}

	private static void AddAwakableHero()
	{
		foreach ( var hero in SimUnitCommunicationManager.m_awakable_heros.Values )
		{
			if ( m_hero_list.Count == m_hero_list.Capacity )
			{
				break;
			}

			if ( m_hero_list.Find( ( i ) => i.user_hero_id == hero.user_hero_id ) != null )
			{
				continue;
			}

			RegistFieldChara( hero );
		}
	}

	/// <summary>
	/// Keys of m_dramas are user hero ids, and each one must exist in UserDataManager.Heroes, or
	/// the indexer below throws.
	/// </summary>
	private static void AddOtherTalkableHero()
	{
		foreach ( var hero_id in SimUnitCommunicationManager.m_dramas )
		{
			if ( m_hero_list.Count == m_hero_list.Capacity )
			{
				break;
			}

			if ( m_hero_list.Find( ( i ) => i.user_hero_id == hero_id.Key ) != null )
			{
				continue;
			}
			SvUserHeroData hero = UserDataManager.Heroes[hero_id.Key];

			RegistFieldChara( hero );
		}
	}

	private void Awake()
	{
		transform.localPosition = Vector3.zero;
	}
	#endregion

	#region 繝ｩ繝ｳ繝繝牙・迴ｾ逕ｨ蜃ｦ逅・
	/// <summary>
	/// Completes the hero list, gathers asset paths for every hero in it (including those seeded by
	/// the Make call) and appends them to the static asset list, then loads them asynchronously.
	/// </summary>
	public void Load()
	{
		List<string> additive_load_list = new List<string>();

		m_charas = new Dictionary<long, Party>( HeroList.Count );

		if ( m_is_friend )
		{
			// Friend branch: fills the remaining slots from all of the user's heroes, in
			// dictionary order.
			foreach ( var hero in UserDataManager.Heroes.Values )
			{
				if ( m_friend_hero_list.Count < m_friend_hero_list.Capacity )
				{
					RegistFieldChara( hero );
				}
				else
				{
					break;
				}
			}

			// asset
			if ( true )
			{
				foreach ( var hero in m_friend_hero_list )
				{
					additive_load_list.AddRange( HeroModel.GetAssetList( hero.hero_id ) );
				}
				m_friend_asset_list.AddRange( additive_load_list );
			}
		}
		else
		{
			// Must run before the Add helpers, because they read the maps it builds.
			SimUnitCommunicationManager.Initialize();
			AddNewHero();
			AddAwakableHero();
			AddOtherTalkableHero();

			// Fill order sets priority: boarded heroes first, then new, awakable and talkable
			// heroes, then any others. For example, with 5 boarded, 4 new and 3 awakable heroes,
			// only 3 slots remain for the rest.
			foreach ( var hero in UserDataManager.Heroes.Values )
			{
				if ( m_hero_list.Count < m_hero_list.Capacity )
				{
					RegistFieldChara( hero );
				}
				else
				{
					break;
				}
			}


			// asset
			if ( true )
			{
				foreach ( var hero in m_hero_list )
				{
					additive_load_list.AddRange( HeroModel.GetAssetList( hero.hero_id ) );
				}

				// Crew assets come from the communication manager's crew id list, not from
				// m_crew_list, which CreateParty fills later.
				foreach ( var crew in SimUnitCommunicationManager.m_crew_list )
				{
					additive_load_list.AddRange( CrewModel.GetAssetList( crew ) );
				}
				m_asset_list.AddRange( additive_load_list );
			}
		}

		StartCoroutine( _Load( additive_load_list ) );
	}

	/// <summary>
	/// Bundles must be loaded before SimChara.Load, and the spawn points initialized before
	/// counting and using nodes. If the prefab is missing, no parties are created and Init is
	/// skipped.
	/// </summary>
	private IEnumerator _Load( List<string> additive_load_list )
	{
		yield return StartCoroutine( LoadAssetPathList( additive_load_list ) );

		m_spawn_point.Initialize();

		sim_chara_prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/SimCharaScript" );
		if ( sim_chara_prefab == null )
		{
			yield break;
		}

		// Heroes beyond the valid node count get no party. For example, 15 listed heroes and 10
		// nodes give parties for the first 10 in list order.
		var max_num = m_spawn_point.GetValidNodeCount();
		for ( int i = 0; i < HeroList.Count; i++ )
		{
			if ( max_num <= i )
			{
				break;
			}

			var party = CreateParty( HeroList[i] );

			PutPartyToNode( party );
		}


		Init();
	}

	/// <summary>
	/// Builds the hero object and its icon, then at most one crew: the first drama entry with a
	/// nonzero crew id. The party replaces any existing entry for the same hero in m_charas.
	/// </summary>
	private Party CreateParty( SvUserHeroData user_hero_data )
	{
		var party = new Party();

		var hero = (GameObject)UnityEngine.Object.Instantiate( sim_chara_prefab );
		var cmp = hero.GetComponent<SimChara>();

		cmp.Load( user_hero_data, 0 );
		SetCommuIcon( cmp );

		long user_hero_id = user_hero_data.user_hero_id;

		if ( SimUnitCommunicationManager.m_dramas.ContainsKey( user_hero_id ) )
		{
			var list = SimUnitCommunicationManager.m_dramas[user_hero_id];
			for ( int i = 0; i < list.Count; i++ )
			{
				long user_crew_id = list[i].user_crew_id;
				if ( user_crew_id == 0 )
				{
					continue;
				}

				// Registers every nonzero crew of this hero, which guarantees that the m_crew_list
				// lookup below finds user_crew_id.
				foreach ( var crew in list )
				{
					if ( crew.user_crew_id > 0 )
					{
						m_crew_list[crew.user_crew_id] = UserDataManager.Crews[crew.user_crew_id];
					}
				}

				var obj = (GameObject)UnityEngine.Object.Instantiate( sim_chara_prefab );
				var script = obj.GetComponent<SimChara>();

				// The entry's index in the drama list is passed to the crew's Load.
				script.Load( m_crew_list[user_crew_id], i );
				SetCommuIcon( script );
				party.AddCrew( script );

				// Stops after the first crew, so a party has zero or one crew.
				break;
			}

		}

		party.SetHero( cmp );

		m_charas[cmp.m_user_hero_data.user_hero_id] = party;

		return party;
	}

	/// <summary>
	/// Both UserDataManager.Heroes and m_charas must contain the id. The hero's crews, list entry
	/// and communication data are removed before its objects are destroyed.
	/// </summary>
	private void DestroyParty( long user_hero_id )
	{
		var hero = UserDataManager.Heroes[user_hero_id];
		var party = m_charas[user_hero_id];

		foreach ( var chara in party.m_crews )
		{
			m_crew_list.Remove( chara.m_user_crew_data.user_crew_id );
		}

		m_hero_list.Remove( hero );
		SimUnitCommunicationManager.RemoveHero( hero );

		party.Destroy();

		m_charas.Remove( user_hero_id );
	}

	/// <summary>
	/// A boarded hero goes to its ship's hero position, with any movement controller removed. Any
	/// other hero goes to a node chosen by the spawn point manager, and its course is left
	/// unchanged.
	/// </summary>
	private void PutPartyToNode( Party party )
	{
		var hero = UserDataManager.Heroes[party.m_hero.m_user_hero_data.user_hero_id];

		Transform node = null;
		if ( TryGetHerosShip( hero, out node ) )
		{
			party.PutToNode( node, true );
			party.SetCource( null );
		}
		else
		{
			node = m_spawn_point.SpawnCharaRandomPoint( party );
			party.PutToNode( node, false );
		}
	}

	/// <summary>
	/// A hero's icon lists its ENCOUNTER and AWAKENING entries. A crew gets an icon for entries
	/// with its own crew id only when the hero has neither type, so the icon sits on either the
	/// hero or the crew, not both.
	/// </summary>
	private void SetCommuIcon( SimChara target )
	{
		List<UnitCommunicate> coms = null;
		SimUnitIcon icon;

		if ( target.IsHero )
		{
			var hero = target.m_user_hero_data;
			if ( SimUnitCommunicationManager.m_dramas.ContainsKey( hero.user_hero_id ) )
			{
				coms = SimUnitCommunicationManager.m_dramas[hero.user_hero_id];

				coms = coms.FindAll( ( i ) => i.type == UNIT_COMMU_TYPE.ENCOUNTER || i.type == UNIT_COMMU_TYPE.AWAKENING );
			}
		}
		else
		{
			var crew = target.m_user_crew_data;

			if ( SimUnitCommunicationManager.m_dramas.ContainsKey( crew.user_hero_id ) )
			{
				coms = SimUnitCommunicationManager.m_dramas[crew.user_hero_id];

				if ( !coms.Exists( ( i ) => i.type == UNIT_COMMU_TYPE.ENCOUNTER || i.type == UNIT_COMMU_TYPE.AWAKENING ) )
				{
					coms = coms.FindAll( ( i ) => i.user_crew_id == crew.user_crew_id );
				}
				else
				{
					coms = null;
				}
			}

		}

		// An empty filtered list creates no icon.
		if ( coms != null && 0 < coms.Count )
		{
			icon = SimUnitIcon.Instantiate();

			icon.transform.parent = m_icon_balloon_parent;
			// Setting transform.parent keeps world scale, so local scale is reset to one after
			// reparenting.
			icon.transform.localScale = Vector3.one;

			icon.SetSimChara( target, coms );
		}
	}

	private static void AddShipHero()
	{
		List<SvSoldierTeamObj> list = SimFunc.GetBordingTeamList();

		foreach ( var data in list )
		{
			// A hero_id of 0 marks a team with no hero.
			if ( data.hero.hero_id != 0 )
			{
				RegistFieldChara( data.hero );
			}
		}
	}

	private bool TryGetHerosShip( SvUserHeroData soldier, out Transform root )
	{
		// root is this transform even when the method returns false.
		root = transform;

		if ( UserDataManager.Heroes.ContainsKey( soldier.user_hero_id ) )
		{
			var user_ship_id = UserDataManager.Heroes[soldier.user_hero_id].user_ship_id;
			// Returns false when the ship has no placement, when neither a simulation main nor a
			// friend simulation main exists, or when the ship has no hero position.
			if ( user_ship_id > 0 )
			{
				//check battle ship vacant
				if ( UserDataManager.Ships[user_ship_id].placement_id == 0 )
				{
					return false;
				}

				var ship = default( SimShip );

				// The own-fleet scene is checked first, then the friend scene.
				if ( SimMain.GetSimMain() != null )
				{
					ship = SimMain.GetSimMain().GetFleetSetManager.GetSimShip( soldier.user_ship_id );
				}
				else if ( FriendSimMain.GetFriendSimMain != null )
				{
					ship = FriendSimMain.GetFriendSimMain.GetFleetSetManager.GetSimShip( soldier.user_ship_id );
				}

				if ( ship != null && ship.m_hero_set_pos != null )
				{
					root = ship.m_hero_set_pos;
					return true;
				}
			}
		}

		return false;
	}

	private static void RegistFieldChara( SvUserHeroData data )
	{
		// Adds nothing when the list is full or the user_hero_id is already present.
		if ( HeroList.Count < HeroList.Capacity &&
			 HeroList.Find( ( i ) => i.user_hero_id == data.user_hero_id ) == null )
		{
			HeroList.Add( data );
		}
	}
	#endregion

	public Party GetParty( long user_hero_id )
	{
		// Returns null for heroes without a party, for example those cut off by the node count.
		if ( !m_charas.ContainsKey( user_hero_id ) )
		{
			return null;
		}

		return m_charas[user_hero_id];
	}

	/// <summary>
	/// Runs after every party is created, so each SimChara.Init sees its final placement.
	/// </summary>
	public void Init()
	{
		foreach ( var param in m_charas )
		{
			param.Value.Initialize();
		}
	}

	public void Exec()
	{
	}

	public void SetCharaMove( int idx, Vector3 pos )
	{
		if ( idx < 0 )
		{
			// Negative indices are rejected here, because SimCharaUI uses -1 to mean that no
			// character is held.
			BtlFunc.DEBUG_BREAK();
			return;
		}
		m_charas[idx].SetPosition( pos );
	}

	public void AllReloadHero()
	{
		StartCoroutine( _AllReloadHero() );
	}

	/// <summary>
	/// For each ship, compares the hero standing on it (0 if none) with the hero UserDataManager
	/// assigns to it (0 if none). For example, 10 shown and 12 assigned gives ReloadHero(10, 12).
	/// It then waits for m_reload_ended before checking the next ship.
	/// </summary>
	private IEnumerator _AllReloadHero()
	{
		foreach ( var ship in SimMain.GetSimMain().GetFleetSetManager.m_ship_list )
		{
			var charas = ship.transform.GetComponentsInChildren<SimChara>();

			long on_ship_hero_id = 0;
			foreach ( var chara in charas )
			{
				if ( chara.IsHero )
				{
					on_ship_hero_id = chara.m_user_hero_data.user_hero_id;
					break;
				}
			}

			long correct_hero_id = 0;
			foreach ( var hero in UserDataManager.Heroes.Values )
			{
				if ( hero.user_ship_id == ship.m_user_ship_id )
				{
					correct_hero_id = hero.user_hero_id;
					break;
				}
			}

			if ( on_ship_hero_id != correct_hero_id )
			{
				ReloadHero( on_ship_hero_id, correct_hero_id );

				yield return null;

				while ( !m_reload_ended )
				{
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// With no old hero, an existing party is re-placed and a missing one is built. With an old
	/// hero that has a party, a swap is started. An old hero without a party does nothing.
	/// </summary>
	public void ReloadHero( long old_user_hero_id, long new_user_hero_id  )
	{
		if ( old_user_hero_id == 0 )
		{
			if ( m_charas.ContainsKey( new_user_hero_id )  )
			{
				var new_party = m_charas[new_user_hero_id];
				PutPartyToNode( new_party );
			}
			else
			{
				StartCoroutine( _PutNewParty( new_user_hero_id )  );
			}
		}
		else
		{
			if ( m_charas.ContainsKey( old_user_hero_id ) )
			{
				StartCoroutine( _SwapParty( old_user_hero_id, new_user_hero_id ) );
			}
		}
	}

	private IEnumerator _PutNewParty( long new_user_hero_id )
	{
		m_reload_ended = false;

		// asset
		yield return StartCoroutine( _LoadNewPartyAssets( new_user_hero_id ) );

		var party = CreateParty( UserDataManager.Heroes[new_user_hero_id] );

		PutPartyToNode( party );
		party.Initialize();

		m_reload_ended = true;
	}
	/// <summary>
	/// Node, course and ship flag are captured first, because PutToNode and DestroyParty change the
	/// old party. If the new hero already has a party, the two exchange places and courses.
	/// Otherwise the old party is destroyed and a new one is built at its node, or none is built if
	/// the new id is not in UserDataManager.Heroes.
	/// </summary>
	private IEnumerator _SwapParty( long old_user_hero_id, long new_user_hero_id  )
	{
		m_reload_ended = false;

		var old_party = m_charas[old_user_hero_id];
		var put_node = old_party.m_node;
		var cource = old_party.m_cource;
		var old_is_on_ship = old_party.is_on_ship;

		if ( m_charas.ContainsKey( new_user_hero_id ) )
		{
			var new_party = m_charas[new_user_hero_id];
			old_party.SetCource( new_party.m_cource );
			new_party.SetCource( cource );

			old_party.PutToNode( new_party.m_node, new_party.is_on_ship );
			new_party.PutToNode( put_node, old_is_on_ship );
		}
		else
		{
			DestroyParty( old_user_hero_id );
			SimUnitCommunicationManager.RemoveHero( UserDataManager.Heroes[old_user_hero_id] );

			if ( UserDataManager.Heroes.ContainsKey( new_user_hero_id ) )
			{
				// asset
				yield return StartCoroutine( _LoadNewPartyAssets( new_user_hero_id ) );

				var party = CreateParty( UserDataManager.Heroes[new_user_hero_id] );

				party.PutToNode( put_node, old_party.is_on_ship );
				party.Initialize();
			}
		}

		m_reload_ended = true;
	}
	private IEnumerator _LoadNewPartyAssets( long user_hero_id )
	{
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];

		// Snapshot taken before EvaluateHero, so the count compare loads crew assets only when
		// evaluation added crews.
		var pre_crew_list = new List<int>( SimUnitCommunicationManager.m_crew_list );

		SimUnitCommunicationManager.EvaluateHero( user_hero );
		var load_assets = new List<string>();

		load_assets.AddRange( HeroModel.GetAssetList( user_hero.hero_id ) );

		// For example, 3 crew ids before and 5 after loads paths only for the 2 new ids.
		if ( pre_crew_list.Count != SimUnitCommunicationManager.m_crew_list.Count )
		{
			foreach ( var crew in SimUnitCommunicationManager.m_crew_list )
			{
				if ( !pre_crew_list.Contains( crew ) )
				{
					load_assets.AddRange( CrewModel.GetAssetList( crew ) );
				}
			}
		}

		m_hero_list.Add( UserDataManager.Heroes[user_hero_id] );

		// Paths are appended to m_asset_list only after loading finishes.
		yield return StartCoroutine( LoadAssetPathList( load_assets ) );
		m_asset_list.AddRange( load_assets );
	}
	#region 蜈ｬ蜈ｱ蜃ｦ逅・
	/// <summary>
	/// Steps the WaitForLoad enumerator once per frame and discards what it yields, so the loop
	/// ends when that enumerator does.
	/// </summary>
	private IEnumerator LoadAssetPathList( List<string> path_list )
	{
		IEnumerator itr = AssetBundleManager.WaitForLoad( path_list.ToArray(), true );

		while ( itr.MoveNext() )
		{
			yield return null;
		}
	}
	#endregion

	public class Party
	{
		public Transform m_node;

		public SimChara m_hero;

		public bool is_on_ship;

		public SimUnitSpawnPointManager.Cource m_cource;

		public List<SimChara> m_crews = new List<SimChara>();

		public Party()
		{
		}

		public void Initialize()
		{
			m_hero.Init();
			foreach ( var crew in m_crews )
			{
				crew.Init();
			}
		}

		/// <summary>
		/// Crews share the hero's parent and rotation, sit 5 units along the hero's world right
		/// vector added to its local position, and are scaled to 0.8 of the hero.
		/// </summary>
		public void PutToNode( Transform node, bool is_on_ship )
		{
			m_node = node;

			this.is_on_ship = is_on_ship;

			var hero_go = m_hero.gameObject;

			m_hero.transform.parent = node;
			m_hero.transform.localPosition = Vector3.zero;

			if ( is_on_ship )
			{
				// On a ship the hero is turned 45 degrees about the vertical axis.
				hero_go.transform.localRotation = Quaternion.Euler( 0, 45, 0 );
			}
			else
			{
				hero_go.transform.localRotation = Quaternion.identity;
			}

			foreach ( var crew in m_crews )
			{
				var crew_go = crew.gameObject;

				crew_go.transform.parent = hero_go.transform.parent;
				crew_go.transform.localRotation = hero_go.transform.localRotation;

				crew_go.transform.localPosition = hero_go.transform.localPosition + hero_go.transform.right * 5;

				crew_go.transform.localScale = hero_go.transform.localScale * 0.8f;
			}
		}

		/// <summary>
		/// A non-null course adds or reuses controllers: the hero follows the course and each crew
		/// follows the hero's transform. Null removes the controllers and plays idle motions, but
		/// only on objects that had a controller.
		/// </summary>
		public void SetCource( SimUnitSpawnPointManager.Cource cource )
		{
			m_cource = cource;

			if ( cource != null )
			{
				var hero_move = m_hero.gameObject.GetComponent<SimUnitController>();
				if ( hero_move == null )
				{
					hero_move = m_hero.gameObject.AddComponent<SimUnitController>();
				}
				hero_move.m_chara = m_hero;
				hero_move.m_cource = cource;

				foreach ( var crew in m_crews )
				{
					var crew_move = crew.gameObject.GetComponent<SimUnitController>();
					if ( crew_move == null )
					{
						crew_move = crew.gameObject.AddComponent<SimUnitController>();
					}

					crew_move.m_chara = crew;
					crew_move.dest = m_hero.gameObject.transform;
				}
			}
			else
			{
				var hero_move = m_hero.gameObject.GetComponent<SimUnitController>();
				if ( hero_move != null )
				{
					m_hero.PlayIdleMotion();
					UnityEngine.Object.DestroyObject( hero_move );
				}

				foreach ( var crew in m_crews )
				{
					var crew_move = crew.gameObject.GetComponent<SimUnitController>();
					if ( crew_move != null )
					{
						crew.PlayMotion( BTL_MOTION.IDLE );
						UnityEngine.Object.DestroyObject( crew_move );
					}
				}
			}
		}

		public void SetHero( SimChara hero )
		{
			m_hero = hero;
		}
		public void AddCrew( SimChara crew )
		{
			m_crews.Add( crew );
		}

		public void SetPosition( Vector3 pos )
		{
			m_hero.SetPosition( pos );
		}

		/// <summary>
		/// Only GameObjects are destroyed; the Party stays in m_charas until the caller removes it.
		/// </summary>
		public void Destroy()
		{
			GameObject.Destroy( m_hero.gameObject );
			foreach ( var crew in m_crews )
			{
				GameObject.Destroy( crew.gameObject );
			}
		}
	}
}
