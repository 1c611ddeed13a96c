/*
 * An info dialog for one of the user's landmarks. Open creates the window from its prefab, fills
 * it through SetupInfo, stores the optional callback and shows it. SetupInfo joins the user's
 * landmark record with the server base data and the client table to show the level, the current
 * effect value and a preview texture. Close reports Deny to the callback; once the window has
 * closed, DestroyWindow clears the callback so it cannot fire again.
 */
using UnityEngine;
using System;

public class SimLandmarkInfoWindow : WindowContentBase
{
	//=========================================================================
	// インスタンス変数
	//=========================================================================
	[SerializeField]
	protected UILabel				m_name;
	[SerializeField]
	protected UILabel				m_level;
	[SerializeField]
	protected UILabel				m_effect;
	[SerializeField]
	protected UILabel				m_effect_num;
	[SerializeField]
	protected UILabel				m_flavor;
	[SerializeField]
	protected AsyncTexture			m_model_preview;

	[SerializeField]
	protected UILabel				m_effect_caption;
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
		// With the handler cleared, a later Close call does nothing.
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
	static public SimLandmarkInfoWindow Open(long user_landmark_id, GameObject model, System.Action<WindowResponse.Reply> closed) {

		const string path = "Assets/Resources/Prefabs/Interfaces/Sim/sim_landmark_info_window.prefab";

		SimLandmarkInfoWindow window = WindowBase.Create<SimLandmarkInfoWindow>(path,
																				PANEL_TYPE.UI_DIALOG,
																				UIAnchor.Side.Center);


		// Setup runs before Open, so the content is filled when the window appears.
		window.SetupInfo(user_landmark_id, model);

		if( closed != null ) {
			window.eventWindowResponce = closed;
		}

		window.Open();

		return( window );
	}

	// アップグレードボタンクリック
	protected void OnClickUpgradeBtn ( GameObject go )
	{
		// Accept is reported before the inner window closes.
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

	public void SetupInfo(long user_landmark_id, GameObject model) {
		m_effect_caption.text = Localization.Get("LANDMARK_EFFECT");
		// Lookup chain: user landmark id, then landmark id, then the server record and the client
		// record.
		SvLandmarkAllData		sv_landmark_all_data	= UserDataManager.Landmarks[user_landmark_id];
		int 					landmark_id				= sv_landmark_all_data.landmark_id;
		SvLandmarkData 			sv_landmark_data		= BaseDataManager.GetBaseData().landmarkList[landmark_id];//サーバのランドマークデータ
		ClLandmarkData 			cl_landmark_data		= DataTableManager.GetData<ClLandmarkData>(landmark_id);//クライアントのランドマークデータ
		m_name.text = string.Empty;
		m_window.TitleText = DataTableManager.GetText(cl_landmark_data.name);
		// A level below the number of level entries shows its number, so level 3 of 5 shows
		// "Lv.3"; level 5 of 5 shows the max text.
		if(sv_landmark_all_data.level < sv_landmark_data.level.Length) {
			m_level.text = "Lv." + sv_landmark_all_data.level;
		} else {
			m_level.text = "Lv." + Localization.Get("LANDMARK_LEVEL_MAX");
		}

		m_effect_num.text	= string.Empty;
		m_effect.text		= string.Empty;

		// An effect_text of 0 leaves both effect labels empty.
		if(cl_landmark_data.effect_text != 0) {
			m_effect.text = DataTableManager.GetText(cl_landmark_data.effect_text);
			// Levels start at 1, so level 1 reads entry 0.
			SvLandmarkLevelData	sv_landmark_level_data = sv_landmark_data.level[sv_landmark_all_data.level - 1];
			// The checks treat -1 as unused: coefficient is tried first, then additional.
			if(sv_landmark_level_data.coefficient != -1f) {
				switch(sv_landmark_data.type) {
				case 8:
				case 14:
					// Minutes are 60 divided by the coefficient, truncated: coefficient 1.5 gives
					// 40, 7 gives 8.
					int minute = (int)(60f / sv_landmark_level_data.coefficient);
					m_effect_num.text += string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"), minute);
					break;
				default:
					// "#.##" drops trailing zeros and the leading zero, so 1.50 shows "1.5" and
					// 0.5 shows ".5".
					m_effect_num.text += sv_landmark_level_data.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY");
					break;
				}
			} else 
			if(sv_landmark_level_data.additional != -1) {
				int add_num = 0;

				switch(sv_landmark_data.type) {
				case 1:
					// Type 1 adds a base of 8 to the level value; the user-max types show the
					// user's current maximum instead of the level value.
					add_num = 8 + sv_landmark_level_data.additional;
					break;
				case 3:
					add_num = UserDataManager.Param.hero_max;
					break;
				case 9:
				case 15:
					add_num = UserDataManager.Param.stamina_max;
					break;
				case 5:
					add_num = UserDataManager.Products[1].max;
					break;
				case 6:
					add_num = UserDataManager.Products[2].max;
					break;
				case 11:
					add_num = UserDataManager.Param.crew_max;
					break;
				case 16:
					add_num = UserDataManager.Param.pvp_cost_max;
					break;
				default:
					add_num = sv_landmark_level_data.additional;
					break;
				}

				// Types 5 and 6 write into the effect text rather than the number label, then add
				// a per-hour line from the same product entry as the max.
				if(sv_landmark_data.type == 5) {
					m_effect.text += SimFunc.GetResourcesStr(add_num);

					SvProductAllData	market_product_all_data = UserDataManager.Products[1];
					m_effect.text += ("\n" + Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + SimFunc.GetResourcesStr(market_product_all_data.per_hour));
				} else 
				if(sv_landmark_data.type == 6) {
					m_effect.text += SimFunc.GetResourcesStr(add_num);

					SvProductAllData	market_product_all_data = UserDataManager.Products[2];
					m_effect.text += ("\n" + Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + SimFunc.GetResourcesStr(market_product_all_data.per_hour));
				} else {
					m_effect_num.text += (add_num.ToString());
				}
			}
		}

		m_flavor.text = DataTableManager.GetText(cl_landmark_data.flavor_text);

		ClLandmarkLevelData	cl_landmark_level_data = DataTableManager.GetLevelData<ClLandmarkLevelData>(sv_landmark_all_data.landmark_id,
																							      		sv_landmark_all_data.level);
		// The preview texture is the one for the landmark's current level.
		m_model_preview.SetTexture("Assets/Download/Textures/Sim/" + cl_landmark_level_data.preview_texture + ".png");
	}
}
