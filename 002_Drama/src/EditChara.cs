/*
 * A tap object that builds a team's hero and soldier models under itself and shows the team's unit
 * stats when tapped. Load spawns one model per soldier the team yields, then adds a box collider
 * whether or not a team was given. OnTapEvent later fills the shared info UI from the same team.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditChara : EditTapObject
{
	/// <summary>
	/// Soldiers other than the hero are offset by up to this distance on x and z from this object's
	/// position.
	/// </summary>
	private const float CREW_SPAWN_RANDOM_RANGE = 3f;

	private Team m_team;
	private BoxCollider m_tap_collider;
	private Dictionary<string, string>  m_info_dict = new Dictionary<string, string> ();

	public void Load( Team team, int ship_index, int index )
	{
		m_team = team;

		// モデルの生成
		if ( team != null )
		{
			string prefab_name = HeroUtil.GetName( m_team.Hero.id );
			// Passes the hero's name and level to the inherited Load overload before the unit
			// models are built.
			Load( prefab_name, m_team.Hero.lv, ship_index, index, TAP_OBJ_TYPE.CHARA );

			Object character_prefab = Resources.Load( "Prefabs/CharaScript" ) as GameObject;

			// Drains the team's spawn sequence. The skip below still advances it, because
			// NextSoldier is called first.
			while ( !team.IsSpawnEnd )
			{
				var unit = team.NextSoldier();

				Vector3 spawn_pos = this.transform.position;

				int unit_id = unit.id;

				// 何もキャラがいない場合はコンティニュー
				if ( unit_id <= 0 )
				{
					continue;
				}

				// ユニットオブジェクトの生成
				var chara_obj = SceneManager.Instantiate( character_prefab ) as GameObject;

				// IDから必要なデータをだす
				string mdl_name = "";
				float scale = 1.0f;

				// リーダーの場合
				if ( unit_id == team.Hero.id )
				{
					var hero_data = DataTableManager.GetData<ClHeroData>( unit_id );
					mdl_name = hero_data.mdl_name;
					scale = hero_data.scale;
				}
				// 一般兵の場合
				else
				{
					// The random offset applies only to non-hero units; the hero stands at this
					// object's exact position.
					spawn_pos.x = spawn_pos.x + Random.Range( -CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE );
					spawn_pos.z = spawn_pos.z + Random.Range( -CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE );

					var crew_data = DataTableManager.GetData<ClCrewData>( unit_id );
					var crew_base_data = BaseDataManager.GetBaseData().crewList[ unit_id ];
					mdl_name = crew_data.at_mdl_id;
					scale = 1.0f;
				}

				string mdl_full_name = BtlDef.CHARA_MDL_PATH + mdl_name + ".prefab";

				// モデルの作成
				CModelBase model = new CModelBase();
				model.Load( mdl_full_name, chara_obj.transform );
				model.m_mdl.transform.localScale = Vector3.one * scale;
				model.m_mdl.transform.localPosition = Vector3.zero;
				model.SetActive( true );

				chara_obj.transform.rotation = Quaternion.identity;

				// 生成したユニットをshipの子供に設定
				chara_obj.transform.parent = transform;
				chara_obj.transform.position = spawn_pos;
				chara_obj.transform.localRotation = Quaternion.identity;
			}
		}

		// コライダーの追加
		var collider_size = Vector3.one * SimDef.SHIP_OBJECT_ADD_SIZE * BtlDef.CELL_SIZE;
		AddCollider( collider_size );

		gameObject.layer = 18;
	}

	private void AddCollider( Vector3 size )
	{
		m_tap_collider = gameObject.AddComponent<BoxCollider>();
		m_tap_collider.size = size;
		var center = Vector3.zero;
		// Raising the center by half the height puts the box's bottom at the local origin. A size
		// y of 4 gives center y 2, so the box spans 0 to 4.
		center.y = size.y / 2;
		m_tap_collider.center = center;
	}

	public override void OnTapEvent()
	{
		if ( m_team != null )
		{
			var info_ui = EditMain.Instance.EditUI.Info;
			info_ui.BeginInfo();

			foreach ( var unit in m_team.Member )
			{
				string unit_name;
				// Only the hero gets a looked-up name; every other unit is shown with one fixed
				// name.
				if ( unit.id == m_team.Hero.id )
				{
					unit_name = HeroUtil.GetName( unit.id );
				}
				else
				{
					unit_name = "ナナシ太郎";
				}

				info_ui.AddInfoHeader( unit_name );
				info_ui.AddInfoBody( CreateInfo( unit ) );
			}
			info_ui.EndInfo();
			ShowVictoryUI();
		}
	}

	public override void Cancel()
	{
	}

	public override bool IsSetOK()
	{
		return true;
	}

	/// <summary>
	/// Reuses one dictionary that is cleared on each call, so the returned object is overwritten by
	/// the next call and must be consumed first.
	/// </summary>
	private Dictionary<string, string> CreateInfo( BtlUnitOneData unit )
	{
		m_info_dict.Clear();
		m_info_dict.Add( "ID", unit.id.ToString() );
		m_info_dict.Add( "LV", unit.lv.ToString() );
		m_info_dict.Add( "HP", unit.hp.ToString() );
		m_info_dict.Add( "ATK", unit.atk.ToString() );

		return m_info_dict;
	}

	protected override VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
	{
		return VICTORY_CONDITION_TGT_TYPE.CHARA;
	}
}
