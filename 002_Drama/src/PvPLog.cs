/*
 * Shows a player's PvP battle history in a two-tab list (defence and attack) and handles what the
 * player does with each entry. PvPLogWindow attaches itself to a shared tabbed full-window list
 * and requests the logs from the server when the window opens. On a successful response it builds
 * one PvPLogCell per log for the selected tab and shows the count of new defence logs on the
 * defence tab. Each cell is given its log through SetLogData before SetText fills its labels; its
 * Open and Close build and destroy the hero icons for that log's party. Cells call back into the
 * window for friend requests and for the revenge battle, and closing the window sends read marks
 * for new defence logs and destroys the window object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One list row for a single battle log. Only the log field that matches m_log_type is assigned, so
/// SetLogData must run before SetText or Open, which read that field.
/// </summary>
public class PvPLogCell : OpenAjustCell
{
	private const string SPRITE_NAME_WIN = "log_win_tex";
	private const string SPRITE_NAME_LOSE = "log_lose_tex";
	/// <summary>
	/// Threshold for hero icon colliders: with 6 icons CreateHeroIcon turns every collider off, and
	/// with 7 or more they stay on.
	/// </summary>
	private const int LIST_SCROLL_COUNT = 7;
	
	[SerializeField] private UIButton	m_button_replay;
	[SerializeField] private UIButton	m_button_revenge;
	[SerializeField] private UIButton	m_button_visit;
	[SerializeField] private UIButton	m_button_friend;

	[SerializeField] private UILabel	m_rank_point;
	[SerializeField] private UILabel	m_name;
	[SerializeField] private UILabel	m_time;

	[SerializeField] private UICustomLabel	m_resource_gold;
	[SerializeField] private UICustomLabel	m_resource_food;
	[SerializeField] private UICustomLabel	m_resource_rank;

	[SerializeField] private UISprite		m_achievement_sprite;
	[SerializeField] private UILabel		m_achievement_text;
	[SerializeField] private GameObject[]	m_achievement_stars;

	[SerializeField] private UIGrid			m_hero_grid;
	
	/// <summary>
	/// Applied as the bottom gradient of the win or loss text in SetAchievement.
	/// </summary>
	[SerializeField] private Color			m_win_color;
	[SerializeField] private Color			m_lose_color;
	
	[SerializeField] private UIPanel		m_panel;
	[SerializeField] private UIScrollBar	m_scroll_bar;
	[SerializeField] private UIScrollView	m_scroll_view;
	[SerializeField] private UILabel		m_visit_label;
	[SerializeField] private UILabel		m_friend_label;
	[SerializeField] private UISprite		m_back_ground;
	[SerializeField] private UISprite		m_fore_ground;

	private SvPvPBattleAttackLog	m_log_attack;
	private SvPvPBattleDefenceLog	m_log_defence;

	private PVP_LOG_TYPE			m_log_type;

	private List<HeroIcon>			m_hero_icon_list;
	private PvPLogWindow			m_window;

	public PvPLogCell()
	{
	}

	/// <summary>
	/// Builds icons from the party of whichever log the type selects, so the matching log must
	/// already be set.
	/// </summary>
	public override void Open()
	{
		base.Open();
		
		if( m_log_type == PVP_LOG_TYPE.DEFENCE )
		{
			CreateHeroIcon( m_log_defence.party );
		}
		else
		{
			CreateHeroIcon( m_log_attack.party );
		}

		//スクロールバーのサイズを修正される問題の対応
		m_panel.gameObject.SetActive(false);
		m_panel.gameObject.SetActive(true);
		m_scroll_bar.gameObject.SetActive( true );
		// Colours are reset on every open, so any change made to them while the cell was shown
		// does not carry over.
		m_button_visit.defaultColor = Color.white;
		m_button_friend.defaultColor = Color.white;
		m_back_ground.color = Color.gray;
		m_fore_ground.color = Color.white;
	}

	/// <summary>
	/// Icons are destroyed on every close because CreateHeroIcon appends to m_hero_icon_list;
	/// without this a reopen would add a second set.
	/// </summary>
	public override void Close()
	{
		//スクロールバーのサイズを修正される問題の対応
		m_scroll_bar.gameObject.SetActive( false );
		
		base.Close();
		
		DestroyHeroIcon();		
	}

	public override void Awake()
	{
		base.Awake();

		// The list is created here, so CreateHeroIcon and DestroyHeroIcon depend on Awake having
		// run first.
		m_hero_icon_list = new List<HeroIcon>();
		UIEventListener.Get(m_button_revenge.gameObject).onClick += OnClickRevengeButton;
		UIEventListener.Get(m_button_friend.gameObject).onClick += OnClickFriendButton;
		UIEventListener.Get(m_button_visit.gameObject).onClick += OnClickVisitButton;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_hero_icon_list = null;
	}

	/// <summary>
	/// Does nothing if the log for the current type is null. The rank change replaces "{0}" in the
	/// LOG_POINT text, so a rank_point_changed of -12 inserts "-12".
	/// </summary>
	public void SetText()
	{
		if( m_log_type == PVP_LOG_TYPE.DEFENCE )
		{
			if( m_log_defence != null )
			{
				m_rank_point.text = m_log_defence.rank_point.ToString();
				m_name.text = m_log_defence.name;
				m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_defence.battle_date),TimeUtil.DATE_TYPE.DATETIME);
	
				m_resource_gold.SetTagText( "<icon=font_gold_icon_20> " + m_log_defence.gold );
				m_resource_food.SetTagText( "<icon=font_food_icon_20> " + m_log_defence.food );

				string rankPoint = Localization.Get("LOG_POINT");
				rankPoint = rankPoint.Replace("{0}", m_log_defence.rank_point_changed.ToString());
				m_resource_rank.SetTagText( "<icon=font_rank_icon_20> " + rankPoint);
				
				// Revenge is shown only on defence rows and is disabled once revenge_type is
				// non-zero; attack rows hide it in the other branch.
				m_button_revenge.gameObject.SetActive( true );
				if( m_log_defence.revenge_type != 0 )
				{
					m_button_revenge.isEnabled = false;
				}

				SetAchievement(m_log_defence.is_succeed, m_log_defence.star);
			}
		}
		else
		{
			if( m_log_attack != null )
			{
				m_rank_point.text = m_log_attack.rank_point.ToString();
				m_name.text = m_log_attack.name;
				m_time.text = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_attack.battle_date),TimeUtil.DATE_TYPE.DATETIME);
	
				m_resource_gold.SetTagText( "<icon=font_gold_icon_20> " + m_log_attack.gold );
				m_resource_food.SetTagText( "<icon=font_food_icon_20> " + m_log_attack.food );

				string rankPoint = Localization.Get("LOG_POINT");
				rankPoint = rankPoint.Replace("{0}", m_log_attack.rank_point_changed.ToString());
				m_resource_rank.SetTagText( "<icon=font_rank_icon_20> " + rankPoint);
				
				m_button_revenge.gameObject.SetActive( false );
				
				SetAchievement(m_log_attack.is_succeed, m_log_attack.star);
			}
		}
	}

	/// <summary>
	/// A result of 1 counts as a win and any other value as a loss. The first `star` star objects
	/// are switched on: with 3 stars and star = 2, indices 0 and 1 are on and 2 is off; star ≤ 0
	/// hides all.
	/// </summary>
	private void SetAchievement( int result, int star )
	{
		if (result == 1)
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_WIN");
			m_achievement_text.gradientBottom = m_win_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_WIN;
		}
		else
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_LOSE");
			m_achievement_text.gradientBottom = m_lose_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_LOSE;
		}
		
		for( int i = 0 ; i < m_achievement_stars.Length ; i++ )
		{
			if( i < star )
			{
				m_achievement_stars[i].SetActive(true);
			}
			else
			{
				m_achievement_stars[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Keeps only the log that matches log_type. A null log triggers BtlFunc.DEBUG_BREAK and leaves
	/// the previously stored log in place.
	/// </summary>
	public void SetLogData( 
		PVP_LOG_TYPE				log_type,
		SvPvPBattleDefenceLog		log_defence,
		SvPvPBattleAttackLog		log_attack,
		PvPLogWindow				window
		)
	{
		m_window = window;
		m_log_type = log_type;
		if( log_type == PVP_LOG_TYPE.DEFENCE )
		{
			if( log_defence != null )
			{
				m_log_defence = log_defence;
			}
			else
			{
				BtlFunc.DEBUG_BREAK();
			}
		}
		else
		{
			if( log_attack != null )
			{
				m_log_attack = log_attack;
			}
			else
			{
				BtlFunc.DEBUG_BREAK();
			}
		}
	}

	/// <summary>
	/// Adds one icon per soldier across all ships, parented to the grid at unit scale and zero
	/// position, with its button disabled and depth 5.
	/// </summary>
	public void CreateHeroIcon( SvShipAllData[] party)
	{
		for( int i = 0 ; i < party.Length ; i++ )
		{
			SvShipAllData ship = party[i];
			for( int j = 0 ; j < ship.soldiers.Length ; j++ )
			{
				SvUserHeroData hero = ship.soldiers[j].hero;
				
				HeroIcon icon = HeroIcon.Create();
				icon.SetHero( hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)hero.awakening_type), false );
				icon.SetActiveCollider(true);
				icon.gameObject.transform.parent = m_hero_grid.gameObject.transform;
				icon.gameObject.transform.localScale = Vector3.one;
				icon.gameObject.transform.localPosition = Vector3.zero;
				icon.GetButton().enabled = false;
				icon.SetDepth( 5 );
				m_hero_icon_list.Add(icon);
			}
		}
		
		// Colliders were enabled per icon above and are switched back off here when the row holds
		// fewer than LIST_SCROLL_COUNT icons.
		if( m_hero_icon_list.Count < LIST_SCROLL_COUNT )
		{
			foreach( HeroIcon icon in m_hero_icon_list )
			{
				icon.SetActiveCollider(false);
			}
		}

		m_hero_grid.repositionNow = true;
		// Replaces any earlier handler, so the scroll bars are refreshed after the grid has laid
		// the new icons out.
		m_hero_grid.onReposition = onReposition;
	}

	public void onReposition()
	{
		m_scroll_view.UpdateScrollbars();
	}

	public void DestroyHeroIcon()
	{
		for( int i = 0 ; i < m_hero_icon_list.Count ; i++ )
		{
			UnityEngine.GameObject.Destroy(m_hero_icon_list[i].gameObject);
		}

		m_hero_icon_list.Clear();
	}

	/// <summary>
	/// This button is visible only on defence rows, so m_log_defence is the log read here. Closing
	/// the outer list window follows the revenge setup.
	/// </summary>
	private void OnClickRevengeButton(GameObject go)
	{
		SeManager.PlaySelect();

		BtlStart.SetupRevengeBattle( m_log_defence.defence_log_id , m_log_defence.user_id, m_log_defence.name );
		m_window.m_window.Close();
	}
	
	/// <summary>
	/// Passes a different request code to the window depending on whether the row is a defence or
	/// an attack log.
	/// </summary>
	private void OnClickFriendButton(GameObject go)
	{
		SeManager.PlaySelect();

		if( m_log_type == PVP_LOG_TYPE.DEFENCE )
		{
			m_window.SendFriendRequest( m_log_defence.user_id, m_log_defence.name, 4 );
		}
		else
		{
			m_window.SendFriendRequest( m_log_attack.user_id, m_log_attack.name, 5 );
		}
	}

	private void OnClickVisitButton(GameObject go)
	{
		SeManager.PlaySelect();
		
		if( m_log_type == PVP_LOG_TYPE.DEFENCE )
		{
			FriendUtil.VisitFriend( m_log_defence.user_id, m_log_defence.name, m_log_defence.level, null);
		}
		else
		{
			FriendUtil.VisitFriend( m_log_attack.user_id, m_log_attack.name, m_log_attack.level, null);
		}
	}
}

/// <summary>
/// Added at runtime by CreateAndOpen. Load must run before Open because Load subscribes OnOpen, and
/// OnOpen is what issues the log request.
/// </summary>
public class PvPLogWindow : MonoBehaviour
{
	public ScrollListWithTabWindow m_window;
	/// <summary>
	/// Both arrays stay null until the first successful response arrives.
	/// </summary>
	private SvPvPBattleAttackLog[]		m_logs_attack;
	private SvPvPBattleDefenceLog[]		m_logs_defence;
	private GameObject					m_log_cell_prefab;
	/// <summary>
	/// Shared by the log request and by friend requests; OnClose aborts it if it is still
	/// connecting.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	public static List<long> m_log_read_list = new List<long>();

	/// <summary>
	/// Toggle indices used in Load and SetList: 0 is the defence tab, 1 is the attack tab.
	/// </summary>
	private struct TabType
	{
		public const int Defence		= 0;
		public const int Attack			= 1;
	}

	public static PvPLogWindow CreateAndOpen()
	{
		ScrollListWithTabWindow window = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow(
			"Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab", PANEL_TYPE.UI_MAIN);
		window.SetDelegate();

		PvPLogWindow post = window.gameObject.AddComponent<PvPLogWindow>();
		post.Load();
		post.SetActive(true);
		post.Open();
		
		return post;
	}
	
	/// <summary>
	/// Sets up the two tabs with defence selected first, clears both mark counts and loads the cell
	/// prefab used by SetDefenceLog and SetAttackLog.
	/// </summary>
	public void Load()
	{
		m_window = this.GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;

		m_window.SetDisableDragIfFits(true);
		m_window.SetTabLayout( ScrollListWithTabWindow.TabLayout.Two );
		m_window.SelectToggle( 0 );
		m_window.SetToggleText(0 , Localization.Get("LOG_TAB_DEFENCE") );
		m_window.SetToggleText(1 , Localization.Get("LOG_TAB_ATTACK") );
		m_window.SetToggleChangeEvent( 0 , OnClickDefenceLog );
		m_window.SetToggleChangeEvent( 1 , OnClickAttackLog );

		m_window.SetToggleMarkNum(0,0);
		m_window.SetToggleMarkNum(1,0);
		
		m_window.HideCenterLabel();

		m_log_cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/log_cell.prefab") as GameObject;
	}

	public void SetActive( bool is_active )
	{
		m_window.m_full_window.gameObject.SetActive(is_active);		
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}
	
	/** 統御力履歴ウインドウを開いた時 */
	private void OnOpen()
	{
		// The coroutine only issues the request and ends at once; the data arrives later in
		// CallbackPvPLog.
		StartCoroutine(GetPvPLogRequest());
	}

	/** ウィンドウを閉じたとき */
	private void OnClose()
	{
		// 未読IDを抽出
		var deffenceUnread = Array.FindAll(this.m_logs_defence ?? new SvPvPBattleDefenceLog[0], i => i != null && i.is_new == 1);
		// A null array counts as empty, and null entries are skipped. Only defence logs are
		// checked: logs with is_new values 1, 0, 1 give two IDs.
		long[] unreadIds = Array.ConvertAll(deffenceUnread, i => i.defence_log_id);

		// 未読IDがあれば既読送信
		if (0 < unreadIds.Length)
		{
			ReadPvPLogRequest(unreadIds);
		}
		
		if (SingletonBase<SimNewBadgeManager>.Instance != null)
		{
			SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(NewBadgeKind.PvP);
		}
		// Any request still in flight on the shared connector is aborted before the window object
		// is destroyed.
		if( m_Connector.IsConnecting )
		{
			m_Connector.Abort();
		}

		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	private IEnumerator GetPvPLogRequest()
	{
		m_Connector.Request(GameGetPvPLogRequest.Create(), CallbackPvPLog, true, true, null, null );
		yield break;
	}

	/// <summary>
	/// On failure nothing changes. On success the list is built for the currently selected tab, and
	/// then the defence tab's new-log count is shown.
	/// </summary>
	private void CallbackPvPLog(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetPvPLogResponse result = response as GameGetPvPLogResponse;
			m_logs_attack = result.logs_attack;
			m_logs_defence = result.logs_defence;

			SetList();
			CalcNewMarkNum();
			SetNewMarkNum();
		}
	}

	/// <summary>
	/// Acts only when the tab becomes selected. It rebuilds the list from the cached logs and
	/// zeroes both tab marks, so the count set after loading disappears on the first tab change.
	/// </summary>
	private void OnClickDefenceLog( bool is_selected )
	{
		if( is_selected )
		{
			m_window.HideCenterLabel();
			m_window.RemoveChildAll();
			SetDefenceLog();

			m_window.SetToggleMarkNum(0,0);
			m_window.SetToggleMarkNum(1,0);
		}
	}

	private void OnClickAttackLog( bool is_selected )
	{
		if( is_selected )
		{
			m_window.HideCenterLabel();
			m_window.RemoveChildAll();
			SetAttackLog();

			m_window.SetToggleMarkNum(0,0);
			m_window.SetToggleMarkNum(1,0);
		}
	}

	private void SetList()
	{
		// Any index other than Attack falls back to the defence list.
		int index = m_window.GetSelectedToggleIndex();
		switch( index )
		{
		case TabType.Attack:
			SetAttackLog();
			break;
			
		case TabType.Defence:
		default:
			SetDefenceLog();
			break;
		}
	}

	/// <summary>
	/// Each cell is anchored to the previous cell's m_next_anchor; the first cell gets null. A null
	/// array draws nothing and shows no label, while an empty array shows the "no defence log"
	/// message.
	/// </summary>
	private void SetDefenceLog()
	{
		if( m_logs_defence != null)
		{
			if( m_logs_defence.Length > 0 )
			{
				Transform anchor = null;
				for( int i = 0 ; i < m_logs_defence.Length ; i++ )
				{
					GameObject go = SceneManager.Instantiate(m_log_cell_prefab) as GameObject;
					m_window.AddChild( go.transform );
					PvPLogCell cell = go.GetComponent<PvPLogCell>();
					cell.SetAnchor(anchor);
					anchor = cell.m_next_anchor;
					cell.SetLogData(
						PVP_LOG_TYPE.DEFENCE,
						m_logs_defence[i],
						null,
						this
					);
					
					cell.SetText();
				}
				m_window.SetRepositionNow();
				
				// Once the grid has repositioned the new cells, the list position is reset.
				m_window.m_ui_grid.onReposition = ()=>
				{
					m_window.ResetPostion();
				};
			}
			else
			{
				m_window.SetCenterLabelText( Localization.Get("LOG_NO_DEF_LOG_MSG") ); 
			}
		}
	}
		
	/// <summary>
	/// Same steps as SetDefenceLog, but using the attack logs and the "no attack log" message.
	/// </summary>
	private void SetAttackLog()
	{
		if( m_logs_attack != null)
		{
			if( m_logs_attack.Length > 0 )
			{
				Transform anchor = null;
				for( int i = 0 ; i < m_logs_attack.Length ; i++ )
				{
					GameObject go = SceneManager.Instantiate(m_log_cell_prefab) as GameObject;
					m_window.AddChild( go.transform );
					PvPLogCell cell = go.GetComponent<PvPLogCell>();
					cell.SetAnchor(anchor);
					anchor = cell.m_next_anchor;
					cell.SetLogData(
						PVP_LOG_TYPE.ATTACK,
						null,
						m_logs_attack[i],
						this
					);
					
					cell.SetText();
				}
				m_window.SetRepositionNow();
				
				m_window.m_ui_grid.onReposition = ()=>
				{
					m_window.ResetPostion();
				};
			}
			else
			{
				m_window.SetCenterLabelText( Localization.Get("LOG_NO_ATK_LOG_MSG") ); 
			}
		}
	}

	private static void ReadPvPLogRequest(long[] read_ids)
	{
		// A new connector per call keeps this request separate from m_Connector, which OnClose may
		// abort right after calling this method. The empty callback means the result is ignored.
		ConnectBase cb = new ConnectBase();
		cb.Request(GameOpenPvPLogRequest.Create(read_ids), (bool success, ServerWebResponse response) =>
			{
			}, false, false, null, null
		);
	}

	/// <summary>
	/// Uses the shared connector. Only on success does it show the completion dialog with the
	/// target's name; failure shows nothing.
	/// </summary>
	public void SendFriendRequest(int user_id, string name, int gameDefFriendReq)
	{
		FriendUtil.CreateRequestFriend(m_Connector, (bool success, ServerWebResponse response) => 
		{
			if (success)
			{
				FriendUtil.OpenRequestedCompleteDialog(name, null, null);
			}
		}).SendRequest(user_id, gameDefFriendReq);
	}

	/// <summary>
	/// Number of defence logs with is_new == 1 in the last response.
	/// </summary>
	private int m_defense_new_count = 0;
	
	/// <summary>
	/// Recounted from zero on each response, so a refresh does not add to the previous count.
	/// </summary>
	private void CalcNewMarkNum()
	{
		m_defense_new_count = 0;
		
		foreach( SvPvPBattleDefenceLog log in m_logs_defence )
		{
			if( log.is_new == 1 )
			{
				m_defense_new_count ++;
			}
		}
	}
	
	private void SetNewMarkNum()
	{
		// Only the defence tab gets a count; the attack tab keeps the zero set in Load.
		m_window.SetToggleMarkNum(0,m_defense_new_count);
	}
}
