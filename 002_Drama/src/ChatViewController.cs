/*
 * Drives the chat UI and keeps the selected category and channel in static fields shared by every
 * instance. Load defaults the category to "wg". When no channel is chosen yet and ChatManager is
 * enabled, it picks a random channel and starts a join coroutine. That coroutine waits for the
 * group room list, then joins the room if ChatManager reports it created, or asks to create it. A
 * successful join or create goes through EnterGroupRoom, which stores the selection, runs the
 * caller's callback and hands the selection to ChatManager. Message filtering combines
 * ChatManager's black list with the room table built in the static constructor, and friend dialogs
 * use a profile cache before asking the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using SGNetwork;
using LinqWrapper;


/// <summary>
/// チャットのビューを制御するクラス
/// </summary>
public class ChatViewController : MonoBehaviour {

	/// <summary>
	/// Indexed by InstatiateCell; the index must lie within this array.
	/// </summary>
	[SerializeField] private GameObject[] m_cell_prefabs;


	/// <summary>
	/// 現在選んでいるカテゴリー
	/// </summary>
	static public string SelectCategory {
		get { return s_select_category; }
	}
	/// <summary>
	/// Null until Load, ChangeCategory or EnterGroupRoom sets it.
	/// </summary>
	static private string s_select_category = null;

	/// <summary>
	/// 現在選んでいるチャンネル
	/// </summary>
	static public int SelectChannel {
		get { return s_select_channel; }
	}
	/// <summary>
	/// -1 means no channel has been chosen yet; Load auto-joins only in that case.
	/// </summary>
	static private int s_select_channel = -1;

	/// <summary>
	/// Set by the most recent Awake; static accessors such as IsOpenWindow go through it and need a
	/// live instance.
	/// </summary>
	public static ChatViewController Instance { get; private set; }


	/// <summary>
	/// カテゴリを変更
	/// </summary>
	/// <param name="category">Category.</param>
	static public void ChangeCategory(string category)
	{
		s_select_category = category;
	}


	/// <summary>
	/// メッセージの表示判定
	/// </summary>
	/// <returns><c>true</c> if this instance is disp ok the specified msg; otherwise, <c>false</c>.</returns>
	/// <param name="msg">Message.</param>
	static public bool IsDispOK(SSvChatMessage msg)
	{
		// ブラックリストにいるなら表示さえしない
		if (SingletonBase<ChatManager>.Instance.BlackList.Contains(msg.user_id))
		{
			return false;
		}

		// A category missing from the room table gives null, and then no message is shown.
		var define = GetChatRoomData(SelectCategory);

		return define != null && define.IsDispOK(msg.cat);
	}


	/// <summary>
	/// ルーム定義を全て取得
	/// </summary>
	/// <returns>The chat room define all.</returns>
	static public ChatRoomData[] GetChatRoomDataAll()
	{
		return s_room_defines.Values.ToArray();
	}


	/// <summary>
	/// ルームの定義を取得
	/// </summary>
	/// <returns>The chat room define.</returns>
	/// <param name="cat">Cat.</param>
	static public ChatRoomData GetChatRoomData(string cat)
	{
		// Keys not in the table give null instead of throwing.
		if (!s_room_defines.ContainsKey(cat))
		{
			return null;
		}

		return s_room_defines[cat];
	}


	/// <summary>
	/// 開いているかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is open window; otherwise, <c>false</c>.</value>
	public bool m_open_window { get; private set; }
	static public bool IsOpenWindow { get { return Instance.m_open_window; } }



	private ConnectBase m_Connector = new ConnectBase();



	void Awake()
	{
		Instance = this;
	}


	void OnDestroy()
	{
		if (SingletonBase<ChatManager>.Instance != null)
		{
			SingletonBase<ChatManager>.Instance.OnMessageUpdated = null;
			// On teardown the manager is detached from this view and put back in background mode,
			// undoing what Load set.
			SingletonBase<ChatManager>.Instance.IsBackGroundMode = true;
		}
	}


	void OnAppicationQuit()
	{
	}


	/// <summary>
	/// ロード
	/// </summary>
	public void Load()
	{
		if (s_select_category == null)
		{
			s_select_category = "wg";
		}

		// ChooseChannel sets s_select_channel to 0 or more, and the static field outlives this
		// instance, so this random choice and join happen once unless the value is reset to -1.
		if (SelectChannel == -1 &&
			SingletonBase<ChatManager>.Instance.Enable)
		{
			// マイチャンネルが決まっていないなら参加を求める
			ChooseChannel();

			JoinGroupRoom(SelectChannel);
		}

		// Load must run before Init, because Init calls Setup on the object cached here.
		m_one_line_message = SimMain.GetSimMain().GetSimUI.m_sim_main_ui.ChatOneLineMessage;

		SingletonBase<ChatManager>.Instance.IsBackGroundMode = false;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		m_open_window = false;

		m_one_line_message.Setup();
	}


	/// <summary>
	/// チャットを開く
	/// </summary>
	/// <returns></returns>
	public ChatLogWindow OpenChatLogWindow()
	{
		m_open_window = true;

		var wnd = ChatLogWindow.CreateAndOpen();

		// 閉じた時はイベント通知
		wnd.m_window.CloseButtonDelegate = (obj) => {
			// Closing clears the flag and refreshes the one-line message, as Init does.
			m_open_window = false;

			m_one_line_message.Setup();
		};

		return wnd;
	}


	/// <summary>
	/// セル生成を依頼
	/// </summary>
	/// <returns>The instatiate cell.</returns>
	public GameObject InstatiateCell(int index)
	{
		// Uses the prefabs of the current Instance, which may not be this object.
		return Instantiate(Instance.m_cell_prefabs[index]) as GameObject;
	}



	/// <summary>
	/// チャットメッセージを投稿
	/// </summary>
	/// <param name="message">Message.</param>
	public void SubmitMessage(string message)
	{
		int channel = 0;
		// Only the channel category sends the selected channel number; every other category sends
		// 0.
		if (SelectCategory == ChatCategoryName.CHANNEL)
		{
			channel = SelectChannel;
		}

		SingletonBase<ChatManager>.Instance.SubmitMessage(SelectCategory, channel, message, 0, 0);
	}



	/// <summary>
	/// グループに入るリクエスト
	/// </summary>
	/// <param name="chan"></param>
	public void JoinGroupRoom(int chan, System.Action delg = null)
	{
		StopCoroutine(_JoinGroupRoom(chan, delg));
		StartCoroutine(_JoinGroupRoom(chan, delg));
	}


	private IEnumerator _JoinGroupRoom(int chan, System.Action delg)
	{
		// グループルームのリストの取得を待つ
		while (SingletonBase<ChatManager>.Instance.GroupRoomList.Count < 1)
		{
			// Checks once per frame until ChatManager holds at least one group room, so an empty
			// list holds the join back until one arrives.
			yield return null;
		}


		// Joining or creating is decided by whether ChatManager reports the room for this channel
		// as already created.
		if (SingletonBase<ChatManager>.Instance.IsCreatedGroupRomm(chan))
		{
			// 作成済みなら参加をリクエスト
			RequestGroupRoomJoin(chan, delg);
		}
		else
		{
			// まだ作られていないのなら作成をリクエスト
			RequestGroupRoomCreate(chan, delg);
		}
	}


	/// <summary>
	/// 指定時間待ってから入り直す
	/// </summary>
	/// <param name="chan"></param>
	/// <param name="wait"></param>
	private void RetryJoinGroupRoom(int chan, System.Action delg, float wait = 1.0f)
	{
		StopCoroutine(_RetryJoinGroupRoom(chan, delg, wait));
		StartCoroutine(_RetryJoinGroupRoom(chan, delg, wait));
	}


	/// <summary>
	/// 時間が来たら入り直す
	/// </summary>
	/// <param name="chan"></param>
	/// <param name="wait"></param>
	/// <returns></returns>
	private IEnumerator _RetryJoinGroupRoom(int chan, System.Action delg, float wait)
	{
		yield return new WaitForSeconds(wait);

		JoinGroupRoom(chan, delg);
	}


	/// <summary>
	/// 参加リクエスト
	/// </summary>
	/// <param name="chan"></param>
	private void RequestGroupRoomJoin(int chan, System.Action delg)
	{
		// A failed join is not retried here; only success enters the room and runs delg.
		SingletonBase<ChatManager>.Instance.RequestGroupRoomJoin(chan, string.Empty, (is_success) => {

			if (is_success)
			{
				// 参加成功したので
				EnterGroupRoom(ChatCategoryName.CHANNEL, chan, delg);
			}

		} );
	}


	/// <summary>
	/// グループルームの作成をリクエスト
	/// </summary>
	/// <param name="chan"></param>
	private void RequestGroupRoomCreate(int chan, System.Action delg)
	{
		// The room title is the channel's display text from ChatUtil.
		SingletonBase<ChatManager>.Instance.RequestGroupRoomCreate(chan, ChatUtil.GetChannelText(chan), string.Empty,
		(is_success) =>
		{
			if (is_success)
			{
				// 成功したので
				EnterGroupRoom(ChatCategoryName.CHANNEL, chan, delg);
			}
			else if (SingletonBase<ChatManager>.Instance.ErrorResCode == 1803)
			{
				// 名前が競合しているので、修正
				SingletonBase<ChatManager>.Instance.GetGroupRoom(chan).title = ChatUtil.GetChannelText(chan);

				// The local room title is reset to the channel text, and after one second the
				// whole join runs again, which checks once more whether the room exists. Any other
				// failure ends the attempt.
				RetryJoinGroupRoom(chan, delg, 1.0f);
			}
		} );
	}


	/// <summary>
	/// 部屋に入る
	/// </summary>
	/// <param name="chan"></param>
	private void EnterGroupRoom(string cat, int chan, System.Action delg)
	{
		// The selection is stored before delg runs, so the callback already sees the new category
		// and channel.
		s_select_category = cat;
		s_select_channel = chan;

		if (delg != null)
		{
			delg();
		}

		SingletonBase<ChatManager>.Instance.SetCategoryAndChannel(SelectCategory, SelectChannel);
	}




	/// <summary>
	/// フレンドのダイアログを開く
	/// </summary>
	/// <param name="user_id"></param>
	public void OpenFriendDialog(int user_id)
	{
		// Non-positive ids and the player's own id open nothing.
		if (user_id <= 0) return;
		if (user_id == UserDataManager.UserID) return;

		// A cached profile opens the dialog at once; otherwise the dialog opens from
		// CallbackGetProfile after the server replies.
		if (s_user_cache.Has(user_id))
		{
			ChatFriendWindow.CreateAndOpen(s_user_cache.GetSvFriendProfileData(user_id), m_Connector);
		}
		else
		{
			GetProfileRequest(user_id);
		}
	}


	/// <summary>
	/// プロフィールの取得をリクエスト
	/// </summary>
	/// <param name="user_id"></param>
	private void GetProfileRequest(int user_id)
	{
		m_Connector.Request(GameGetProfileRequest.Create(user_id), CallbackGetProfile, false);
	}


	/// <summary>
	/// プロフィール受信
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackGetProfile(bool success, ServerWebResponse response)
	{
		if (success)
		{
			var pdat = ((GameGetProfileResponse)response).user;
			// Caching the profile lets a later tap on the same user skip the request.
			s_user_cache.Add(pdat.user_id, pdat);

			// プロフィールが取れたので、ダイアログを開く
			ChatFriendWindow.CreateAndOpen(pdat, m_Connector);
		}
	}


	/// <summary>
	/// ブラックリストに入れるかどうかのダイアログを開く
	/// </summary>
	/// <param name="friend_data"></param>
	public void OpenConfirmBlackListDialog(SvFriendProfileData friend_data, System.Action opened = null, System.Action<WindowResponse.Reply> closed = null)
	{
		var e = new UIDialogData(
			null,
			string.Format("{0}さん\r\nの発言を非表示にしますか?", friend_data.name),
			DialogBase.Type.Confirm,
			Localization.Get("FRIEND_RELEASE_DIALOG_OK_BTN"),
			null);

		// OKが押されたらブラックリストに登録
		closed += ((reply) => {

			// This handler is appended to the caller's closed delegate, so the caller's handler
			// runs first and this one after it.
			if (reply == WindowResponse.Reply.OK)
			{
				AddBlackList(friend_data.user_id);
			}

		});

		DialogMessage.Open(e, opened, closed);
	}


	/// <summary>
	/// 無視登録リクエスト
	/// </summary>
	/// <param name="user_id"></param>
	private void AddBlackList(int user_id)
	{
		// ブラックリストに登録しておく
		SingletonBase<ChatManager>.Instance.BlackList.Add(user_id);

		// 更新
		SingletonBase<ChatManager>.Instance.OnMessageUpdated();
	}


	/// <summary>
	/// マイチャンネルを決める
	/// </summary>
	static void ChooseChannel()
	{
		// チャンネルの範囲を取得する
		var svdat = BaseDataManager.GetSvChatData();
		// Without server chat data the range falls back to 20. Integer Random.Range excludes its
		// upper bound, so the result runs from 0 to num_chan - 1, for example 0 to 19.
		int num_chan = svdat == null ? 20 : svdat.channel_range;

		s_select_channel = UnityEngine.Random.Range(0, num_chan);
	}


	static void LoadChannel()
	{
		// Gives 0 when no channel has been saved.
		s_select_channel = SystemFunction.LoadLocalInt("chat_channel_key", 0);
	}

	/// <summary>
	/// Mathf.Max stores at least 0, so an unchosen -1 is saved as 0.
	/// </summary>
	static void SaveChannel()
	{
		// 初期値も含めて保存しておかないと、相手がセットし直してくるので
		SystemFunction.SaveLocalInt("chat_channel_key", Mathf.Max(SelectChannel, 0));
	}


	private ChatOneLineMessage m_one_line_message;
	private static Dictionary<string, ChatRoomData> s_room_defines;
	private static ChatUserCasheHolder s_user_cache = new ChatUserCasheHolder(30);


	/// <summary>
	/// The room table is keyed by category name, and every room lists SYSTEM among its display
	/// categories. SYSTEM has tab_index -1, CHANNEL sets no tab_index, and CHANNEL also shows ALL
	/// messages.
	/// </summary>
	static ChatViewController()
	{
		// 出力対象を明記
		s_room_defines = new Dictionary<string, ChatRoomData>()
		{
			{ ChatCategoryName.SYSTEM, new ChatRoomData() {
				name_key = string.Empty,
				tab_index = -1,
				color = ColorType.InstMessage_Accept,
				disp_cats = new[]{
					ChatCategoryName.SYSTEM,
				}
			}},
			{ ChatCategoryName.CHANNEL, new ChatRoomData() {
				cat_type = ChatCategory.Channel,
				name_key = "CHAT_CHANNEL_TAB",
				color = ColorType.Chat_All,
				disp_cats = new[]{
					ChatCategoryName.SYSTEM,
					ChatCategoryName.CHANNEL,
					ChatCategoryName.ALL,
				}
			}},
			{ ChatCategoryName.ALL, new ChatRoomData() {
				cat_type = ChatCategory.All,
				name_key = "CHAT_ALL_TAB",
				tab_index = 1,
				color = ColorType.Chat_All,
				disp_cats = new[]{
					ChatCategoryName.SYSTEM,
					ChatCategoryName.ALL,
				}
			}},
			{ ChatCategoryName.ALLIANCE, new ChatRoomData() {
				cat_type = ChatCategory.Alliance,
				name_key = "CHAT_ALLIANCE_TAB",
				tab_index = 2,
				color = ColorType.Chat_Alliance,
				disp_cats = new[]{
					ChatCategoryName.SYSTEM,
					ChatCategoryName.ALLIANCE,
				}
			}},
		};
	}

}
