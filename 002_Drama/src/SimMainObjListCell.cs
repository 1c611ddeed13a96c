/*
 * Fills one list cell describing a ship object at a given ship level. SetupInfo looks up the
 * server object data, level data and client data, plus weapon data when the object has a weapon,
 * then hands them to setters that write labels and show or hide rows. SetupInfo expects a positive
 * obj_id, because the name, HP and effect setters read their data without null checks.
 */
using UnityEngine;


public class SimMainObjListCell : MonoBehaviour
{
	[SerializeField] private UILabel m_obj_name;
	[SerializeField] private SimShipObjectIcon m_ship_obj_icon;
	[SerializeField] private UILabel m_open_level_label;
	[SerializeField] private UILabel m_obj_caption;

	[SerializeField] private UILabel m_hp_title;
	[SerializeField] private UILabel m_hp_txt;

	[SerializeField] private UILabel m_eff_title;
	[SerializeField] private UILabel m_eff_txt;

	[SerializeField] private UILabel m_range_title;
	[SerializeField] private UILabel m_range_txt;

	[SerializeField] private UILabel m_interval_title;
	[SerializeField] private UILabel m_interval_txt;


	/// <summary>
	/// 表示情報を設定する
	/// </summary>
	public void SetupInfo(int obj_id, int ship_level, int ship_id){
		SvShipObjectData			sv_obj_data = null;
		SvShipObjectLevelData		sv_obj_level_data = null;
		ClShipObjectData			cl_obj_data = null;
		ShipObjectWeaponData		weapon_data = null;

		// Lookups run only for a positive id. Weapon data is fetched only when weapon_id is
		// positive, so the range and interval rows hide for objects without a weapon.
		if(obj_id > 0){

			sv_obj_data = BaseDataManager.GetSvShipObjectData( obj_id );
			sv_obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, ship_level );
			cl_obj_data = DataTableManager.GetData<ClShipObjectData>( obj_id );

			if(cl_obj_data.weapon_id > 0){
				weapon_data = DataTableManager.GetData<ShipObjectWeaponData>( cl_obj_data.weapon_id );
			}
		}


		SetName( sv_obj_data );
		SetIcon( obj_id, ship_level );
		SetHP( sv_obj_level_data );
		SetEffValue( cl_obj_data, sv_obj_level_data, ship_level, ship_id );
		SetRange( weapon_data );
		SetInterval( weapon_data );
		SetCaption( cl_obj_data );
	}

	/// <summary>
	/// 名前
	/// </summary>
	private void SetName(SvShipObjectData obj_data ){
		// A missing label is skipped, but obj_data itself must be non-null here.
		if(m_obj_name != null){
			m_obj_name.text = obj_data.obj_name;
		}
	}

	/// <summary>
	/// アイコンをセットする
	/// </summary>
	private void SetIcon(int obj_id, int obj_level ){
		if(m_ship_obj_icon != null){
			m_ship_obj_icon.SetTexture( obj_id, obj_level );
		}
	}

	/// <summary>
	/// HPをセット
	/// </summary>
	private void SetHP( SvShipObjectLevelData obj_level_data ){
		m_hp_title.text = Localization.Get( "SHIP_OBJ_HP" );
		m_hp_txt.text = obj_level_data.hp.ToString();
	}

	/// <summary>
	/// ATKもしくは、収容量などの表記
	/// </summary>
	private void SetEffValue(ClShipObjectData cl_obj_data, SvShipObjectLevelData obj_level_data, int ship_level, int ship_id){
		bool flg = false;
		// Only weapon, trap and resource objects show the effect row; for any other type both
		// labels are hidden and no value is computed.
		if(cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.WEAPON || 
		   cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.TRAP || 
		   cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.RESOURCE ){
			flg = true;
		}
		m_eff_title.gameObject.SetActive( flg );
		m_eff_txt.gameObject.SetActive( flg );

		if(flg){
			m_eff_title.text = GetEffTitle( cl_obj_data );
			m_eff_txt.text = GetEffValue( cl_obj_data, obj_level_data, ship_level, ship_id ).ToString();
		}
	}
	/// <summary>
	/// Weapons and traps get the ATK title and resources get the capacity title. SetEffValue calls
	/// this only for those three types, so the last branch is not reached from there. A null
	/// argument gives an empty string.
	/// </summary>
	private string GetEffTitle(ClShipObjectData cl_obj_data){
		string ret = string.Empty;
		if(cl_obj_data != null){
			if(cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.WEAPON || 
			   cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.TRAP){
				ret = Localization.Get( "SHIP_OBJ_ATK" );
			}else if(cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.RESOURCE){
				ret = Localization.Get( "SHIP_OBJ_CAPACITY" );
			}else{
				// その他の効果
				ret = Localization.Get( "SHIP_OBJ_EFF" );
			}
		}
		return ret;
	}
	private int GetEffValue(ClShipObjectData cl_obj_data, SvShipObjectLevelData obj_level_data, int ship_level, int ship_id){
		SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData( ship_id, ship_level );

		// Tanks take their value from the ship's level data instead of the object: a gold tank
		// returns gold_max, a food tank returns food_max, and any other object returns its own
		// atk. A tank whose ship level data is missing falls through to 0.
		if(cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.GOLD_TANK){
			if(ship_level_data != null){
				return ship_level_data.gold_max;
			}
		}else if(cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.FOOD_TANK){
			if(ship_level_data != null){
				return ship_level_data.food_max;
			}
		}else{
			return obj_level_data.atk;
		}

		return 0;
	}

	/// <summary>
	/// 射程
	/// </summary>
	private void SetRange(ShipObjectWeaponData weapon_data ){
		m_range_title.gameObject.SetActive( weapon_data != null );
		m_range_txt.gameObject.SetActive( weapon_data != null );

		if(weapon_data != null){
			// The range is cast to int for display, dropping any fraction; for example, 3.7 shows
			// as 3.
			int par = (int)weapon_data.search_range_out;
			m_range_title.text = Localization.Get( "SHIP_OBJ_RANGE" );
			m_range_txt.text = par.ToString();
		}
	}

	/// <summary>
	/// 攻撃インターバル
	/// </summary>
	private void SetInterval(ShipObjectWeaponData weapon_data ){
		m_interval_title.gameObject.SetActive( weapon_data != null );
		m_interval_txt.gameObject.SetActive( weapon_data != null );
		
		if(weapon_data != null){
			// attack_frame is converted to seconds at the data table frame rate and then cast to
			// int, so an interval under one second shows as 0.
			int par = (int)BtlFunc.ChangeFrame2Sec( weapon_data.attack_frame , BtlDef.EXCEL_FRAME_RATE);
			m_interval_title.text = Localization.Get( "SHIP_OBJ_INTERVAL" );
			m_interval_txt.text = par.ToString();
		}
	}

	/// <summary>
	/// 説明文
	/// </summary>
	private void SetCaption( ClShipObjectData obj_data ){
		m_obj_caption.gameObject.SetActive( obj_data != null );

		if(obj_data != null){
			// The caption text is looked up in the data tables by its uid.
			m_obj_caption.text = DataTableManager.GetText(obj_data.obj_caption_uid);
		}
	}
}
