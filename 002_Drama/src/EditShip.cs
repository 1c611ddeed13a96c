/*
 * Ship subclass for the edit scene. Load fills the same fields as a battle ship and calls the base
 * loaders in order, then attaches edit components: an EditShipObject to each ship object, an
 * EditShipCannon to each cannon node present and an EditChara to each barrack that has a team. The
 * other methods support placement: setting position and direction, swapping places with a ship in
 * the same sortie line, and info mode, which pauses the model animation and disables the capsule
 * collider. GetPartOffset reads the facing direction from EditMain's fleet set manager.
 */
using UnityEngine;
using ExtensionMethods;

public class EditShip : Ship
{
	
	private CapsuleCollider m_capsule_col;


	/**
	 * ロード
	 * @param : my_player 自分のプレイヤー情報
	 * @param : en_player 対戦相手プレイヤー情報
	 * @param : ship_id 船のマスタデータ参照ID
	 * @param : pl_idx プレイヤーインデックス
	 * @param : idx 船インデックス
	 * @param : ship_all_data 船情報
	 */
	public override void Load( BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data )
	{
		// ロード情報
		m_index = idx;
		m_ship_id = ship_id;
		m_ship_all_data = ship_all_data;
		m_level = ship_all_data.level;

		// 船情報のロード
		m_cl_ship_data = DataTableManager.GetData< ClShipData >( ship_id );
		m_sv_ship_data = BaseDataManager.GetSvShipData( ship_id );
		base.LoadLevelData();
		
		// 基本要素のロード
		base.LoadModel();
		base.LoadNode();
		base.LoadMaterial();
		base.LoadGrid();
		base.AddShipHitCollider();
		
		// 装備のロード
		base.LoadSail();
		base.LoadCannonManager();
		base.LoadShipObject();
		
		// 乗客などのロード
		base.LoadTeam();
		base.LoadBarrack();
		
		// 編集用機能のロード
		LoadEditShipObject();
		LoadEditChara();

		// 船オブジェクトの状態初期化
		foreach( ShipObject obj in GetShipObject() )
		{
			obj.SetActive( true );
		}

		// Expects a CapsuleCollider on the same object; SetInfoMode switches it off and on later.
		m_capsule_col = GetComponent<CapsuleCollider>();
		m_capsule_col.enabled = true;
	}


	/**
	 * 船モデルノードを返す
	 * @return : Transform
	 */
	public override Transform GetMdlNode()
	{
		if( m_model_ship != null )
		{
			return m_model_ship.m_mdl.transform;
		}
		return null;
	}


	/**
	 * 船パーツの位置位置を取得する
	 * @return : Vector3
	 */
	public override Vector3 GetPartOffset( SHIP_PART_TYPE part_type )
	{
		// Example: with forward (0,0,1) and collider sizes x 10 and z 20, the margin is (5,0,10).
		// Head gives (0,0,9.8) because of the 0.98 factor, Tail gives (0,0,-10) and Middle stays
		// zero.
		m_forward = EditMain.Instance.FleetSetMng.Forward;

		// 軸合わせの基準が出撃エリア上になるので、とりあえず船体当たり判定を基準
		Vector3 offset = Vector3.zero;
		Vector3 margine = Vector3.zero;
		margine.x = m_cl_level_data.coll_size_x * 0.5f;
		margine.z = m_cl_level_data.coll_size_z * 0.5f;

		switch( part_type )
		{
			case SHIP_PART_TYPE.Head:	offset.x =  m_forward.x * margine.x * 0.98f; 
										offset.z =  m_forward.z * margine.z * 0.98f; break;
			case SHIP_PART_TYPE.Middle:																				break;
			case SHIP_PART_TYPE.Tail:	offset.x = -m_forward.x * margine.x;
										offset.z = -m_forward.z * margine.z;			break;
		}

		return offset;
	}
	
	
	/**
	 * 中央グリッドのポジションを返す
	 * @return : Vector3
	 */
	protected override Vector3 GetCenterPos()
	{
		if( m_grid_center_node != null )
		{
			return m_grid_center_node.position;
		}
		return Vector3.zero;
	}


	/**
	 * ポジションを変更する.
	 */
	public void SetPosition( Vector3 pos )
	{
		// Position changes are ignored unless IsShip returns true.
		if( IsShip() == true )
		{
			transform.position = pos;
		}
	}


	/**
	 * 方向を変更する.
	 */
	public void SetDirection( float dir )
	{
		// Defense-side ships are turned 180 degrees from the given direction; for example, 90
		// becomes -90 before base.SetRotation.
		if( m_ad_type == AD_TYPE.DEFENSE )
		{
			dir += -180.0f;
		}
		base.SetRotation( dir );
	}


	/**
	 * 交換船のデータと交換が可能か判定する.
	 */
	public bool CanReplace( EditShip to_ship )
	{
		// Ships may swap only when both have the same sortie line type from their ship table data.
		BTL_SORTIE_LINE_TYPE m_line = m_cl_ship_data.sortie_line_type;
		BTL_SORTIE_LINE_TYPE to_line = to_ship.m_cl_ship_data.sortie_line_type;

		return m_line == to_line;
	}
	
	
	/**
	 * 相手の船と入れ替える.
	 */
	public void Replace( Vector3 my_pos, EditShip to_ship )
	{
		// This ship moves to the other's current position, and the other moves to my_pos, which
		// the caller supplies rather than this ship's live position.
		Vector3 to_pos = to_ship.GetShipPosition();
		SetPosition( to_pos );
		to_ship.SetPosition( my_pos );
	}


	public void SetInfoMode( bool mode_on )
	{
		Transform mdl_node = GetMdlNode();
		// The model node may be null, and so may its Animation; both cases skip only the animation
		// call.
		Animation anim = ( mdl_node == null ) ? null : mdl_node.animation;
		if( mode_on == true )
		{
			if( anim != null ) { anim.Stop(); }
			m_capsule_col.enabled = false;
		}
		else
		{
			if( anim != null ) { anim.Play(); }
			m_capsule_col.enabled = true;
		}
	}


	// デバッグ用処理.
	public void _ShowAttackRange()
	{
		foreach( ShipObject obj in GetShipObject() )
		{
			obj.ShowAttackRange();
		}
		GetShipCannonManager().ShowAttackRange();
	}


	public int GetShipObjectSlotCount()
	{
		// Counts only non-basic facilities, the added facility slots.
		int count = 0;
		foreach ( ShipObject obj in m_ship_object )
		{
			if ( obj.IsBasicFacility == false )
			{
				++count;
			}	
		}
		return count;
	}


	private void LoadEditShipObject()
	{
		// 艦載施設の情報を編集用に拡張する
		foreach( ShipObject obj in GetShipObject() )
		{
			EditShipObject edit_obj = obj.gameObject.AddComponent<EditShipObject>();
			// Basic and added facilities load through different methods, each given the ship index
			// and the object's own index.
			if( obj.IsBasicFacility == true ) { edit_obj.LoadBasicFacility( m_index, obj.m_index ); }
			else                              { edit_obj.LoadAddFacility(   m_index, obj.m_index ); }
			edit_obj.Init();
		}
		
		// 艦載砲の情報を編集用に拡張する
		for( int i = 0; i < 14; ++i )
		{
			// Cannon slots 0 to 13 are checked; a slot with no node gets no EditShipCannon.
			Transform node = m_cannon_node_trans[ i ];
			if( node == null )
			{
				continue;
			}
			else
			{
				EditShipCannon cannon = node.gameObject.AddComponent< EditShipCannon >();
				cannon.Load( m_index, i );
			}
		}
	}
	
	
	private void LoadEditChara()
	{
		Barrack[] barracks = GetBarrack();
		// Barracks that are null or have no team are skipped; i is passed as the barrack's slot
		// index, so the numbering keeps the gaps.
		if( barracks.IsAny() == true )
		{
			for( int i = 0; i < barracks.Length; ++i )
			{
				Barrack brk = barracks[ i ];
				if( brk == null )
				{
					continue;
				}
				if( brk.GetTeam() == null )
				{
					continue;
				}

				EditChara chara = brk.gameObject.AddComponent< EditChara >();
				chara.Load( brk.GetTeam(), m_index, i  );
			}
		}
	}
	
}
