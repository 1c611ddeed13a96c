/*
 * A dialog opened from chat that shows another player's name, rank, level and hero icon, with
 * buttons to send a friend request, visit, or blacklist them. CreateAndOpen builds the prefab,
 * calls Setup, then opens the window. Setup fills the labels, disables the request button when a
 * request is already pending and builds the icon. The connector passed in is kept for the friend
 * request and visit calls. Closing the window destroys it.
 */
using UnityEngine;
using System;

public class ChatFriendWindow : WindowContentBase
{
	[SerializeField]
	private UIEventListener m_request_button = null;
	[SerializeField]
	private UIEventListener m_visit_button = null;
	[SerializeField]
	private UIEventListener m_bracklist_button = null;

	[SerializeField]
	private UILabel m_friend_name = null;
	[SerializeField]
	private UILabel m_rank_num = null;
	[SerializeField]
	private UILabel m_level_num = null;

	[SerializeField]
	private Transform m_icon_root = null;

	[SerializeField]
	private UISprite m_bg = null;

	private SvFriendProfileData m_friend_data = null;
	private ConnectBase m_Connector = null;

	protected override void Awake()
	{
		base.Awake();

		// Handlers are wired in Awake, before CreateAndOpen calls Setup.
		m_request_button.onClick = OnClicked_Request;
		m_visit_button.onClick = OnClicked_Visit;
		m_bracklist_button.onClick = OnClicked_BlackList;
	}

	/// <summary>
	/// ウィンドウを生成して開く.
	/// </summary>
	/// <returns></returns>
	public static ChatFriendWindow CreateAndOpen(SvFriendProfileData friend_data, ConnectBase conn)
	{
		var window = WindowBase.Create<ChatFriendWindow>( "Assets/Resources/Prefabs/Interfaces/Sim/chat_friend_window.prefab", PANEL_TYPE.UI_DIALOG, sideOverwrite:UIAnchor.Side.Center );

		window.Setup( friend_data, conn );

		window.Open();

		return window;
	}

	/// <summary>
	/// 設定.
	/// </summary>
	/// <param name="friend_data"></param>
	/// <param name="conn"></param>
	public void Setup(SvFriendProfileData friend_data, ConnectBase conn)
	{
		m_friend_data = friend_data;
		m_Connector = conn;

		m_friend_name.text = m_friend_data.name;
		var rank_num = m_friend_data.rank;
		// A rank of 0 or below shows the localized out-of-rank text instead of the number, e.g. 0
		// shows that text and 12 shows "12".
		m_rank_num.text = rank_num <= 0 ? Localization.Get("RESULT_PVP_RANK_OUTSIDE") : rank_num.ToString();
		m_level_num.text = m_friend_data.level.ToString();

		((UnityEngine.Component)m_request_button).GetComponent<UIButton>().isEnabled = !(m_friend_data.status == (int)SvFriend.Status.REQUEST);

		SetIcon();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// Destroys the window once it closes, so each CreateAndOpen builds a new instance.
		DestroyWindow();
	}

	/// <summary>
	/// アイコンのセット.
	/// </summary>
	private void SetIcon()
	{
		// The icon is built at runtime and then reparented under m_icon_root, with its depth set
		// from m_bg.
		var hero_icon = HeroIcon.Create();
		hero_icon.SetFriendHero(m_friend_data, false);
		hero_icon.SetActiveHeroFrame(true);

		SetIconParent(hero_icon);
	}

	/// <summary>
	/// アイコンの親を設定する.
	/// </summary>
	/// <param name="icon"></param>
	private void SetIconParent(IconBase icon)
	{
		// Local position and scale are reset after reparenting, so the icon sits at the root's
		// origin at unit scale.
		icon.gameObject.transform.parent = m_icon_root;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;
		icon.SetDepth(m_bg);
	}

	/// <summary>
	/// リクエストボタン押下.
	/// </summary>
	/// <param name="obj"></param>
	private void OnClicked_Request(GameObject obj)
	{
        // Sends the request tagged as coming from chat; the reply goes to CallbackRequestFriend.
        FriendUtil.CreateRequestFriend( m_Connector, CallbackRequestFriend )
				.SendRequest( m_friend_data.user_id, (int)SvFriend.Via.CHAT );

	}

	/// <summary>
	/// 訪問ボタン押下.
	/// </summary>
	/// <param name="obj"></param>
	private void OnClicked_Visit(GameObject obj)
	{
		FriendUtil.VisitFriend( m_friend_data, m_Connector );
	}

	/// <summary>
	/// リクエスト処理後のコールバック.
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackRequestFriend(bool success, ServerWebResponse response)
	{
		// A failed request opens nothing; after success a completion dialog opens, and any reply
		// to it closes this window.
		if( success == false )
			return;
		Action<WindowResponse.Reply> callback = 
			(reply) => 
			{
				Close();
			};
		FriendUtil.OpenRequestedCompleteDialog( m_friend_data.name, null, callback );
	}

	/// <summary>
	/// ブラックリスト登録ボタン押下.
	/// </summary>
	/// <param name="obj"></param>
	private void OnClicked_BlackList(GameObject obj)
	{
		Action<WindowResponse.Reply> callback = 
			(reply) => 
			{
				// Only a confirmed blacklist closes the window; any other reply leaves it open.
				if( reply == WindowResponse.Reply.CONFIRM_OK )
					Close();
			};
		ChatViewController.Instance.OpenConfirmBlackListDialog( m_friend_data, null, callback );
	}
}
