/*
 * Runs a confirmation dialog on the crew-setting screen for releasing one or all crews from a
 * hero, reinforcing a crew, firing a crew, assigning a crew to a hero, and showing a crew's bonus
 * info. Each public Open method fills the title, text and OK-button label, then stores the action
 * to run in OKButtonEvent. Pressing OK closes the dialog first and then runs that action. The
 * action either spends Food through ResourceConsumeManager or sends a request directly, then
 * updates the UserDataManager cache and calls ResetCrews on CrewSettingWindow. Most confirm
 * handlers read the selected IDs from CrewSettingWindow when OK is pressed, not when the dialog
 * opened. Per-frame work, such as the scroll reset and deactivation after the close animation,
 * runs through m_Proc from Update.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 武将編成確認ダイアログ.
/// 子分解除・育成 の UI
/// </summary>
public class CrewSettingConfirmDialog : MonoBehaviour
{
	/// <summary>
	/// Which side the dialog opened from; CLOSE also marks the dialog as not shown, and Close does
	/// nothing in that state.
	/// </summary>
	private enum OpenType
	{
		CLOSE = 0,	//閉じている
		RIGHT,		//右側
		LEFT,		//左側
	}

	const string	NORMAL_COLOR_CODE	= "[282828]";

    //セット子分の所属変更のキャンセルを許可するかどうか（動作確認用
    public static bool debug_mode = true;

	#region EDITOR_PARAM
	/// <summary>ウィンドウルート</summary>
	[SerializeField]
	private GameObject				m_window_obj					= null;
	/// <summary>
	/// Reset to the origin together with m_window_obj on every Open, so the enter animation always
	/// starts from the same place.
	/// </summary>
	[SerializeField]
	private UISprite				m_window_bg						= null;
	/// <summary>タイトル</summary>
	[SerializeField]
	private UILabel					m_title_label					= null;
	/// <summary>説明文</summary>
	[SerializeField]
	private UICustomLabel			m_text_label					= null;
	/// <summary>
	/// Label on the OK button; the release and tutorial dialogs put the formatted Food cost here
	/// instead of a plain OK text.
	/// </summary>
	[SerializeField]
	private UICustomLabel			m_ok_label						= null;
	/// <summary>表示エリア</summary>
	[SerializeField]
	private UIPanel					m_content_panel					= null;

	/// <summary>大型化時の背景サイズ調整用</summary>
	[SerializeField]
	private UISprite				m_content_bg					= null;

	/// <summary>大型化時の表示位置調整用</summary>
	[SerializeField]
	private Transform				m_content_root					= null;

	/// <summary>大型化時の表示位置調整用</summary>
	[SerializeField]
	private UIScrollView			m_content_scroll				= null;

	/// <summary>閉じる</summary>
	[SerializeField]
	private UIEventListener			m_close_button					= null;

	/// <summary>バックボタン</summary>
	[SerializeField]
	private UIEventListener			m_back_button					= null;

	/// <summary>OKボタン</summary>
	[SerializeField]
	private UIEventListener			m_ok_button						= null;

	/// <summary>左側から開くアニメーション</summary>
	[SerializeField]
	private AnimationClip				m_right_enter					= null;

	/// <summary>右側から開くアニメーション</summary>
	[SerializeField]
	private AnimationClip				m_left_enter					= null;

	/// <summary>真ん中から開くアニメーション</summary>
	[SerializeField]
	private AnimationClip				m_center_enter					= null;

	/// <summary>
	/// Shows the reinforce cost through SetNumber and is visible only for the normal reinforce
	/// dialog; every other content setup hides it.
	/// </summary>
	[SerializeField]
	private CampaignPartsPercent m_campaign_parts						= null;

	/// <summary>
	/// Extra height added by SetContentArea(true), with the root shifted down by half of it. With
	/// the default 100, a 300-high panel becomes 400 and a root at y 20 moves to y -30.
	/// </summary>
	[SerializeField]
	private float m_content_height_dif = 100.0f;

    #endregion

    #region MEMBER
    /// <summary>
    /// Runs its current Func from Update; ResetPos and WaitCloseAnimEnd each clear it once their
    /// work is done.
    /// </summary>
    private Procedure			m_Proc							= new Procedure();
	/// <summary>
	/// Sends the fire and assign requests, which go out without a Food cost.
	/// </summary>
	private ConnectBase			m_Connector						= new ConnectBase();

	/// <summary>
	/// Sizes captured once in Awake. SetContentArea always starts from these, so repeated
	/// large/normal switches never add up.
	/// </summary>
	private float				m_init_content_panel_height		= 0.0f;
	private float				m_init_content_bg_height		= 0.0f;
	private float				m_init_content_root_offset		= 0.0f;

	/// <summary>
	/// Must be set before GetAnimName is called, because GetAnimName reads this field rather than
	/// its argument.
	/// </summary>
	private OpenType			m_now_open_type					= OpenType.CLOSE;

	/// <summary>
	/// Action run after OK closes the dialog; each handler sets it back to null, so a second OK
	/// press does nothing until another Open sets it.
	/// </summary>
	private Action				OKButtonEvent					= null;

	/// <summary>
	/// One-shot callback set from outside; Close invokes it once and then clears it.
	/// </summary>
	public Action CloseEvent = null;
	/// <summary>
	/// Undiscounted upgrade cost saved by Reinforce so CallbackReinforce can pass it to the tracker
	/// after the server reply.
	/// </summary>
	int _costOfUpgrade = 0;
	//解放で使うデータ
	private long[] release_crew_ids = null;
	#endregion


	/// <summary>初期化(Awake)</summary>
	void Awake()
	{
		// The back button is never used by this dialog, and only close and OK get handlers.
		m_back_button.gameObject.SetActive (false);
		m_close_button.onClick = OnClose;
		m_ok_button.onClick = OnOK;

		// These reads need the serialized references to be assigned; a missing one throws here.
		m_init_content_panel_height = m_content_panel.height;
		m_init_content_bg_height = m_content_bg.height;
		m_init_content_root_offset = m_content_root.localPosition.y;
	}

	/// <summary>更新処理</summary>
	void Update()
	{
		m_Proc.Execute();
	}

	/// <summary>初期化</summary>
	public void Initialize()
	{
		// Starts hidden; the dialog only becomes active when an Open method calls Open.
		gameObject.SetActive(false);
	}

	/// <summary>子分解除</summary>
	public void OpenReleaseCrew(long user_crew_id)
	{
		// Open runs first because it clears all selection frames; the highlight set at the end of
		// this method would otherwise be wiped.
		Open (OpenType.LEFT);
		ReleaseContent (user_crew_id);
		OKButtonEvent = OnReleaseCrew;
		CrewSettingWindow.Instance.CrewPart.SetSelectFrame(true);
	}

	/// <summary>
	/// Bulk release: the IDs are kept in release_crew_ids so OnReleaseAll can send the same list
	/// when OK is pressed.
	/// </summary>
	public void OpenReleaseAll(long[] user_crew_ids)
	{
		Open (OpenType.LEFT);
		release_crew_ids = user_crew_ids;
		ReleaseAllContent (user_crew_ids);
		OKButtonEvent = OnReleaseAll;
		CrewSettingWindow.Instance.CrewPart.SetSelectFrame(true);
	}

	/// <summary>子分強化（所属無し）</summary>
	public void OpenReinforceFreeCrew( long user_crew_id )
	{
		Open( OpenType.LEFT );
		ReinforceContent (user_crew_id);
		OKButtonEvent = OnReinforceFreeCrew;
		CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew(user_crew_id);
	}

	/// <summary>子分削除</summary>
	public void OpenFireCrew( long user_crew_id )
	{
		Open( OpenType.LEFT );
		FireContent (user_crew_id);
		OKButtonEvent = OnFireCrew;
		CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew(user_crew_id);
	}

	/// <summary>子分強化（武将に紐付く）</summary>
	public void OpenReinforceHeroesCrew( long user_crew_id )
	{
		// Hero-attached crews open from the right and highlight the hero slot, while free crews
		// open from the left and highlight the crew list.
		Open( OpenType.RIGHT );
		ReinforceContent (user_crew_id);
		OKButtonEvent = OnReinforceHeroesCrew;
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
	}

	/// <summary>子分所属決定</summary>
	public void OpenSetCrew( long user_crew_id )
	{
		// Whether the hero's selected slot already holds a known crew decides between overwrite
		// (two confirmations, old crew removed) and a plain add.
		Open (OpenType.RIGHT);

		//上書きする場合:空きが無い
		if( UserDataManager.Crews.ContainsKey( CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID ) )
		{
			OverWriteCrewContent (user_crew_id);
			OKButtonEvent = OnOverWrite;
		}
		//上書きしない場合
		else
		{
			AddCrewContent (user_crew_id);
			OKButtonEvent = OnPutCrew;
		}
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
	}

	/// <summary>売却時の子分情報を表示する</summary>
	public void OpenSellCrewInfo(long user_crew_id)
	{
		// When already open, the content is replaced in place without replaying the enter
		// animation.
		if (!gameObject.activeSelf) {
			Open (OpenType.LEFT);
		}
		// Large mode hides the close and OK buttons, so this info view has no button from this
		// class that closes it.
		SetContentArea (true);
		SetTitle (UserDataManager.Crews [user_crew_id].name);
		string text = CrewUtil.GetCrewBonusStr(user_crew_id);
		SetText (text);
	}

	//--------------------------- Content ----------------------------------
	/// <summary>内容変更（子分解除）</summary>
	private void ReleaseContent( long user_crew_id )
	{
		// If the crew is missing from the cache, the title still changes but the text and button
		// label keep whatever the previous dialog showed.
		SetTitle		( Localization.Get("CREW_SET_REMOVE_CONFIRM") );
		SetContentArea	( false );

		string text = Localization.Get ("CREW_SET_REMOVE_CONFIRM_TEXT");
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			string craw_name = UserDataManager.Crews [user_crew_id].name;
			// The release text takes the crew name as {0} and the selected hero's name as {1}.
			string user_soldier_name = HeroUtil.GetName (CrewSettingWindow.Instance.SelectedUserHeroID);
			string text_format = string.Format (text, craw_name, user_soldier_name);

			SetText (text_format);

			string reinforce_cost = Localization.Get ("CREW_SET_REINFORCE_COST");
			int cost_num = CrewUtil.GetReleaseCost(user_crew_id);
			string format_num_str = SimFunc.GetResourcesStr(cost_num) ;
			string format = string.Format(reinforce_cost,format_num_str);
			m_campaign_parts.gameObject.SetActive (false);
			SetButtonTitle (format);
		}
	}

	/// <summary>
	/// Sums the release cost of every ID for the button label; an empty array gives a cost of 0.
	/// </summary>
	private void ReleaseAllContent( long[] user_crew_ids )
	{
		SetTitle ( "$一括設定解除" );
		SetContentArea ( false );
		SetText ( "$子分をすべて外します" );

		string reinforce_cost = Localization.Get ("CREW_SET_REINFORCE_COST");
		int cost_num = 0;
		foreach(long user_crew_id in user_crew_ids)
		{
			int temp_cost_num = CrewUtil.GetReleaseCost(user_crew_id);
			cost_num += temp_cost_num;
		}
		string format_num_str = SimFunc.GetResourcesStr(cost_num) ;
		string format = string.Format(reinforce_cost,format_num_str);
		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle (format);
	}

	/// <summary>内容変更（子分強化）</summary>
	private void ReinforceContent( long user_crew_id )
	{
		// Unlike the other content setups, this one does not check that the crew exists in the
		// cache.
		CrewWork crewWork = new CrewWork ( user_crew_id );

		SetTitle		( Localization.Get("CREW_SET_REINFORCE_CONFIRM") );
		SetContentArea	( false );

		string reinforce_text = Localization.Get ("CREW_SET_REINFORCE_TEXT");
		string text_format = string.Format (reinforce_text, crewWork.Name);
		SetText (text_format);

		string reinforce_cost = Localization.Get ("CREW_SET_REINFORCE_COST");
		// The raw upgrade cost is shown here; the discount is applied only when Reinforce actually
		// consumes Food.
		int cost_num = CrewUtil.GetUpgradeCost(user_crew_id);
	
		m_campaign_parts.gameObject.SetActive (true);
		m_campaign_parts.SetNumber (reinforce_cost, cost_num);
	}

	/// <summary>内容変更（子分解雇）</summary>
	private void FireContent( long user_crew_id )
	{
		SetTitle		( Localization.Get("CREW_SET_FIRE_CONFIRM") );
		SetContentArea	( false );

		string text = Localization.Get("CREW_SET_FIRE_CONFIRM_TEXT");
		if( UserDataManager.Crews.ContainsKey(user_crew_id) )
		{
			string crew_name = UserDataManager.Crews[user_crew_id].name;
			string format_text = string.Format(text,crew_name);
			SetText (format_text);
		}
		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle(Localization.Get("DIALOG_BUTTON_OK"));
	}

	/// <summary>内容変更（子分所属決定にて上書きの場合）</summary>
	private void OverWriteCrewContent( long user_crew_id )
	{
		string text;
		string name;

		SetTitle( Localization.Get("CREW_SET_CONFIRM") );
		SetContentArea( false );
		if( UserDataManager.Crews.ContainsKey(user_crew_id) )
		{
			text = Localization.Get("CREW_SET_CONFIRM_TEXT");
			name = UserDataManager.Crews[user_crew_id].name;

			// The text takes the incoming crew as {0}, the crew being replaced in the hero's slot
			// as {1}, and the hero's name as {2}.
			string new_name = UserDataManager.Crews[CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID].name;
			string user_soldier_name = HeroUtil.GetName(CrewSettingWindow.Instance.SelectedUserHeroID);
			string text_format = string.Format(text,name,new_name,user_soldier_name);
			SetText (text_format);
		}
		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle(Localization.Get("DIALOG_BUTTON_OK"));
	}

	/// <summary>内容変更（子分所属決定の場合）</summary>
	private void AddCrewContent( long user_crew_id )
	{
		string text;
		string name;

		SetTitle( Localization.Get("CREW_SET_CONFIRM") );
		SetContentArea( false );
		if( UserDataManager.Crews.ContainsKey(user_crew_id) )
		{
			text = Localization.Get("CREW_SET_ADD");
			name = UserDataManager.Crews[user_crew_id].name;
			string user_soldier_name = HeroUtil.GetName(CrewSettingWindow.Instance.SelectedUserHeroID);
			string text_format = string.Format(text,name,user_soldier_name);
			SetText(text_format);
		}
		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle(Localization.Get("DIALOG_BUTTON_OK"));
	}

	/// <summary>表示エリアの調整</summary>
	private void SetContentArea( bool large = false )
	{
		// Starts from the sizes cached in Awake, then only large mode grows them, so normal mode
		// always restores the original layout.
		float height = m_init_content_panel_height;
		float bg_height = m_init_content_bg_height;
		float root_offset = m_init_content_root_offset;

		UIWidget.Pivot pivot = UIWidget.Pivot.Center;
		if( large == true )
		{
			height += m_content_height_dif;
			bg_height += m_content_height_dif;
			// Moving the root down by half the added height keeps the content centred on the grown
			// background; the pivot changes to Top so scrolling starts at the top of the text.
			root_offset += - (m_content_height_dif / 2.0f);
			pivot = UIWidget.Pivot.Top;
		}

		// Only the clip height changes; the clip region's y and width keep their current values.
		m_content_panel.SetRect(0.0f,m_content_panel.baseClipRegion.y,m_content_panel.width,height);
		m_content_bg.height = (int)bg_height;
		m_content_root.localPosition = new Vector3(0.0f,root_offset,0.0f);
		m_content_scroll.contentPivot = pivot;

		m_close_button.gameObject.SetActive( !large );
		m_ok_button.gameObject.SetActive( !large );

		// Resets the scroll position on the next Update, after the new size and pivot have been
		// applied.
		m_Proc.Func = ResetPos;
	}

	/// <summary>スクロールエリアの位置リセット</summary>
	void ResetPos()
	{
		m_content_scroll.ResetPosition();
		m_Proc.Func = null;
	}

	/// <summary>タイトルセット</summary>
	private void SetTitle( string title )
	{
		m_title_label.text = title;
	}

	/// <summary>説明文セット</summary>
	private void SetText( string tag_text )
	{
		// Wraps the text in the default colour tag and closes it with "[-]", so inline colour tags
		// inside the text still work.
		m_text_label.SetTagText( NORMAL_COLOR_CODE + tag_text + "[-]");
	}

	private void SetButtonTitle( string tag_text )
	{
		m_ok_label.SetTagText (tag_text);
	}

	/// <summary>開く</summary>
	private void Open( OpenType type )
	{
		gameObject.SetActive( true );

		// Clears every highlight and effect on both window parts; each Open caller then sets its
		// own frame afterwards.
		DisableLeadingEffect ();

		// The multi-select and auto-select sell buttons stay disabled while the dialog is shown
		// and are enabled again in Close.
		SetEnabledSellButton (false);

		m_now_open_type = type;
		m_window_obj.transform.localPosition = Vector3.zero;
		m_window_bg.transform.localPosition = Vector3.zero;
		// Resets and plays the clip forward from time 0, so a reopen during a close animation
		// restarts cleanly.
		string anim_name = GetAnimName( type );
		animation[ anim_name ].time = 0.0f;
		animation[ anim_name ].speed = 1.0f;
		animation.Play( anim_name );
	}

	/// <summary>閉じる</summary>
	public void Close()
	{
		// The CLOSE check makes repeated Close calls, for example a close click after OK, do
		// nothing.
		if( m_now_open_type != OpenType.CLOSE )
		{
			if (CloseEvent != null) {
				CloseEvent ();
				CloseEvent = null;
			}
			DisableLeadingEffect ();
			SetEnabledSellButton (true);
			// The animation name is fetched before m_now_open_type becomes CLOSE; after that,
			// GetAnimName would return an empty string and no clip would play.
			string anim_name = GetAnimName( m_now_open_type );
			if( anim_name != string.Empty )
			{
				// Plays the same enter clip backwards from its end, so closing mirrors the way the
				// dialog opened.
				animation[ anim_name ].time = m_window_obj.animation[ anim_name ].length;
				animation[ anim_name ].speed = -1.0f;
				animation.Play( anim_name );
			}

			m_now_open_type = OpenType.CLOSE;
			// Deactivation waits for the reverse animation, so the GameObject stays active until
			// the clip stops.
			m_Proc.Func = WaitCloseAnimEnd;
		}
	}

    // Captured by tutorial.
	private void WaitCloseAnimEnd()
	{
		// Polled each frame through m_Proc until the animation stops, then hides the dialog and
		// stops polling.
		if( animation.isPlaying ){ return; }
		m_Proc.Func = null;
        gameObject.SetActive(false);
	}

	// 武将選択と子分スロットの選択中エフェクトを削除
	void DisableLeadingEffect()
	{
		CrewSettingWindow.Instance.CrewPart.SetSelectFrame (false);
		CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew (-1);
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew (false);

		CrewSettingWindow.Instance.CrewPart.SetEff (false);
		CrewSettingWindow.Instance.HeroPart.SetEff (false);
	}

	// 売却ボタンを指定に状態にして外部からタッチさせる
	void SetEnabledSellButton(bool is_enabled)
	{
		// Both sell buttons are fetched through CrewSettingWindow.Instance on each call; the
		// dialog keeps no references to them.
		UIButton multiButton = CrewSettingWindow.Instance.CrewPart.SellPart.MultiSelectButton.GetComponent<UIButton>();
		multiButton.isEnabled = is_enabled;
		UIButton autoButton = CrewSettingWindow.Instance.CrewPart.SellPart.AutoSelectButton.GetComponent<UIButton>();
		autoButton.isEnabled = is_enabled;
	}

	/// <summary>アニメーション名取得</summary>
	private string GetAnimName( OpenType type )
	{
		string name = string.Empty;
		// When debug_mode is true the left or right slide clip is used; when false both sides
		// share the centre clip. CLOSE gives an empty name.
		switch( m_now_open_type )
		{
		case OpenType.RIGHT:
			if (debug_mode) {
				name = m_right_enter.name;
			} else {
				name = m_center_enter.name;
			}
			break;
		case OpenType.LEFT:
			if (debug_mode) {
				name = m_left_enter.name;
			} else {
				name = m_center_enter.name;
			}
			break;
		default:
			break;
		}
		return name;
	}

	/// <summary>イベント処理（閉じる）</summary>
	void OnClose( GameObject go )
	{
		SeManager.PlayCancel ();
		Close();
	}

	/// <summary>イベント処理（OK）</summary>
	void OnOK( GameObject go )
	{
		SeManager.PlaySelect ();
		// Close runs first, so CloseEvent fires and the close animation starts before the chosen
		// action sends any request.
		Close();
		if( OKButtonEvent != null )
		{
			OKButtonEvent();
		}
	}

	/// <summary>イベント処理（子分解除）</summary>
	void OnReleaseCrew(){
		SeManager.PlaySelect();
		// Releases the crew currently selected in the hero part at confirm time, not the ID passed
		// to OpenReleaseCrew.
		ReleaseUserCrew( CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID );
		OKButtonEvent = null;
	}

	/// <summary>イベント処理（子分一括解除）</summary>
	void OnReleaseAll(){
		SeManager.PlaySelect();
		// Uses the array stored by OpenReleaseAll; ReleaseAllCrew clears that field afterwards.
		ReleaseAllCrew (release_crew_ids);
		OKButtonEvent = null;
	}

	/// <summary>イベント処理（子分強化（所属なし））</summary>
	void OnReinforceFreeCrew()
	{
		SeManager.PlaySelect();
		Reinforce( CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID );
		OKButtonEvent = null;
	}

	/// <summary>イベント処理（子分削除）</summary>
	void OnFireCrew()
	{
		SeManager.PlaySelect();
		FireUserCrews( CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID );
		OKButtonEvent = null;
	}

	/// <summary>イベント処理（子分強化（武将に紐付く））</summary>
	void OnReinforceHeroesCrew()
	{
		SeManager.PlaySelect();
		Reinforce( CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID );
		OKButtonEvent = null;
	}

	/// <summary>イベント処理（子分所属決定）</summary>
	void OnPutCrew()
	{
		SeManager.PlaySelect();
		// The third argument is the hero's selected slot. In the add case it holds no cached crew,
		// so UpdateCrewData has nothing to delete.
		PutUserCrew( CrewSettingWindow.Instance.SelectedUserHeroID,
		             CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID,
		             CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID );
		OKButtonEvent = null;
	}

	void OnOverWrite()
	{
		SeManager.PlaySelect();
		// A second confirmation is needed because overwriting removes the crew already in the slot
		// from the cache.
		UIDialogData dialogdata = new UIDialogData(
			Localization.Get("CREW_SET_OVERWRITE_CONFIRM"),
			Localization.Get("CREW_SET_OVERWRITE_TEXT"),
			DialogBase.Type.Confirm,
			Localization.Get("DIALOG_BUTTON_OK"),
			Localization.Get("DIALOG_BUTTON_OK")
			);
		// Only an OK reply assigns the crew; any other reply leaves everything unchanged.
		Action<WindowResponse.Reply> call = ( rep ) =>
		{
			if( rep == WindowResponse.Reply.OK ){
				PutUserCrew( CrewSettingWindow.Instance.SelectedUserHeroID,
				             CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID,
				             CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID );
			}
			else { }
		};

		DialogMessage.Open( dialogdata, null, call, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );

		// Cleared right away, because the real work now depends on the second dialog's callback.
		OKButtonEvent = null;
	}

	/// <summary>子分解除</summary>
	void ReleaseUserCrew( long user_crew_id )
	{
		if( UserDataManager.Crews.ContainsKey(user_crew_id) )
		{
			int cost = CrewUtil.GetReleaseCost(user_crew_id);
			// The release request is passed to Consume along with the Food cost. The cache changes
			// only when the callback reports success: the crew loses its hero link and the window
			// is rebuilt.
			ResourceConsumeManager.Consume( ConsumeType.Food, cost, (bool is_success) =>
			{
				if( is_success ){
					//---- update
					SvUserCrewData ucd = UserDataManager.Crews [user_crew_id];
					ucd.user_hero_id = 0;
					UserDataManager.UpdateCrew (ucd, CrewSettingWindow.Instance.SelectedUserHeroID);

					CrewSettingWindow.Instance.ResetCrews();
				}
			}, false,
				GameReleaseUserCrewsRequest.Create( new long[]{user_crew_id} ));
		}
	}
	/// <summary>子分一括解除</summary>
	void ReleaseAllCrew( long[] user_crew_ids ){

		// Adds up each crew's release cost so a single Consume call pays for the whole batch.
		int cost_total = 0;
		foreach (long col in user_crew_ids) {
			int cost = CrewUtil.GetReleaseCost(col);
			cost_total += cost;
		}
		// The callback uses the captured user_crew_ids array, so clearing release_crew_ids right
		// after this call does not affect it.
		ResourceConsumeManager.Consume( ConsumeType.Food, cost_total, (bool is_success) =>
		{
			if( is_success ){
					//---- update
				foreach(long col in user_crew_ids){
					// Each crew is expected to be in the cache; an ID that was removed in the
					// meantime would throw in the indexer.
					SvUserCrewData ucd = UserDataManager.Crews [col];
					ucd.user_hero_id = 0;
					UserDataManager.UpdateCrew (ucd, CrewSettingWindow.Instance.SelectedUserHeroID);
				}
				CrewSettingWindow.Instance.ResetCrews();
			}
		}, false, GameReleaseUserCrewsRequest.Create( user_crew_ids ));
		release_crew_ids = null;
	}

	/// <summary>子分強化</summary>
	void Reinforce( long user_crew_id )
	{
		if( UserDataManager.Crews.ContainsKey(user_crew_id) )
		{
			//補正込みの値を後でtrackingに渡すので今のうちに計算しておく
			int cost = CrewUtil.GetUpgradeCost(user_crew_id);
			_costOfUpgrade = cost;
			// The amount consumed is the upgrade cost after the CREW_LEVELUP_DISCOUNT_RATE
			// campaign rule, while the tracker later gets the undiscounted value.
			ResourceConsumeManager.Consume( ConsumeType.Food, CampaignUtil.GetCost(cost, CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE, 0),
			(bool is_success) =>
			{
				// The success callback only plays effects and shows the completion message; the
				// cache itself is updated in CallbackReinforce from the server's crew data.
				if( is_success ){
					CrewSettingWindow.Instance.HeroPart.SetEff(true);
					CrewSettingWindow.Instance.CrewPart.SetEff(true);
					string hoge = Localization.Get("CREW_SET_REINFORCE_COMPLETE") ;
					SingletonBase<UIInstantMessage>.Instance.Add(
						string.Format(hoge,UserDataManager.Crews[user_crew_id].name)
					);
				}
			}, true, GameUpgradeUserCrewRequest.Create(user_crew_id), CallbackReinforce);
		}
	}

	void CallbackReinforce(bool success, ServerWebResponse response)
	{
		// On success, the response is cast to the upgrade response so its crew can replace the
		// cached entry. ResetCrews runs whether or not the call succeeded.
		if (success) {
			GameUpgradeUserCrewResponse res = response as GameUpgradeUserCrewResponse;
			SingletonBase<Valletor.Scripts.Trackers.ValletorTrackingController>.Instance.trackCrewTraining(res , _costOfUpgrade);
			UserDataManager.UpdateCrew(res.crew,res.crew.user_hero_id);
		}
		CrewSettingWindow.Instance.ResetCrews();
	}

	/// <summary>子分削除</summary>
	void FireUserCrews(long user_crew_id){
		long[] ids = new long[1];
		ids [0] = user_crew_id;
		// The fire request is sent with no callback, and the crew is deleted from the cache and
		// the window rebuilt straight away, without waiting for the reply.
		m_Connector.Request ( GameFireUserCrewsRequest.Create (ids )
		                           ,null,false);

		UserDataManager.DeleteCrew (UserDataManager.Crews[ user_crew_id ] );

		CrewSettingWindow.Instance.ResetCrews();
	}

	/// <summary>子分所属</summary>
	void PutUserCrew( long user_hero_id, long add_crew_id, long remove_crew_id = 0 )
	{
		//---- request cache
		System.Collections.Generic.List<long> crew_ids = new System.Collections.Generic.List<long>();
		// Sends the hero's full crew list: the current list without remove_crew_id, then
		// add_crew_id at the end. For example, [11, 12] with 12 removed and 30 added becomes [11,
		// 30].
		foreach( SvUserCrewData tmp_ucd in UserDataManager.Soldiers[ user_hero_id ].crew_list )
		{
			if( tmp_ucd.user_crew_id != remove_crew_id )
			{
				crew_ids.Add(tmp_ucd.user_crew_id);
			}
		}
		crew_ids.Add(add_crew_id);

		//---- request
		m_Connector.Request ( GamePutUserCrewsRequest.Create(user_hero_id,crew_ids.ToArray())
		                     , ( bool success, ServerWebResponse response )=>
		             {
						// The local cache and the completion message are updated only when the
						// server reply is a success.
						if( !success ){ return; }
						// The replaced crew is dropped from the cache before the added crew is
						// linked to the hero.
						UpdateCrewData(user_hero_id,add_crew_id,remove_crew_id);
			            CrewSettingWindow.Instance.ResetCrews();
			            SingletonBase<UIInstantMessage>.Instance.Add(
							Localization.Get("CREW_SET_CONPLETE"),
							ColorType.InstMessage_Accept
						);
		}
        , false, true);
		// These effects start right after the request is sent, before its result is known.
		CrewSettingWindow.Instance.HeroPart.SetEff(true);
		CrewSettingWindow.Instance.CrewPart.SetEff(true);
	}

	/// <summary>クライアントキャッシュアップデート</summary>
	void UpdateCrewData( long hero_id, long add_crew_id, long remove_crew_id )
	{
		//ユーザ子分管理から削除
		if( UserDataManager.Crews.ContainsKey( remove_crew_id ) )
		{
			SvUserCrewData delete_ucd = UserDataManager.Crews[remove_crew_id];
			// The overwritten crew is deleted from the cache entirely rather than being unlinked;
			// the request in PutUserCrew simply leaves it out of the hero's list.
			UserDataManager.DeleteCrew(delete_ucd);
		}
		//ユーザ子分管理を更新
		if( UserDataManager.Crews.ContainsKey( add_crew_id ) )
		{
			SvUserCrewData add_ucd = UserDataManager.Crews[add_crew_id];
            add_ucd.user_hero_id = hero_id;
			// Passes 0 as the second UpdateCrew argument, where the release paths pass the
			// selected hero ID.
			UserDataManager.UpdateCrew(add_ucd, 0);
		}
	}

	// チュートリアルのボタンと状態管理用
	public GameObject GetTutorialSetOkBtn()
	{
		// Gives the tutorial the OK button object without changing the pending action.
		return m_ok_button.gameObject;
	}

	public GameObject GetTutorialReinforceOkBtn()
	{
		// Calling this also swaps the pending action for TutorialCrewUpgrade, replacing whatever
		// the last Open set.
		OKButtonEvent = TutorialCrewUpgrade;
		return m_ok_button.gameObject;
	}

	void TutorialCrewUpgrade()
	{
		Debug.LogWarning ("!@WOOOOOOOOOOOOT");
		long crew_id = CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID ;
		if( UserDataManager.Crews.ContainsKey(crew_id) )
		{
			// Consumes 0 Food but still sends the real upgrade request and handles its reply
			// through CallbackReinforce.
			ResourceConsumeManager.Consume( ConsumeType.Food, 0, (bool is_success) =>
			{
				if( is_success ){
				CrewSettingWindow.Instance.HeroPart.SetEff(true);
				CrewSettingWindow.Instance.CrewPart.SetEff(true);
				string hoge = Localization.Get("CREW_SET_REINFORCE_COMPLETE") ;
					SingletonBase<UIInstantMessage>.Instance.Add(
						string.Format(hoge,UserDataManager.Crews[crew_id].name)
					);
				}
			}, true, GameUpgradeUserCrewRequest.Create(crew_id), CallbackReinforce);
		}
		// Cleared even when the crew is missing from the cache and nothing was sent.
		OKButtonEvent = null;
	}

	public void OpenReinforceTutorial( long user_crew_id )
	{
		// Unlike the other openers, the content is set before Open and SetContentArea is not
		// called, so the area keeps its previous size.
		ReinforceContentTutorial ( user_crew_id );
		Open( OpenType.RIGHT );
		// After the tutorial hook, OK runs the normal reinforce path unless
		// GetTutorialReinforceOkBtn replaces it with TutorialCrewUpgrade.
		OKButtonEvent = OnReinforceHeroesCrew;
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
	}


	private void ReinforceContentTutorial( long user_crew_id )
	{
		CrewWork crewWork = new CrewWork ( user_crew_id );

		SetTitle		( Localization.Get("CREW_SET_REINFORCE_CONFIRM") );

		string reinforce_text = Localization.Get ("CREW_SET_REINFORCE_TEXT");
		string text_format = string.Format (reinforce_text, crewWork.Name);
		SetText (text_format);

		string reinforce_cost = Localization.Get ("CREW_SET_REINFORCE_COST");
		int cost_num = 0;

		// Formats a fixed 0 as the cost label and hides the campaign widget, matching the
		// zero-Food tutorial upgrade.
		string format = string.Format(reinforce_cost,cost_num);
		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle (format);
	}

}
