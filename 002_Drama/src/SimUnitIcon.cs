/*
 * Shows a tappable icon above a sim character, picked from that character's pending
 * communications, and plays either a drama or a speech balloon when tapped. SetSimChara picks the
 * entry and sets the sprite, and Update then moves the icon with the character each frame. OnClick
 * starts the talk, removes the entry from the caller's list and hands off to WaitForTalkDone,
 * which records completion, may show an item dialog and then deactivates the object so it can be
 * reused. A static flag shared by all icons blocks taps while a drama started from an icon is
 * playing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SimUnitIcon : MonoBehaviour
{
	[SerializeField] private Vector3 offset = new Vector3(0,0,0); 

	[System.Serializable] public class IconDef
	{
		public UNIT_COMMU_TYPE type;
		public string sprite_name;
		public string animation_name;
	}
	[SerializeField] private IconDef[] m_settings;
	[SerializeField] private Animation m_animation;
	[SerializeField] private UIWidget m_depth_widget;

	[SerializeField] private UISprite	m_icon;
	[SerializeField] private Transform	m_root;
	 
	private SimChara m_target;
	private List<UnitCommunicate> m_candidate;
	private UnitCommunicate m_current;
	private SimSerifBalloon m_balloon;
	
	/// <summary>
	/// These types are checked in this order before anything else, so an ENCOUNTER entry wins over
	/// an AWAKENING entry even if it comes later in the list.
	/// </summary>
	private static UNIT_COMMU_TYPE[] s_priority = new UNIT_COMMU_TYPE[]
	{
		UNIT_COMMU_TYPE.ENCOUNTER,
		UNIT_COMMU_TYPE.AWAKENING,
		UNIT_COMMU_TYPE.QUEST,
	};
	
	/// <summary>
	/// Static, so one playing drama disables taps on every icon, not just the one that was tapped.
	/// </summary>
	private static bool s_is_drama_playing = false;
	
	private void Awake()
	{
		m_balloon = SimSerifBalloon.Create();
		m_balloon.gameObject.SetActive( false );
		gameObject.AddComponent<BillboardScript>();
	}
	
	public void SetSimChara( SimChara target, List<UnitCommunicate> candidate )
	{
		m_target = target;
		m_candidate = candidate;
		
		// The balloon becomes a sibling of the icon, which lets Update place both at the
		// character's position.
		m_balloon.transform.parent = this.transform.parent;
		m_balloon.transform.localScale = Vector3.one;
		
		gameObject.layer = 18;
		m_current = this.GetCommuByPriority();
		SetIconPicture( m_current.type );
	}
	
	private void Update()
	{
		if( m_target != null )
		{	
			// 座標移動
			this.transform.position = m_target.transform.position;
			m_balloon.transform.position = this.transform.position;
			
			// デプス更新
			if (m_depth_widget.depth == 0) {
				// Depth is set only while it is still zero, so it is worked out once from the
				// camera distance; at 12.7 units it becomes -12, and icons farther away get a
				// lower depth.
				var take_cameradepth = Vector3.Distance(Camera.main.transform.position,this.transform.position);
					m_depth_widget.depth = -(int)take_cameradepth;
			}

		}
		else
		{
			// キャラ消えていたら非表示
			gameObject.SetActive( false );
		}
	}
	
	private void OnClick()
	{
		if( s_is_drama_playing )
		{
			return;
		}
		if( m_target == null )
		{
			return;
		}
		if( !m_root.gameObject.activeSelf )
		{
			return;
		}
		
		if( !string.IsNullOrEmpty( m_current.drama_name ) && m_current.drama_name != "NONE" )
		{
			ButtonClickTextFinder.getClickInfo("Request Drama " + m_current.drama_name);
			SimMain.GetSimMain().RequestDrama( m_current );
			m_root.gameObject.SetActive( false );
			s_is_drama_playing = true;
		}
		else
		{
			if( UserDataManager.Crews.ContainsKey( m_current.user_crew_id ) )
			{
				CrewWork crew_work = new CrewWork( m_current.user_crew_id );
				
				m_balloon.Begin( DataTableManager.GetText( m_current.serif.text_id ), crew_work );
			}
			m_root.gameObject.SetActive( false );
		}
		
		// m_candidate is the same list passed to SetSimChara, so this also removes the entry from
		// the caller's collection.
		m_candidate.Remove( m_current );
		
		StartCoroutine( this.WaitForTalkDone() );
	}
	
	private bool IsItemAvailable( UnitCommunicate uc )
	{
		if( uc == null )
		{
			return false;
		}
		
		if( uc.serif == null )
		{
			return false;
		}
		
		if( uc.serif.item_category == 0 )
		{
			return false;
		}
		
		return true;
	}
	
	private IEnumerator WaitForTalkDone()
	{
		if( !string.IsNullOrEmpty( m_current.drama_name ) )
		{
			while( !DramaDataManager.IsFinished )
			{
				yield return null;
			}
			
			s_is_drama_playing = false;
		}
		else
		{
			while( !m_balloon.IsFinished )
			{
				yield return null;
			}
		}
		

		SimMain.GetSimMain().SaveUnitCommunicateDone( m_current );
		
		// Items are granted only after the talk has finished and its completion has been saved.
		if( IsItemAvailable( m_current ) )
		{
			// アイテム取得
			yield return StartCoroutine( ShowItemGetDialog() );
		}
		
		gameObject.SetActive( false ); // 使いまわす
	}
	
	private IEnumerator ShowItemGetDialog()
	{
		bool dialog_closed = false;
		
		SvUnitCommuData sv = m_current.serif;
		
		// The callback only sets the captured local, and the loop below checks it once per frame.
		ItemUtil.ShowItemGetDialog( sv.item_category, sv.item_id, sv.item_num, delegate(WindowResponse.Reply rep)
		{
			dialog_closed = true;
		} );
		
		while( !dialog_closed )
		{
			yield return null;
		}
	}
	
	private void SetIconPicture( UNIT_COMMU_TYPE type )
	{
		// FindLast means that when several settings share a type, the last one wins.
		IconDef def = System.Array.FindLast( m_settings, i => i.type == type );
		if( def != null )
		{
			m_icon.spriteName = def.sprite_name;
			m_animation.Play( def.animation_name );
		}
	}
	
	private UnitCommunicate GetCommuByPriority()
	{
		if( m_candidate.Count == 0 )
		{
			return null;
		}
		
		foreach( UNIT_COMMU_TYPE p in s_priority )
		{
			foreach( UnitCommunicate uc in m_candidate )
			{
				if( uc.type == p )
				{
					return uc;
				}
			}
		}
		
		// アイテム持ちを優先
		foreach( UnitCommunicate uc in m_candidate )
		{
			// If no priority type is present, the first entry that carries an item is chosen
			// before falling back to random.
			if( IsItemAvailable( uc ) )
			{
				return uc;
			}
		}
		
		// The upper bound is exclusive, so with 3 candidates the index is 0, 1 or 2.
		int index = UnityEngine.Random.Range( 0, m_candidate.Count );
		return m_candidate[ index ];
	}
	
	public static SimUnitIcon Instantiate()
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Sim/sim_unit_icon.prefab";
		UnityEngine.Object obj = ResourceLoader.Load( path );
		GameObject inst = (GameObject)GameObject.Instantiate( obj );
		// The component may sit on a child of the prefab root rather than on the root.
		SimUnitIcon script =  inst.GetComponentInChildren<SimUnitIcon>();
		return script;
	}
}
