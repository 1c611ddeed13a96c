/*
 * Drives one row of a friend list. SetFrinedData stores the friend record and tab, lays out up to
 * three buttons, fills the name, level and last-play text, and places a hero icon under
 * m_icon_node. Clicks do not act on their own: they raise eventMainAction, eventSubAction or
 * eventVisitAction with the stored record, and which user action each event means depends on the
 * tab. Init must run before each rebind, because it hides every button, clears their click lists,
 * and drops all subscribers and CanRequest, so nothing from a previous friend carries over.
 */
using System;
using UnityEngine;


public class FriendCell : MonoBehaviour {

	#region Const.

	const string BTN_SPRITE_NAME_YES   = "common_button_yes";
	const string BTN_SPRITE_NAME_NO    = "common_button_no";
	const string BTM_SPRITE_NAME_ENTER = "common_button_enter";
	const string BTM_SPRITE_SHARE_QUEST = "common_button_friendquest";

	#endregion


	#region SerializeField

	[SerializeField]
	FriendCellButton[]	m_buttons				= null;
	[SerializeField]
	UILabel				m_friend_name			= null;
	[SerializeField]
	UILabel				m_friend_level			= null;
	[SerializeField]
	UILabel				m_last_login_date		= null;
	[SerializeField]
	GameObject			m_attension				= null;
	[SerializeField]
	UISprite			m_bg					= null;
	[SerializeField]
	Transform			m_icon_node				= null;
	[SerializeField]
	UILabel				m_share_quest			= null;

	#endregion


	/// <summary>
	/// フレンドの情報
	/// </summary>
	SvFriendProfileData		m_friend_data = null;

	/// <summary>
	/// 選択されてるタブ
	/// </summary>
	int						m_tab_type	= 0;

	/// <summary>
	/// キャラアイコン
	/// </summary>
	HeroIcon				m_hero_icon = null;



	/// <summary>
	/// Visit ボタンを押した時のアクション
	/// </summary>
	public event Action<SvFriendProfileData>	eventVisitAction;
	/// <summary>
	/// メインアクション
	/// </summary>
	public event Action<SvFriendProfileData>	eventMainAction;
	/// <summary>
	/// サブアクション
	/// </summary>
	public event Action<SvFriendProfileData>	eventSubAction;

	/// <summary>
	/// Request ボタンを押した時、申請が可能か調べるためのデリゲート
	/// </summary>
	public Func<int, bool> CanRequest;

	#region Unity Funcs.

	void Awake()
	{

	}

	/// <summary>
	/// Release does not raise an event directly; it first asks for confirmation, and only a YES in
	/// CloseRelaseConfirmDialog raises eventMainAction.
	/// </summary>
	void OnClicked_Relase()
	{
		OpenRelaseConfirmDialog();
	}

	void OnClicked_Approve()
	{
		if (eventMainAction != null) {
            SeManager.PlaySelect();
			eventMainAction(m_friend_data);
		}
	}

	void OnClicked_Deny()
	{
		if (eventSubAction != null) {
            SeManager.PlaySelect();
			eventSubAction(m_friend_data);
		}
	}

	void OnClicked_Request()
	{
		if (eventMainAction != null) {
            SeManager.PlaySelect();
			eventMainAction(m_friend_data);
		}
	}

	void OnClicked_Visit()
	{
		if( eventVisitAction != null ){
            SeManager.PlaySelect();
			eventVisitAction(m_friend_data);
		}
	}

	/// <summary>
	/// Wired only in the APPROVED layout, so there eventSubAction means share quest, while in the
	/// ATTENSION layout it means deny.
	/// </summary>
	void OnCliced_ShareQuest()
	{
		if( eventSubAction != null ){
            SeManager.PlaySelect();
			eventSubAction(m_friend_data);
		}
	}

	#endregion

	/// <summary>
	/// Resets each button to hidden and enabled with an empty click list. Subscribers and
	/// CanRequest are dropped here, so they must be assigned after Init and before SetFrinedData.
	/// </summary>
	public void Init()
	{
		m_friend_data = null;
		m_friend_name.text = string.Empty;
		m_friend_level.text = string.Empty;
		m_last_login_date.text = string.Empty;
		m_share_quest.text = string.Empty;
		m_share_quest.gameObject.SetActive( false );
		
		eventVisitAction = null;
		eventMainAction = null;
		eventSubAction = null;
		CanRequest = null;

		foreach( FriendCellButton button in m_buttons ){
			button.Init();
		}
	}

	public void Dispose()
	{
	}

	/// <summary>
	/// フレンドデータのパラメータをセットする
	/// </summary>
	/// <param name="data">フレンド情報</param>
	/// <param name="tab_type">フレンドのリストタブ</param>
	public void SetFrinedData( SvFriendProfileData data, int tab_type )
	{
		m_friend_data = data;
		m_tab_type = tab_type;

		// Buttons are set first; in the APPLY tab this calls CanRequest with the friend's user_id,
		// so that delegate must already be assigned.
		SetButtons();

		SetFriendContents();

		SetIcon();
	}

	/// <summary>
	/// セルの表示非表示
	/// </summary>
	public void SetActive( bool is_active )
	{
		this.gameObject.SetActive( is_active );
	}

	/// <summary>
	/// ボタンの有効無効
	/// </summary>
	public void UpdateButtonState( int button_index, bool is_enable )
	{
		m_buttons[ button_index ].SetEnable( is_enable );
	}

	/// <summary>
	/// 表示するボタンをセット
	/// </summary>
	void SetButtons()
	{
		bool request_sent = false;

		// default falls into APPROVED, so an unknown tab value gets the approved layout. Events
		// per tab: in APPROVED, main is release after confirmation; in ATTENSION, main is approve
		// and sub is deny; in APPLY, main is request.
		switch( m_tab_type )
		{
		default:
		case (int)FriendScene.FRIEND_LIST.APPROVED:
		{
			request_sent = false;

			m_buttons[0].SetActive( true );
			m_buttons[0].SetEnable( true );
			m_buttons[0].SetEventDelegate( OnClicked_Relase );
			m_buttons[0].SetLabelText( Localization.Get("FRIEND_RELEASE_BTN") );
			m_buttons[0].SetSpriteName( BTN_SPRITE_NAME_NO );

			m_buttons[1].SetActive( true );
			m_buttons[1].SetEnable( true );
			m_buttons[1].SetEventDelegate( OnClicked_Visit );
			m_buttons[1].SetLabelText( Localization.Get("FRIEND_VISIT_BTN") );
			m_buttons[1].SetSpriteName( BTM_SPRITE_NAME_ENTER );

			// Slot 2 is shown only when a share quest can be played; otherwise it stays hidden as
			// Init left it.
			if( FriendUtil.CanPlayShareQuest( m_friend_data ) )
			{
				m_buttons[2].SetActive( true );
				m_buttons[2].SetEnable( true );
				m_buttons[2].SetEventDelegate( OnCliced_ShareQuest );
				m_buttons[2].SetLabelText( Localization.Get("FRIEND_SHARE_QUSET_BTN") );
				m_buttons[2].SetSpriteName( BTM_SPRITE_SHARE_QUEST );

				SetShareQuetText();
			}

		}break;

		case (int)FriendScene.FRIEND_LIST.ATTENSION:
		{
			// Only this tab sets request_sent, which shows the m_attension marker and hides the
			// last-login label.
			request_sent = true;

			m_buttons[0].SetActive( true );
			m_buttons[0].SetEnable( true );
			m_buttons[0].SetEventDelegate( OnClicked_Approve );
			m_buttons[0].SetLabelText( Localization.Get("FRIEND_ACCEPT_BTN") );
			m_buttons[0].SetSpriteName( BTN_SPRITE_NAME_YES );

			m_buttons[1].SetActive( true );
			m_buttons[1].SetEnable( true );
			m_buttons[1].SetEventDelegate( OnClicked_Deny );
			m_buttons[1].SetLabelText( Localization.Get("FRIEND_DENY_BTN") );
			m_buttons[1].SetSpriteName( BTN_SPRITE_NAME_NO );

			m_buttons[2].SetActive( true );
			m_buttons[2].SetEnable( true );
			m_buttons[2].SetEventDelegate( OnClicked_Visit );
			m_buttons[2].SetLabelText( Localization.Get("FRIEND_VISIT_BTN") );
			m_buttons[2].SetSpriteName( BTM_SPRITE_NAME_ENTER );

			// Here slot 2 is already taken by Visit, so a playable share quest only shows the
			// remaining-time label, with no share-quest button.
			if( FriendUtil.CanPlayShareQuest( m_friend_data ) )
			{
				SetShareQuetText();
			}
		}break;

		case (int)FriendScene.FRIEND_LIST.APPLY:
		{
			request_sent = false;

			m_buttons[0].SetActive( true );
			// The request button stays visible but is disabled when CanRequest returns false for
			// this user_id.
			m_buttons[0].SetEnable( CanRequest(m_friend_data.user_id) );
			m_buttons[0].SetEventDelegate( OnClicked_Request );
			m_buttons[0].SetLabelText( Localization.Get("FRIEND_REQUEST_BTN") );
			m_buttons[0].SetSpriteName( BTN_SPRITE_NAME_YES );

			m_buttons[1].SetActive( true );
			m_buttons[1].SetEnable( true );
			m_buttons[1].SetEventDelegate( OnClicked_Visit );
			m_buttons[1].SetLabelText( Localization.Get("FRIEND_VISIT_BTN") );
			m_buttons[1].SetSpriteName( BTM_SPRITE_NAME_ENTER );

		}break;
		}

		m_attension.SetActive( request_sent );
		m_last_login_date.gameObject.SetActive( !request_sent );
	}

	/// <summary>
	/// フレンド情報をセット
	/// </summary>
	void SetFriendContents()
	{
		m_friend_name.text = m_friend_data.name;
		m_friend_level.text = string.Format( "Lv.{0}", m_friend_data.level );
		m_last_login_date.text = GetLastPlayTimeText( m_friend_data.last_play_time );
	}

	/// <summary>
	/// キャラアイコンをセット
	/// </summary>
	void SetIcon()
	{
		// The icon is created once and reused on later rebinds, so recycling the cell does not
		// create more icons.
		if( m_hero_icon == null ){
			m_hero_icon = HeroIcon.Create();
		}

		m_hero_icon.SetFriendHero( m_friend_data );
		m_hero_icon.SetActiveHeroFrame( true );

		SetIconParent( m_hero_icon );
	}

	/// <summary>
	/// アイコンの親子設定
	/// </summary>
	void SetIconParent( IconBase icon )
	{
		// After reparenting, local position and scale are reset so the icon sits at the node's
		// origin at unit scale; its depth is then set against the background sprite m_bg.
		icon.gameObject.transform.parent = m_icon_node;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;
		icon.SetDepth( m_bg );
	}

	/// <summary>
	/// 秘密任務の期限テキストの更新
	/// </summary>
	void SetShareQuetText()
	{
		m_share_quest.text = GetShareQuestRemainTimeText( m_friend_data.share_quest_limit_time );
		m_share_quest.gameObject.SetActive( true );
	}

	/// <summary>
	/// フレンド解除確認のダイアログを開く
	/// </summary>
	void OpenRelaseConfirmDialog()
	{
		// The friend's name fills the placeholder in the localized body text, and the dialog type
		// is NoYes.
		UIDialogData dialog_data = new UIDialogData(
			Localization.Get( "FRIEND_RELEASE_DIALOG_TITLE" ),
			string.Format( Localization.Get("FRIEND_RELEASE_DIALOG__CONTEXT"), m_friend_data.name ),
			DialogBase.Type.NoYes,
			Localization.Get( "FRIEND_RELEASE_DIALOG_RELEASE_BTN" ),
			Localization.Get( "FRIEND_RELEASE_DIALOG_CANCEL_BTN" )
		);

		DialogMessage.Open( dialog_data, null, CloseRelaseConfirmDialog );
	}

	/// <summary>
	/// フレンド解除ダイアログを閉じた時に呼ばれる
	/// </summary>
	void CloseRelaseConfirmDialog( WindowResponse.Reply reply )
	{
		// Any reply other than YES does nothing. No select sound is played on this path, unlike
		// the direct click handlers.
		if( reply == WindowResponse.Reply.YES )
		{
			if( eventMainAction != null ){
				eventMainAction( m_friend_data );
			}
		}
	}

	/// <summary>
	/// 最終ログインからどれくらい時間が経ってるかを取得
	/// </summary>
	static string GetLastPlayTimeText( long last_play_time )
	{
		DateTime now = TimeUtil.Now;
		DateTime last_play_date_time = TimeUtil.GetDateTime( last_play_time );

		TimeSpan span = now.Subtract( last_play_date_time );

		string text = Localization.Get( "FRIEND_LAST_PLAY_TIME" ) + " ";

		// The span is now minus last play, and only the largest nonzero unit is shown. 2 days 5
		// hours gives the days text with 2; 0 days 3 hours 40 minutes gives hours with 3; 45
		// minutes gives minutes with 45. Days is checked first because Hours is only the 0 to 23
		// remainder.
		if( span.Days > 0 ){
			text += string.Format( Localization.Get("FRIEND_LAST_PLAY_TIME_DAYS"), span.Days );
		}
		else if( span.Hours > 0 ){
			text += string.Format( Localization.Get("FRIEND_LAST_PLAY_TIME_HOURS"), span.Hours );
		}
		else{
			text += string.Format( Localization.Get("FRIEND_LAST_PLAY_TIME_MINUTES"), span.Minutes );
		}

		return text;
	}

	/// <summary>
	/// 秘密任務の期限テキストを取得
	/// </summary>
	static string GetShareQuestRemainTimeText( long share_quest_limit_time )
	{
		DateTime now = TimeUtil.Now;
		DateTime limit_time = TimeUtil.GetDateTime( share_quest_limit_time );

		TimeSpan span = limit_time.Subtract( now );

		string text = Localization.Get( "FRIEND_SHARE_QUEST_TIME" );
		string remain = string.Empty;

		// The span is limit minus now, and only its Hours and Minutes components are read, so
		// whole days are not included. For 2 h 30 m both parts are appended, and for 2 h 0 m only
		// the hours part. Under a minute, or after the limit has passed, neither part is added.
		if( span.Hours > 0 ){
			remain += string.Format( Localization.Get("FRIEND_SHARE_QUEST_TIME_HOURS"), span.Hours );
		}
		if( span.Minutes > 0 ){
			remain += string.Format( Localization.Get("FRIEND_SHARE_QUEST_TIME_MINUTES"), span.Minutes );
		}

		// 1分未満はゼロ分表示にする
		if( string.IsNullOrEmpty( remain ) ){
			remain = string.Format( Localization.Get("FRIEND_SHARE_QUEST_TIME_MINUTES"), 0 );
		}

		return text + remain;
	}


	/// <summary>
	/// Serializable so that its three references are set per slot in the inspector; it wraps one
	/// UIButton with its label and background sprite.
	/// </summary>
	[Serializable]
	class FriendCellButton {

		[SerializeField]
		UIButton	m_button = null;
		[SerializeField]
		UILabel		m_label = null;
		[SerializeField]
		UISprite	m_bg = null;

		public void Init()
		{
			// Clearing onClick lets SetEventDelegate add the new handler without the previous
			// friend's one still attached.
			m_button.onClick.Clear();
			SetActive( false );
			SetEnable( true );
		}

		/// <summary>
		/// ボタンの表示非表示
		/// </summary>
		public void SetActive( bool is_active )
		{
			m_button.gameObject.SetActive( is_active );
		}

		/// <summary>
		/// ボタンの有効無効
		/// </summary>
		public void SetEnable( bool is_enable )
		{
			m_button.isEnabled = is_enable;
		}

		/// <summary>
		/// ボタンのラベルテキストを設定
		/// </summary>
		public void SetLabelText( string text )
		{
			m_label.text = text;
		}

		/// <summary>
		/// ボタンの押したときのデリゲートを登録
		/// </summary>
		public void SetEventDelegate( EventDelegate.Callback event_delegate )
		{
			// Adds to the click list rather than replacing it, which is why Init clears the list
			// first.
			EventDelegate.Add( m_button.onClick, event_delegate );
		}

		/// <summary>
		/// ボタンのスプライト名を登録
		/// </summary>
		public void SetSpriteName( string sprite_name )
		{
			// Setting normalSprite as well keeps the button from switching back to the old sprite
			// when its state returns to normal.
			m_bg.spriteName = sprite_name;
			m_button.normalSprite = sprite_name;
		}
	}
}
