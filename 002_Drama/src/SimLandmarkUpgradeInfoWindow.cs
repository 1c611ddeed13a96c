/*
 * An upgrade dialog for one user landmark. It shows the current and next level, the effect before
 * and after, the gold cost and the next level's preview. It reports Accept from the upgrade button
 * or Deny from Close to the callback given to Open. SetupInfo reads the server level entries at
 * level-1 (current) and at level (next), so the landmark needs a next entry: level must be below
 * the number of level entries. Once the window has closed, DestroyWindow clears the callback.
 */
using UnityEngine;
using System;

public class SimLandmarkUpgradeInfoWindow : WindowContentBase
{
	//=========================================================================
	// インスタンス変数
	//=========================================================================
	[SerializeField]
	protected UIEventListener		m_upgrade_button;
	[SerializeField]
	protected UILabel				m_name;
	[SerializeField]
	protected UILabel				m_level_now;
	[SerializeField]
	protected UILabel				m_level_after;
	[SerializeField]
	protected UILabel				m_effect;
	[SerializeField]
	protected UILabel				m_coefficient_before;
	[SerializeField]
	protected UICustomLabel			m_coefficient_after;
	[SerializeField]
	protected UICustomLabel			m_cost;
	[SerializeField]
	protected AsyncTexture			m_model_preview;

	[SerializeField]
	protected UILabel				m_upgrade_button_caption;
	[SerializeField]
	protected UILabel				m_effect_caption;
	[SerializeField]
	protected UILabel				m_add_info;
	//=========================================================================
	// プロパティ
	//=========================================================================
	public GameObject				UpgradeButton{
										// Returns the button's GameObject; m_upgrade_button must
										// be assigned.
										get{	return m_upgrade_button.gameObject;	}
									}
	//=========================================================================
	// ランドマーク制作画面窓閉じイベントハンドラ
	//=========================================================================
	public event Action<WindowResponse.Reply>		eventWindowResponce;
	//=========================================================================
	// 追加ユニティイベント
	//=========================================================================
	protected override void Awake()
	{
		base.Awake();
		// The button handler is wired once here; without the button, only Close can answer the
		// callback.
		if( m_upgrade_button != null )				{ m_upgrade_button.onClick += OnClickUpgradeBtn; }
	}
	//=========================================================================
	protected override void OnOpend()
	{
		base.OnOpend();
	}
	//=========================================================================
	protected override void OnClosed ()
	{
		base.OnClosed();
		DestroyWindow();
	}
	//=========================================================================
	public override void DestroyWindow() {
		base.DestroyWindow();

		eventWindowResponce	= null;
	}
	//=========================================================================
	// 操作コントロール
	//=========================================================================
	static public SimLandmarkUpgradeInfoWindow Open(long user_landmark_id, string next_model, System.Action<WindowResponse.Reply> closed) {

		const string path = "Assets/Resources/Prefabs/Interfaces/Sim/sim_landmark_upgrade_info_window.prefab";

		SimLandmarkUpgradeInfoWindow window = WindowBase.Create<SimLandmarkUpgradeInfoWindow>(path,
																				PANEL_TYPE.UI_DIALOG,
																				UIAnchor.Side.Center);


		window.SetupInfo(user_landmark_id, next_model);

		if( closed != null ) {
			window.eventWindowResponce = closed;
		}

		window.Open();

		return( window );
	}

	// アップグレードボタンクリック
	protected void OnClickUpgradeBtn ( GameObject go )
	{
		// The select sound plays even when no handler is set.
		SeManager.PlaySelect();
		if( eventWindowResponce != null ) {
			eventWindowResponce( WindowResponse.Reply.Accept );
			m_window.Close();
		}
	}

	public override void Close()
	{
		// With no handler set, Close does nothing and the window stays open.
		if( eventWindowResponce != null ) {
			eventWindowResponce( WindowResponse.Reply.Deny );
			m_window.Close();
		}
	}

	public void SetupInfo(long user_landmark_id, string next_model) {
		m_upgrade_button_caption.text = Localization.Get("LANDMARK_LEVELUP_BUTTON");
		m_effect_caption.text = (Localization.Get("LANDMARK_LEVELUP_EFFECT"));
		SvLandmarkAllData		sv_landmark_all_data	= UserDataManager.Landmarks[user_landmark_id];
		int 					landmark_id				= sv_landmark_all_data.landmark_id;
		SvLandmarkData 			sv_landmark_data		= BaseDataManager.GetBaseData().landmarkList[landmark_id];//サーバのランドマークデータ
		ClLandmarkData 			cl_landmark_data		= DataTableManager.GetData<ClLandmarkData>(landmark_id);//クライアントのランドマークデータ
		m_name.text = string.Empty;
		m_window.TitleText = DataTableManager.GetText(cl_landmark_data.name);
		// The next level is current plus one, with no max check here.
		m_level_now.text = "Lv." + sv_landmark_all_data.level;
		m_level_after.text = "Lv." + (sv_landmark_all_data.level + 1);

		if(cl_landmark_data.effect_text != 0) {
			m_effect.text = DataTableManager.GetText(cl_landmark_data.effect_text);

			// Level 2 reads entry 1 as before and entry 2 as after.
			SvLandmarkLevelData	sv_landmark_level_data_before = sv_landmark_data.level[sv_landmark_all_data.level - 1];
			SvLandmarkLevelData	sv_landmark_level_data_after = sv_landmark_data.level[sv_landmark_all_data.level];
			// Only the current entry is tested for -1; the next entry's matching field is used as
			// it is.
			if(sv_landmark_level_data_before.coefficient != -1f) {
				switch(sv_landmark_data.type) {
				case 8:
				case 14:
					// Coefficients 2 then 3 give 30 and 20 minutes.
					int minute_before = (int)(60f / sv_landmark_level_data_before.coefficient);
					int minute_after = (int)(60f / sv_landmark_level_data_after.coefficient);
					m_coefficient_before.text = string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"), minute_before);
					m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"), minute_after));
					break;
				default:
					// "#.##" drops trailing zeros and the leading zero, so 0.5 shows ".5".
					m_coefficient_before.text = sv_landmark_level_data_before.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY");
					m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + sv_landmark_level_data_after.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY"));
					break;
				}
			} else 
			if(sv_landmark_level_data_before.additional != -1)
			{
				int add_num_before = 0;
				int add_num_after = 0;
				switch(sv_landmark_data.type) {
				case 1:
					// Type 1 adds a base of 8 to both values.
					add_num_before = 8 + sv_landmark_level_data_before.additional;
					add_num_after = 8 + sv_landmark_level_data_after.additional;
					break;
				case 3:
					add_num_before = UserDataManager.Param.hero_max;
					// For the user-max types, the after value swaps this level's bonus for the
					// next one: max 50, bonus 10 going to 15 gives 55.
					add_num_after = UserDataManager.Param.hero_max - sv_landmark_level_data_before.additional + sv_landmark_level_data_after.additional;
					break;
				case 5:
					add_num_before = UserDataManager.Products[1].max;
					add_num_after = UserDataManager.Products[1].max - sv_landmark_level_data_before.additional + sv_landmark_level_data_after.additional;
					break;
				case 6:
					add_num_before = UserDataManager.Products[2].max;
					add_num_after = UserDataManager.Products[2].max  - sv_landmark_level_data_before.additional + sv_landmark_level_data_after.additional;
					break;
				case 9:
				case 15:
					add_num_before = UserDataManager.Param.stamina_max;
					add_num_after = UserDataManager.Param.stamina_max - sv_landmark_level_data_before.additional + sv_landmark_level_data_after.additional;
					break;
				case 11:
					add_num_before = UserDataManager.Param.crew_max;
					add_num_after = UserDataManager.Param.crew_max - sv_landmark_level_data_before.additional + sv_landmark_level_data_after.additional;
					break;
				case 16:
					add_num_before = UserDataManager.Param.pvp_cost_max;
					add_num_after = UserDataManager.Param.pvp_cost_max - sv_landmark_level_data_before.additional + sv_landmark_level_data_after.additional;
					break;
				default:
					add_num_before = sv_landmark_level_data_before.additional;
					add_num_after = sv_landmark_level_data_after.additional;
					break;
				}
				m_coefficient_before.text = add_num_before.ToString();
				m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + add_num_after);
				// m_add_info is set only for types 5 and 6; for other types it keeps its current
				// text.
				if(sv_landmark_data.type == 5) {
					SvProductAllData	market_product_all_data = UserDataManager.Products[1];
					m_add_info.text = Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + market_product_all_data.per_hour;
				} else if(sv_landmark_data.type == 6) {
					SvProductAllData	market_product_all_data = UserDataManager.Products[2];
					m_add_info.text = Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + market_product_all_data.per_hour;
				}
			} else {
				//全部-1が入ってくるプログラム
				m_coefficient_before.text = string.Empty;
				m_coefficient_after.SetTagText(string.Empty);
			}
		} else {
			m_effect.text = string.Empty;
			m_coefficient_before.text = string.Empty;
			m_coefficient_after.SetTagText(string.Empty);
		}

		// The cost is the gold of the next level's entry, formatted by SimFunc.GetResourcesStr.
		m_cost.SetTagText("<icon=font_gold_icon_20>" + SimFunc.GetResourcesStr(sv_landmark_data.level[sv_landmark_all_data.level].gold));

		// The preview uses client level data for level+1, the level after the upgrade.
		ClLandmarkLevelData	cl_landmark_level_data = DataTableManager.GetLevelData<ClLandmarkLevelData>(sv_landmark_all_data.landmark_id,
																							      		sv_landmark_all_data.level + 1);
		m_model_preview.SetTexture("Assets/Download/Textures/Sim/" + cl_landmark_level_data.preview_texture + ".png");
	}
}
