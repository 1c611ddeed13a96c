/*
 * Sets up the sim screen's main menu buttons: Load binds click handlers, sets localized labels and
 * slides the buttons in with PlayAllTween. The build button is shown only while some counted ship
 * is unplaced or retired. It opens a ship selection tab menu whose callbacks place a ship and
 * slide the buttons back in. The map button goes to the normal map through SimMain, or straight to
 * the hard map when MAP_HARD is set.
 */
using UnityEngine;
using System;

public class SimMainUI : MonoBehaviour
{
	// ========================================
	// 各部品
	// ========================================

	// マップ
	[SerializeField] private UIEventListener	m_map_button;
	[SerializeField] private UILabel			m_map_label;
	[SerializeField] private TweenPosition		m_map_tween;
	[SerializeField] private GameObject			m_map_friend_share;

	// 新造船
	[SerializeField] private UIEventListener	m_build_button;
	[SerializeField] private UILabel			m_build_label;
	[SerializeField] private TweenPosition		m_build_tween;
	[SerializeField] private GameObject			m_build_badge;

	// ミッション
	[SerializeField] private UIEventListener	m_mission_button;
	[SerializeField] private UILabel			m_mission_label;
	[SerializeField] private TweenPosition		m_mission_tween;

	// ショップ
	[SerializeField] private UIEventListener	m_shop_button;
	[SerializeField] private UILabel			m_shop_label;
	[SerializeField] private TweenPosition		m_shop_tween;

	// チャット
	[SerializeField] private TweenPosition		m_chat_tween;
	[SerializeField] private UIEventListener	m_chat_button;
	[SerializeField] private UILabel			m_chat_label;

	// チャットつぶやき
	[SerializeField] private ChatOneLineMessage	m_chat_message;

	// PvP
	[SerializeField] private TweenPosition	    m_pvp_tween;
	[SerializeField] private PvPButton			m_pvp_button;
	// バナー
	[SerializeField] private UIEventListener	m_banner_button;
	[SerializeField] private TweenPosition		m_banner_tween;

	// アイテムスロット
	[SerializeField] private TweenPosition		m_item_tween;

	// メール
	[SerializeField] private TweenPosition		m_mail_tween;

	// キャンペインアイコン
	[SerializeField] private TweenPosition		m_campain_tween;

	// 船メニューUI
	[SerializeField] private SimMainUITab		m_tab;

	// ========================================
	// プロパティ
	// ========================================

	public GameObject MapButton
	{
		get { return m_map_button.gameObject; }
	}

	public GameObject BuildButton
	{
		get { return m_build_button.gameObject; }
	}

	public ChatOneLineMessage ChatOneLineMessage
	{
		get { return m_chat_message; }
	}

	public GameObject PvPButton
	{
		// Returns the inner button object held by the PvP component, not the component's own
		// GameObject.
		get { return m_pvp_button.m_pvp_button.gameObject; }
	}

	public SelectTabMenu BuildShipSelectMenu
	{
		// Null until the build menu is first opened.
		get { return m_select_tab_menu; }
	}

	public SimMainUITab TabUI
	{
		get { return m_tab; }
	}

	// ========================================
	// ロード
	// ========================================

	public void Load()
	{
		// 各ボタン動作設定
		LoadMapButotn();
		LoadBuildButton();
		LoadMissionButton();
		LoadChatButton();
		LoadShopButton();
		LoadBanner();

		// 船詳細タブ
		m_tab.LoadTab();

		// On load, the buttons slide in after a 0.5 second delay.
		PlayAllTween(true, 0.5f);
	}

	public void PlayAllTween(bool forward, float delay = 0.0f)
	{
		TweenPosition[] tween_array = new TweenPosition[]
		{
			m_map_tween,
			m_build_tween,
			m_shop_tween,
			m_mission_tween,
			m_chat_tween,
			m_banner_tween,
			m_item_tween,
			m_pvp_tween,
			m_campain_tween,
		};

		// アニメーション遷移
		foreach (TweenPosition tween in tween_array)
		{
			// The delay is stored on each tween, so a later call without a delay resets it to 0.
			tween.delay = delay;
			tween.Play(forward);
		}

		// Mail follows its own badge rule, and the ship tab tween plays in the same direction with
		// the same delay.
		PlayMailTween(forward, delay);

		// 船情報画面
		m_tab.PlayTween(forward, delay);
	}

	/// <summary>
	/// メールのTweenを再生する
	/// </summary>
	private void PlayMailTween(bool forward, float delay)
	{
		if(forward == true)
		{
			// Slides in only while badge 1 is valid; sliding out always plays, so a mail icon that
			// is shown gets hidden.
			if(UserDataManager.IsBadgeValid(1))
			{
				m_mail_tween.delay = delay;
				m_mail_tween.Play(true);
			}
		}
		else
		{
			m_mail_tween.delay = delay;
			m_mail_tween.Play(false);
		}
	}

	public void DisableBuildButton()
	{
		// When no ship needs placing, the button slides out and is deactivated once the reverse
		// tween finishes.
		var is_build = IsBuildButton();
		if(is_build == false)
		{
			m_build_tween.PlayReverse();
			m_build_tween.SetOnFinished(()=>
			{
				m_build_button.gameObject.SetActive(false);
			});
		}
	}

	// ========================================
	// 各ボタン動作設定
	// ========================================

	// マップ
	private void LoadMapButotn()
	{
		m_map_button.onClick = OnClickMapButton;

		// バトル専用のSHAREがいたら有効化
		m_map_friend_share.SetActive(QuestUtil.HasFriendShare());

		m_map_label.text = Localization.Get("SIM_UI_MAP");
	}

	private void OnClickMapButton(GameObject go)
	{
		SeManager.PlaySelect();
		// A nonzero MAP_HARD selects the hard map. That path calls SceneManager directly, so it
		// skips the ship move and resource collection that ChangeSceneFromSim adds, and it passes
		// false for use_loading.
		if(PlayerPrefs.GetInt("MAP_HARD", 0) == 0 )
		{
			SimMain.ChangeSceneFromSim(
				"map",
				SceneManager.Type.Object,
				true,
				true);
		}
		else
		{
			SceneManager.ChangeScene(
				"hard_map",
				SceneManager.Type.Object,
				true,
				true,
				false);
		}
	}


	// 新造船
	private void LoadBuildButton()
	{
		m_build_button.onClick = OnClickBuildButton;

		// Below the placement limit the label offers a new ship; at or above it the label offers a
		// change. For example, with a limit of 5 and 5 ships placed, the label becomes the change
		// text.
		string label_text = string.Empty;

		// 配置数上限
		if( SimFunc.GetPlacementShipCount() < BaseDataManager.GetDefineData(DefineDataType.SHIP_PLACEMENT_MAX) )
		{
			label_text = Localization.Get("SIM_UI_BUILD_SHIP");		// 新造船
		}
		else
		{
			label_text = Localization.Get("SIM_UI_CHANGE_SHIP");	// 変更
		}

		m_build_label.text = label_text;

		SetBuildBadge();
	}

	private void SetBuildBadge()
	{
		// ボタン表示
		m_build_button.gameObject.SetActive(IsBuildButton());

		// NEWバッジ
		m_build_badge.gameObject.SetActive(IsBuildNewBadge());
	}

	private bool IsBuildButton()
	{
		// 船の中で1隻でも（退役はカウントしない）、
		// リソースチュートリアルがまだなら、
		// ボタンはいらない
		foreach (SvShipAllData ship_sv_data in UserDataManager.Ships.Values)
		{
			ClShipData ship_cl_data = DataTableManager.GetData<ClShipData>(ship_sv_data.ship_id);
			// Resource ships are ignored until the resource ship tutorial is done. Any other ship
			// that is unplaced (placement_id 0) or retired (level 0) makes the button needed; if
			// there is no such ship, it is hidden.
			if ((ship_cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || ship_cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD) &&
				TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ResourceShip) == false)
			{
				continue;
			}

			// 設置されていない
			if (ship_sv_data.placement_id == 0)
			{
				return true;
			}

			// 退役した
			if (ship_sv_data.level == 0)
			{
				return true;
			}
		}

		// 配置はすべてされて、退役もいない
		return false;
	}

	private bool IsBuildNewBadge()
	{
		foreach (SvShipAllData ship_sv_data in UserDataManager.Ships.Values)
		{
			// Any ship flagged is_new turns on the NEW badge.
			if (ship_sv_data.is_new == 1)
			{
				return true;
			}
		}

		return false;
	}




	// ミッション
	private void LoadMissionButton()
	{
		m_mission_button.onClick = OnClickMissionButton;

		m_mission_label.text = Localization.Get("SIM_UI_MISSION");
	}

	// チャット
	private void LoadChatButton()
	{
		m_chat_button.onClick = OnClickChatButton;

		m_chat_label.text = Localization.Get("SIM_UI_CHAT");
	}

	// ショップ
	private void LoadShopButton()
	{
		// Only the label is set here; no click handler is bound to the shop button.
		m_shop_label.text = Localization.Get("SIM_UI_SHOP");
	}

	// バナー
	private void LoadBanner()
	{
		m_banner_button.onClick = OnClickBannerButton;
	}

	// ========================================
	// クリック
	// ========================================
	public void OnClickBuildButton(GameObject go)
	{
		// Ignores clicks while the build button tween is still running or while a menu already
		// exists.
		if (m_build_tween.enabled)
		{ 
			return;
		}

		if(m_select_tab_menu != null)
		{
			return;
		}

		OpenBuildTabMenu();

	}

	/// <summary>
	/// Created on the first open and kept afterwards; OnClickBuildButton returns early while it is
	/// non-null.
	/// </summary>
	private SelectTabMenu m_select_tab_menu;

	void OpenBuildTabMenu()
	{
		// The menu does not open while the fleet is in ship move, temporary move or drag build
		// mode. Otherwise pending ship positions are confirmed and the set mode is reset to NONE
		// before the menu appears.
		FleetSetManager fleet_set = SimMain.GetSimMain().GetFleetSetManager;

		// ダメ
		if(fleet_set.SetMode == FormationSetMode.MOVE_SHIP ||
		   fleet_set.SetMode == FormationSetMode.MOVE_TEMP ||
		   fleet_set.SetMode == FormationSetMode.DRAG_BUILD){
			return;
		}

		// 各ボタンを閉じる
		PlayAllTween(false);

		// 召喚OKの場合はグレー表示から戻す
		SimMain.GetSimMain().GetSimUI.m_building_set_ui.SetActiveButtonObj(null, 0, 0);

		// 船の位置を確定する
		fleet_set.ConfirmShipPos();

		fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);

		if(m_select_tab_menu == null)
		{
			m_select_tab_menu = SelectTabMenu.CreateTabMenu(this.gameObject, PANEL_TYPE.UI_MAIN);
		}

		// 配置する
		Action<SelectTabItemPart> select_item = (item)=>
		{
			// Picking an item builds a temporary ship from its personal id, closes the menu and
			// slides the buttons back in.
			fleet_set.BuildTempUserShip( item.m_tab_item_data.personal_id );

			// 船リストを閉じる
			m_select_tab_menu.CloseAndDestroy();
			PlayAllTween(true);
		};

		// 閉じる
		Action<GameObject> close = (obj)=>
		{
			// シムの各ボタンちゃん
			PlayAllTween(true);

			return;
		};

		// ドラッグアンドドロップで配置する
		Action<SelectTabItemPart,Vector2> dragOut = (item, pos)=>
		{
			// Dragging an item out of the list builds the temporary ship at the drop position,
			// then closes the menu the same way.
			fleet_set.BuildTempUserShipDragOut( item.m_tab_item_data.personal_id, pos );

			// 船リストを閉じる
			m_select_tab_menu.CloseAndDestroy();
			PlayAllTween(true);
		};

		// 船ボタンにNEWバッジがついている場合には、サーバーに通信を飛ばしに行く
		if ( IsBuildNewBadge())
		{
			// With a NEW badge, the list is filled only in the response callback, which also
			// clears the local is_new flags and hides the badge. The success flag is not checked
			// before doing this.
			ConnectBase request = new ConnectBase();
			request.Request(
				GameNotifyShipDisplayRequest.Create(),
				(success, resp) =>
				{
					m_select_tab_menu.SetShipList(
						select_item,
						null,
						close,
						dragOut);


					// new状態を解除する
					foreach (SvShipAllData ship_sv_data in UserDataManager.Ships.Values)
					{
						if (ship_sv_data.is_new == 1)
						{
							ship_sv_data.is_new = 0;
						}
					}

					// バッジを非表示にできないので、ここでも一応
					m_build_badge.gameObject.SetActive(false);
				}
			);
		}
		else
		{
			// 船一覧作成
			m_select_tab_menu.SetShipList(
				select_item,
				null,
				close,
				dragOut);
		}
	}


	// ミッション
	private void OnClickMissionButton(GameObject go)
	{
		AchievementWindow.CreateAndOpen();
	}

	// チャット
	private void OnClickChatButton(GameObject go)
	{
		ChatViewController.Instance.OpenChatLogWindow();
	}

	// バナー
	private void OnClickBannerButton(GameObject go)
	{
		// A banner click only writes a log line.
		Debug.Log("banner");
	}
}
