/*
 * Offers the same public members as ChatCommData but fills its state from generated sample data.
 * Each request sets the fields at once, then starts a coroutine that calls the caller's delegate
 * with true one frame later, so callers still get the reply after the call returns. Message uids
 * come from a static counter shared by all instances. Generated messages mix plain text with hero
 * and quest entries chosen at random.
 */
using System;
using UnityEngine;
using System.Collections;


// ChatCommData の疑似クラス.
public class ChatDummyCommData : MonoBehaviour
{
	private string m_AuthKey = null;
	private SSvChatRoom[] m_RoomList = null;
	private SSvChatMessage[] m_MessageList = null;
	private SSvChatGroupRoom[] m_GroupRoomList = null;
	private int[] m_BlackList = null;
	private int m_Interval = 0;
	private string m_ResponseMessage = null;

	private ConnectBase m_Connector = null;

	private int m_ErrorResCode = 0;

	/// <summary>
	/// Counter for generated sample users; each normal message increments it, giving names such as
	/// USER_00001, then USER_00002.
	/// </summary>
	private int user = 0;

	public string AuthKey		{ get{ return m_AuthKey; } }
	public SSvChatRoom[] RoomList	{ get{ return m_RoomList; } }
	public SSvChatMessage[] MessageList	{ get{ return m_MessageList; } }
	public SSvChatGroupRoom[] GroupRoomList	{ get{ return m_GroupRoomList; } }
	public int[] BlackList		{ get{ return m_BlackList; } }
	public int Interval			{ get{ return m_Interval; } }
	// ChatRequestの返答が"Error"の場合の表示文字列.
	public string ResponseMessage{ get{ return m_ResponseMessage; } }
	public int ErrorResCode { get { return m_ErrorResCode; } }

	// ChatRequestのサーバーエラー発生時に呼びたい処理.
	public System.Action ErrorDelegate { get; set; }
	// 認証エラーなどサーバーエラー発生時に呼びたい処理.
	public System.Action FatalErrorDelegate { get; set; }



	void Start ()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		m_AuthKey = string.Empty;
		m_RoomList = null;
		m_MessageList = null;
		m_GroupRoomList = null;
		m_BlackList = null;
		m_Interval = 0;
	}

	/// <summary>
	/// エントリーリクエスト.
	/// </summary>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestEntry(System.Action<bool> delg)
	{
		// Fixed key, readable afterwards through AuthKey.
		m_AuthKey = "ChatDummy";
		StartCoroutine( WaitOneFrame(delg) );
		return true;
	}

	/// <summary>
	/// チャット開始時リクエスト.
	/// </summary>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestChatStart(System.Action<bool> delg)
	{
		m_RoomList = CreateRoomList();
		// An empty array rather than null, so callers can iterate it.
		m_BlackList = new int[0];
		StartCoroutine( WaitOneFrame(delg) );
		return true;
	}

	private SSvChatRoom[] CreateRoomList() {

		// Four fixed rooms; the system room is the only one that leaves say at its default.
		SSvChatRoom[] roomList = new SSvChatRoom[4]; 

        roomList[0] = new SSvChatRoom() {
			cat = ChatCategoryName.SYSTEM,
			name = "システム",
		};

        roomList[1] = new SSvChatRoom() {
			cat = ChatCategoryName.ALL,
			name = "ワールド",
			say = 1,
		};
        roomList[2] = new SSvChatRoom() {
			cat = ChatCategoryName.ALLIANCE,
			name = "勢力",
			say = 1,
		};

        // Uses a literal category string that is not among the ChatCategoryName values.
        roomList[3] = new SSvChatRoom() { cat = "wb",   name = "初心者",     say = 1, };

		return roomList;
	}

	/// <summary>
	/// チャットリクエスト.
	/// </summary>
	/// <param name="message"></param>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestChat(string category, int channel, string message, string whisper, System.Action<bool> delg)
	{
		// An empty message acts as a fetch and returns 0 to 2 random messages, because integer
		// Random.Range excludes its upper bound. A non-empty message comes back as the player's
		// own single message.
		if( string.IsNullOrEmpty(message) )
		{
			m_MessageList = CreateMessageList( UnityEngine.Random.Range(0, 3) );
		}
		else
		{
			var res = new SSvChatMessage();

			// Tagged with the same string as ChatDef.CATEGORY_DEFAULT.
			res.cat = "wg";
			res.uid = NextUID();
			res.user_id = UserDataManager.UserID;
			res.user = UserDataManager.Param.name;
			res.msg = message;
			res.world_id = 0;

			m_MessageList = new SSvChatMessage[]{res};
		}

		// Every dummy chat reply reports an interval of 2.
		m_Interval = 2;

		StartCoroutine( WaitOneFrame(delg) );
		return true;
	}

	private SSvChatMessage[] CreateMessageList( int count )
	{
		SSvChatMessage[] list = new SSvChatMessage[count];
		for( int i = 0; i < count; ++i )
		{
			SSvChatMessage mess = null;

			// Even rolls (0, 2, 4, 6, 8) give a normal message half the time; the rest splits
			// evenly between hero and quest messages, about a quarter each.
			int r = UnityEngine.Random.Range(0, 10);

			if(r % 2 == 0) mess = CreateNormalMessage();
			else
			{
				r = UnityEngine.Random.Range(0, 10);
				if(r % 2 == 0) mess = CreateHeroMessage();
				else mess = CreateQuestMessage();
			}

			list[i] = mess;
		}

		return list;
	}
	private SSvChatMessage CreateNormalMessage()
	{
		var res = new SSvChatMessage();

		int r = UnityEngine.Random.Range(0, 10);
		// One roll picks both category and text: even gives the all-chat sample, odd the channel
		// sample.
		res.cat = (r % 2 == 0) ? ChatCategoryName.ALL : ChatCategoryName.CHANNEL;
		res.uid = NextUID();
		res.user_id = ++user;
		res.user = string.Format("USER_{0:00000}", user);
		res.msg = (r % 2 == 0) ? "全体チャットメッセージテスト" : "チャンネルメッセージテスト";
		res.world_id = 0;
		return res;
	}
	private SSvChatMessage CreateHeroMessage()
	{
		var res = new SSvChatMessage();

		res.cat = ChatCategoryName.CHANNEL;
		res.uid = NextUID();
		res.user_id = 0;
		res.user = "DUMMY";
		res.msg = "${h:test_user:10100020_3_1_5_0}$";
		res.world_id = 0;
		return res;
	}
	private SSvChatMessage CreateQuestMessage()
	{
		var res = new SSvChatMessage();

		res.cat = ChatCategoryName.CHANNEL;
		res.uid = NextUID();
		res.user_id = 0;
		res.user = "DUMMY";
		res.msg = "${q:test_user:101}$";
		res.world_id = 0;
		return res;
	}

	private IEnumerator WaitOneFrame(System.Action<bool> delg)
	{
		// yield return null resumes on the next frame, so the delegate always runs after the
		// request method has returned.
		yield return null;
		if( delg != null ) delg( true );
	}

	/// <summary>
	/// Static, so uids keep rising across instances and are not reset by Initialize; the first uid
	/// is 1.
	/// </summary>
	private static long s_uid = 0;
	private static long NextUID()
	{
		return ++s_uid;
	}

	/// <summary>
	/// 報告処理.
	/// </summary>
	/// <param name="uid"></param>
	/// <param name="delg"></param>
	public bool RequestUnfairReport(long uid, System.Action<bool> delg)
	{
		// The uid is not used; this only reports success on the next frame.
		StartCoroutine( WaitOneFrame(delg) );
		return true;
	}

	/// <summary>
	/// グループチャット部屋一覧リクエスト.
	/// </summary>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestGroupRoomList(System.Action<bool> delg)
	{
		// Produces 100 rooms with chan 0 to 99, each titled dummy_room with 10 users.
		m_GroupRoomList = CreateGropuRoomList( 100 );
		StartCoroutine( WaitOneFrame(delg) );
		return true;
	}

	private SSvChatGroupRoom[] CreateGropuRoomList( int count )
	{
		SSvChatGroupRoom[] list = new SSvChatGroupRoom[ count ];
		for ( int i = 0; i < count; i++ )
		{
			var l = new SSvChatGroupRoom();
			l.title = "dummy_room";
			l.chan = i;
			l.user_num = 10;
			list[i] = l;
		}

		return list;
	}

	/// <summary>
	/// グループチャット作成リクエスト.
	/// </summary>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestGroupRoomCreate(int channel, string title, string password, System.Action<bool> delg)
	{
		// Goes to the server through m_Connector when one is set; it is never assigned here, so
		// otherwise this answers with sample rooms like the other requests.
		if( m_Connector == null )
		{
			m_GroupRoomList = CreateGropuRoomList( 100 );
			m_ResponseMessage = string.Empty;
			StartCoroutine( WaitOneFrame(delg) );
			return true;
		}
		// The name strings passed to the two handler factories are not read by them.
		return RequestComm( ChatGroupRoomCreateRequest.Create( channel, title, password ), (bool success, ServerWebResponse response) => {
			ChatGroupRoomCreateResponse res = response as ChatGroupRoomCreateResponse;
			m_GroupRoomList = res.group_room_array;
			m_ResponseMessage = string.Empty;

			if( delg != null )
				delg( success );			
		}, errmsgHandler: _ChatErrorDelegate("ChatGroupRoomCreate"), errmsgHandlerFatal: _ChatFatalErrorDelegate("ChatGroupRoomCreate"));
	}

	/// <summary>
	/// グループチャットに参加リクエスト.
	/// </summary>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestGroupRoomJoin(int channel, string password, System.Action<bool> delg)
	{
		// Channel and password are ignored; this only reports success on the next frame.
		StartCoroutine( WaitOneFrame(delg) );
		return true;
	}

	/// <summary>
	/// サーバー通信リクエスト.
	/// </summary>
	/// <param name="reqFunc"></param>
	/// <param name="procDelg"></param>
	/// <param name="errmsgHandler"></param>
	/// <param name="errmsgHandlerFatal"></param>
	/// <returns></returns>
	private bool RequestComm(ServerWebRequestFunctions reqFunc, Action<bool, ServerWebResponse> procDelg, ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
	{
		var ret = m_Connector.Request( reqFunc, procDelg, false, false, errmsgHandler, errmsgHandlerFatal );
		if( ret )
		{
			// ErrorResCode is not touched here.
			m_ResponseMessage = string.Empty;
		}

		return ret;
	}

	ServerWebAccessManager.ErrorMessageHandler _ChatErrorDelegate(string name)
	{
		// Lazily builds one handler kept in a static field and shared by all instances; it accepts
		// any error without recording a code.
		if(__ChatErrorDelegate == null)
		{
			__ChatErrorDelegate = new ServerWebAccessManager.ErrorMessageHandler(
				response => {
					return true;
				});
		}
		return __ChatErrorDelegate;
	}

	ServerWebAccessManager.ErrorMessageHandler _ChatFatalErrorDelegate(string name)
	{
		// Builds a new handler on each call that captures this instance, so the FatalErrorDelegate
		// of the right object runs.
		return new ServerWebAccessManager.ErrorMessageHandler(
			response => {
				if(FatalErrorDelegate != null)
					FatalErrorDelegate();
				return true;
			});
	}

	private static ServerWebAccessManager.ErrorMessageHandler __ChatErrorDelegate;
}
