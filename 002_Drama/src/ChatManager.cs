/*
 * Keeps the in-game chat running as a per-frame state machine: Update runs the current step held
 * in m_Proc, and each step starts a request on the ChatCommData component, parks on an empty wait
 * step, and picks the next step in that request's callback. A successful pass goes from the entry
 * key (GetKey) to ChatStart, then the group room list, then repeated GetMessage polling. Failed
 * steps are re-run later through the ChangeFuncTimer coroutine. Errors trigger retries and, past
 * m_RetryMax, a delayed Init. Posts, whispers and queued timeline lines wait in the m_Send* fields
 * until the next poll sends them. Received messages are merged into capped lists that the UI reads
 * through properties and update delegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// チャット管理.
/// </summary>
public class ChatManager : SingletonBase<ChatManager>
{
	/// <summary>
	/// ユニフェア通報管理用.
	/// </summary>
	public class UnfairReportItem
	{
		/// <summary>
		/// 通報対象のメッセージUID.
		/// </summary>
		public long uid;
		/// <summary>
		/// メッセージ削除ハンドラ.
		/// </summary>
		public System.Action<long> callback;
	}

	/// <summary>
	/// 通信間隔(最短).
	/// </summary>
	public float m_CommIntervalMin = 1.0f;
	/// <summary>
	/// 通信間隔(通常).
	/// </summary>
	public float m_CommIntervalNormal = 20.0f;
	/// <summary>
	/// 通信間隔(バックグラウンド).
	/// </summary>
	public float m_CommIntervalBackGround = 60.0f;
	/// <summary>
	/// 通信間隔(いじっていない).
	/// </summary>
	public float m_CommIntervalIdle = 60.0f;
	/// <summary>
	/// 通信間隔(リトライ時).
	/// </summary>
	public float m_CommIntervalRetry = 5.0f;
	/// <summary>
	/// 通信間隔(リコネクト時).
	/// </summary>
	public float m_CommIntervalReConnect = 20.0f;
	/// <summary>
	/// 放置判定開始までの時間.
	/// </summary>
	public float m_IdleThreshold = 60.0f;
	/// <summary>
	/// メッセージ保持上限.
	/// </summary>
	public int m_MessageCapacity = 60;

	/// <summary>
	/// リトライ最大回数.
	/// </summary>
	public int m_RetryMax = 3;

	/// <summary>
	/// 現状態.
	/// </summary>
	ConnectState m_ConnState;

	/// <summary>
	/// プロセス.
	/// </summary>
	Procedure m_Proc;

	/// <summary>
	/// ゲーム内チャット通信データ.
	/// </summary>
	ChatCommData m_Comm;

	/// <summary>
	/// 最終アクセス時間.
	/// </summary>
	float m_LastAccessTime;

	/// <summary>
	/// 有効フラグ.
	/// </summary>
	bool m_Enable;
	/// <summary>
	/// Assigning a changed value schedules Init (false to true) or Uninit (true to false) as the
	/// next step; assigning the current value changes nothing. The setter uses m_Proc, which Start
	/// creates.
	/// </summary>
	public bool Enable
	{
		set
		{
			if (m_Enable != value)
			{
				if (value)
				{
					// 有効に切り替わった.
					m_Proc.Func = Init;
				}
				else
				{
					// 無効に切り替わった.
					m_Proc.Func = Uninit;
				}
			}
			m_Enable = value;
		}
		get { return m_Enable; }
	}

	/// <summary>
	/// 利用可能フラグ.
	/// </summary>
	public bool IsAvaliable { get { return Enable && m_ConnState == ConnectState.ACCEPTING; } }

	/// <summary>
	/// ルームリストのリスナーオブジェクト.
	/// </summary>
	List<SSvChatRoom> m_RoomList;
	public List<SSvChatRoom> RoomList { get { return m_RoomList; } }

	/// <summary>
	/// オリジナルのメッセージリスト.
	/// </summary>
	List<SSvChatMessage> m_MessageList;
	public List<SSvChatMessage> MessageList { get { return m_MessageList; } }

	/// <summary>
	/// 表示用のメッセージリスト.
	/// </summary>
	List<SSvChatMessage> m_PopMessageList;
	/// <summary>
	/// Filled in RequestChat before the capacity trim, so it can hold more entries than
	/// m_MessageList; entries leave it only through RemovePopupMessage or Init.
	/// </summary>
	public List<SSvChatMessage> PopMessageList { get { return m_PopMessageList; } }

	/// <summary>
	/// ユニフェア通報管理用リスト.
	/// </summary>
	List<UnfairReportItem> m_UnfairReportList;

	/// <summary>
	/// グループチャットルーム.
	/// </summary>
	List<SSvChatGroupRoom> m_GroupRoomList;
	public List<SSvChatGroupRoom> GroupRoomList { get { return m_GroupRoomList; } }

	/// <summary>
	/// ブラックリストユーザー.
	/// </summary>
	HashSet<int> m_BlackList;
	/// <summary>
	/// Messages from these user ids are dropped when a response is merged; messages already held
	/// are not removed.
	/// </summary>
	public HashSet<int> BlackList { get { return m_BlackList; } }

	/// <summary>
	/// タイムライン送信待ちキュー.
	/// </summary>
	Queue<ChatTimeLineData> m_TimeLineQueue;

	/// <summary>
	/// メッセージ投稿カテゴリ.
	/// </summary>
	[SerializeField]
    string m_SendCategory = string.Empty;
	/// <summary>
	/// Cleared to empty (and the channel to -1) each time RequestChat gets a request accepted, so a
	/// chosen category applies to one request only.
	/// </summary>
	public string SelectCategory { get { return m_SendCategory; } }

	/// <summary>
	/// メッセージ投稿チャンネル.
	/// </summary>
	[SerializeField]
    int m_SendChannel = -1;
	public int SelectChannel { get { return m_SendChannel; } }

    /// <summary>
	/// 投稿メッセージ.
	/// </summary>
    string m_SendMessage = string.Empty;

    /// <summary>
    /// 投稿ウィスパー.
    /// </summary>
    string m_SendWhisper = string.Empty;

	/// <summary>
	/// バックグラウンドフラグ.
	/// </summary>
	public bool IsBackGroundMode { get; set; }

	/// <summary>
	/// エラーコード.
	/// </summary>
	public int ErrorResCode { get { return m_Comm.ErrorResCode; } }

	/// <summary>
	/// レスポンスメッセージ.
	/// </summary>
	public string ResponseMessage { get { return m_Comm.ResponseMessage; } }

	/// <summary>
	/// 放置判定フラグ.
	/// </summary>
	bool IsIdleMode { get { return FingerGestures.Instance.IdleLength >= m_IdleThreshold; } }

    /// <summary>
	/// 通信間隔.
	/// </summary>
    float CommInterval
    {
        // Checked in this order: a forced fetch wins over background, and background wins over
        // idle.
        get
        {
            if (m_ForceGetMessage)
            {
                return m_CommIntervalMin;
            }
            else if (IsBackGroundMode)
            {
                return m_CommIntervalBackGround;
            }
            else if (IsIdleMode)
            {
                return m_CommIntervalIdle;
            }
            else
            {
                // A server interval of 0 or less falls back to m_CommIntervalNormal; e.g. Interval
                // 0 gives 20 seconds and Interval 5 gives 5 seconds.
                return m_Comm.Interval <= 0 ? m_CommIntervalNormal : m_Comm.Interval;
            }
        }
    }

    /// <summary>
	/// ルーム一覧の更新時デリゲート.
	/// </summary>
    public System.Action OnRoomListUpdated { get; set; }

    /// <summary>
    /// メッセージの更新時デリゲート.
    /// </summary>
    public System.Action OnMessageUpdated { get; set; }

    /// <summary>
    /// 再取得フラグ.
    /// </summary>
	bool m_ForceGetMessage;

	/// <summary>
	/// 以前のメッセージ.
	/// </summary>
	public SSvChatMessage PrevMessage { get; private set; }
	/// <summary>
	/// Returns -1 when nothing has been received, so the uid filter in RequestChat then admits any
	/// message with uid above -1; Init, Uninit and _RemoveCategoryMessage clear PrevMessage to get
	/// that behaviour.
	/// </summary>
	public long PrevUID { get { return PrevMessage != null ? PrevMessage.uid : -1; } }

	/// <summary>
	/// メッセージ送信/更新処理呼び出し中フラグ.
	/// </summary>
	bool m_InRequestChat;

    /// <summary>
	/// リトライ回数.
	/// </summary>
    int m_RetryCount = 0;

	/// <summary>
    /// サイド通信処理のコルーチン.
    /// </summary>
	/// <returns>Enumerator.</returns>
	IEnumerator Start()
	{
		// 通信クラスのデリゲートを登録.
		m_Comm.ErrorDelegate += OnError;
		m_Comm.FatalErrorDelegate += OnFatalError;

		// Created before the waits below so the Enable setter always has a Procedure to assign to;
		// the step stays null, and Update does no chat work, until Enable first becomes true.
		m_Proc = new Procedure(null);

        // ブート処理が完了するまで待つ.
        while (!BootMain.Instance || !BootMain.IsDone)
        {
            yield return null;
        }

        // イントロが完了するまで待つ.
        while (!TutorialManager.Instance || !TutorialManager.IsIntroDone)
        {
            yield return null;
        }

		// チャット機能が使うならここで初めて有効化させる.
		if (GameFunction.IsEnabled(GameFunction.EnableType.CHAT))
		{
			Enable = true;
		}

		// Subscribed only after boot and intro are done, so switch updates that arrive earlier do
		// not reach Enable.
		GameFunction.eventUpdateSvGameFunctionData += data =>
		{
			// スイッチ情報が更新されたら、有効フラグを切り替える.
			Enable = data.enable_chat == 1;
		};
	}

	/// <summary>
    /// フレーム更新処理.
    /// </summary>
    void Update()
	{
		// Runs whichever step the state machine last assigned; the Wait* steps are empty, so
		// frames spent waiting on a response do nothing.
		m_Proc.Execute();
	}

	/// <summary>
	/// 再取得要求.
	/// </summary>
	/// <returns>リクエストを受け付けることができたらtrue.受け付けていなければfalse.</returns>
	public bool RequestReload()
	{
		m_ForceGetMessage = true;
		// Always returns true; the forced flag drops CommInterval to m_CommIntervalMin for the
		// next GetMessage check.
		return true;
	}

	/// <summary>
	/// 投稿カテゴリ,チャンネルを指定.
	/// </summary>
	/// <param name="category">投稿するメッセージのカテゴリ.</param>
	/// <param name="channel">チャンネル.</param>
	public void SetCategoryAndChannel(string category, int channel)
	{
		m_SendCategory = category;
		m_SendChannel = channel;
	}

	/// <summary>
	/// メッセージを投稿.
	/// </summary>
	/// <param name="msg">投稿するメッセージ.</param>
	/// <param name="category">投稿するメッセージのカテゴリ.</param>
	/// <param name="channel">チャンネル.</param>
    /// <param name="whisperWorldID">宛先(秘匿)のワールドID.</param>
    /// <param name="whisperUserID">宛先(秘匿)のユーザーID.</param>
    public void SubmitMessage(string category, int channel, string msg, int whisperWorldID, int whisperUserID)
	{
		SetCategoryAndChannel(category, channel);
		m_SendMessage = msg;
        // A whisper target is built only when both ids are nonzero, e.g. world 3 and user 42 give
        // "w3u42"; otherwise m_SendWhisper keeps what it held, which RequestChat clears after each
        // accepted request.
        if (whisperWorldID != 0 && whisperUserID != 0)
        {
            m_SendWhisper = string.Format("w{0}u{1}", whisperWorldID, whisperUserID);
        }
		// Forcing the minimum interval sends the post within about m_CommIntervalMin seconds of
		// the last access instead of waiting a full poll interval.
		m_ForceGetMessage = true;
	}

	/// <summary>
	/// UIDからインデックス取得.
	/// </summary>
	/// <returns>インデックス.</returns>
	/// <param name="uid">UID.</param>
	public int GetIndex(long uid)
	{
		// Returns -1 when no held message has that uid.
		return m_MessageList.FindIndex(m =>
		{
			return m.uid == uid;
		});
	}

	/// <summary>
	/// ユーザー通報.
	/// </summary>
	/// <param name="uid">対象UID.</param>
	/// <param name="callback">削除した時呼ばれるデリゲート.</param>
	public void UnfairReport(long uid, System.Action<long> callback)
	{
		UnfairReportItem item = m_UnfairReportList.Find(i =>
		{
			return i.uid == uid;
		});

		// A second report for the same uid is ignored, so the first callback registered is the one
		// kept.
		if (item == null)
		{
			m_UnfairReportList.Add(new UnfairReportItem { uid = uid, callback = callback });
		}
	}


	/// <summary>
	/// グループチャットのルーム一覧の取得要求
	/// </summary>
	/// <param name="delg">リクエスト受付完了デリゲート.</param>
	/// <returns>リクエストを受け付けることができたらtrue.受け付けていなければfalse.</returns>
	public bool RequestGroupRoomList(System.Action<bool> delg)
	{
		// Relies on enum order: RETRY, IDLE and AUTHERIZED all compare below ESTABLISH, so
		// requests are refused until ChatStart has succeeded and also while retrying.
		if (m_ConnState < ConnectState.ESTABLISH)
		{
			return false;
		}

		// The return value is whether ChatCommData accepted the request; delg is called later from
		// the response callback with the success flag.
		return m_Comm.RequestGroupRoomList((success) =>
		{
			if (success)
			{
				m_GroupRoomList.Clear();
				foreach (SSvChatGroupRoom val in m_Comm.GroupRoomList)
				{
					m_GroupRoomList.Add(val);
				}
			}

			if (delg != null)
			{
				delg(success);
			}
		});
	}

	/// <summary>
	/// グループチャットルーム作成要求.
	/// </summary>
	/// <param name="channel">チャンネルNo.</param>
	/// <param name="title">ルームのタイトル.</param>
	/// <param name="password">パスワード.</param>
	/// <param name="delg">リクエスト受付完了デリゲート.</param>
	/// <returns>リクエストを受け付けることができたらtrue.受け付けていなければfalse.</returns>
	public bool RequestGroupRoomCreate(int channel, string title, string password, System.Action<bool> delg)
	{
		if (m_ConnState < ConnectState.ESTABLISH)
		{
			return false;
		}

		return m_Comm.RequestGroupRoomCreate(channel, title, password, (success) =>
		{
			if (success)
			{
				m_GroupRoomList.Clear();
				if (m_Comm.GroupRoomList != null)
				{
					foreach (SSvChatGroupRoom val in m_Comm.GroupRoomList)
					{
						m_GroupRoomList.Add(val);
					}
				}
			}

			if (delg != null)
			{
				delg(success);
			}

		});
	}


	/// <summary>
	/// グループチャットルーム入室要求.
	/// </summary>
	/// <param name="channel">ルームの番号.</param>
	/// <param name="password">ルームのパスワード.</param>
	/// <param name="delg">リクエスト受付完了デリゲート.</param>
	/// <param name="anotherRoomDelg">別ルーム入室しているときのデリゲート.</param>
	/// <returns>リクエストを受け付けることができたらtrue.受け付けていなければfalse.</returns>
	public bool RequestGroupRoomJoin(int channel, string password, System.Action<bool> delg, System.Action<int> anotherRoomDelg = null)
	{
		//今の接続状態がチャットルームに入っていないといけない
		if (m_ConnState < ConnectState.ESTABLISH)
		{
			return false;
		}

		// anotherRoomDelg is not passed on; only delg is called, with the response's success flag.
		return m_Comm.RequestGroupRoomJoin(channel, password, (success) =>
		{
			// 通信終了.
			if (delg != null)
			{
				delg(success);
			}
		});
	}


	/// <summary>
	/// チャットルーム情報取得.
	/// </summary>
	public SSvChatGroupRoom GetGroupRoom(int chan)
	{
		// Linear search over the list filled by the group room requests; returns null when no room
		// has that channel.
		foreach (SSvChatGroupRoom room in m_GroupRoomList)
		{
			if (room.chan == chan)
			{
				return room;
			}
		}
		return null;
	}

	/// <summary>
	/// チャットルーム作成済かどうか取得.
	/// </summary>
	public bool IsCreatedGroupRomm(int chan)
	{
		// Expects chan to be present in GroupRoomList, since GetGroupRoom returns null for an
		// unknown channel.
		return GetGroupRoom(chan).title != string.Empty;
	}

	/// <summary>
	/// TimeLineで送りたい文字列をQueueにいれる
	/// </summary>
	/// <param name="timeline_data"> タイムラインに送りたい情報</param>
	public void AddTimeLineData(ChatTimeLineData timeline_data)
	{
		// Queued entries are sent one per successful chat exchange, through CheckTimeLineData.
		m_TimeLineQueue.Enqueue(timeline_data);
	}

	/// <summary>
	/// TimeLine用Dataのチェック
	/// </summary>
	public void CheckTimeLineData()
	{
		if (m_TimeLineQueue.Count > 0)
		{
			// A timeline line is taken only when no user post is pending, so it never overwrites
			// m_SendMessage.
			if (string.IsNullOrEmpty(m_SendMessage))
			{
				SubmitTimeLine();
			}
		}
	}

	/// <summary>
	/// TimeLine用Chat送信
	/// </summary>
	public void SubmitTimeLine()
	{
		// Queue.Dequeue throws on an empty queue, so callers need the count check that
		// CheckTimeLineData performs; an entry with an empty message is dequeued and discarded.
		ChatTimeLineData timeline_data = m_TimeLineQueue.Dequeue();
		string msg = timeline_data.Message;
		if (!string.IsNullOrEmpty(msg))
		{
			SetCategoryAndChannel(timeline_data.Category, timeline_data.Channel);
			m_SendMessage = msg;
			m_ForceGetMessage = true;
		}
	}


	/// <summary>
	/// ポップアップに出すメッセージを消すとき用
	/// </summary>
	/// <param name="msg">残メッセージ</param>
	public void RemovePopupMessage(SSvChatMessage msg)
	{
		m_PopMessageList.Remove(msg);
	}

	/// <summary>
	/// チャンネルに連動したメッセージを削除する
	/// </summary>
	/// <param name="cat">カテゴリ</param>
	public void RemoveCategoryMessage(string cat)
	{
		StopCoroutine(_RemoveCategoryMessage(cat));
		StartCoroutine(_RemoveCategoryMessage(cat));
	}

	/// <summary>
	/// 指定カテゴリのメッセージを全て削除する
	/// </summary>
	/// <param name="cat">カテゴリ</param>
	private IEnumerator _RemoveCategoryMessage(string cat)
	{
		// Waits until no chat request is outstanding, so the removal does not interleave with a
		// response callback rewriting m_MessageList.
		while (m_InRequestChat)
		{
			yield return null;
		}

		List<SSvChatMessage> removeList = m_MessageList.FindAll(msg =>
		{
			return msg.cat == cat;
		});

		if (removeList.Any())
		{
			foreach (SSvChatMessage remove in removeList)
			{
				m_MessageList.Remove(remove);
			}
			// 更新デリゲート実行.
			if (OnMessageUpdated != null)
			{
				OnMessageUpdated();
			}

			m_ForceGetMessage = true;
		}

		// Clearing PrevMessage makes the next fetch admit the server's full list again; the uid
		// checks in RequestChat keep messages still held from being added twice.
		PrevMessage = null;
	}

	/// <summary>
	/// チャットを再度有効にする
	/// </summary>
	public void ReStart()
	{
		// Forcing false first makes the setter see a change, so a step is reassigned even when the
		// flag was already true.
		Enable = false;
		Enable = GameFunction.IsEnabled(GameFunction.EnableType.CHAT);
	}

	/// <summary>
	/// 起動時に初期化
	/// </summary>
	protected override void OnSingletonAwake()
	{
		// Runs in Awake, before Start registers delegates on m_Comm, so the component and every
		// collection exist before any step uses them.
		m_Comm = gameObject.AddComponent<ChatCommData>();
		m_RoomList = new List<SSvChatRoom>();
		m_MessageList = new List<SSvChatMessage>();
		m_PopMessageList = new List<SSvChatMessage>();
		m_UnfairReportList = new List<UnfairReportItem>();
		m_GroupRoomList = new List<SSvChatGroupRoom>();
		m_BlackList = new HashSet<int>();
		m_TimeLineQueue = new Queue<ChatTimeLineData>();
	}

	/// <summary>
	/// 終了時の解放.
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// 更新処理を遅延して実行.
	/// </summary>
	/// <param name="func">実行処理.</param>
	/// <param name="wait">待ち時間.</param>
	IEnumerator ChangeFuncTimer(System.Action func, float wait)
	{
		// Callers set m_Proc.Func to null first, so nothing runs during the wait; WaitForSeconds
		// counts scaled game time, unlike the realtimeSinceStartup clock used by GetMessage.
		yield return new WaitForSeconds(wait);
		m_Proc.Func = func;
	}

	/// <summary>
	/// チャット送受信開始.
	/// </summary>
	/// <param name="category">カテゴリ.</param>
	/// <param name="channel">チャンネル.</param>
	/// <param name="message">送信メッセージ.</param>
    /// <param name="whisper">ウィスパー.</param>
    void RequestChat(string category, int channel, string message, string whisper)
    {
        // The outer if tests whether ChatCommData accepted the request; the lambda runs later with
        // the response.
        if (m_Comm.RequestChat(category, channel, message, whisper, (success) =>
        {
			if (success)
			{
				if (m_Comm.MessageList.Length > 0)
				{
					bool changeFlg = false;

					// メッセージの取り込み.
					List<SSvChatMessage> receiveMessageList = new List<SSvChatMessage>(m_Comm.MessageList);
					// Keeps only non-blacklisted messages newer than PrevUID and sorts them by uid
					// ascending, so later steps can treat the tail of the list as the newest.
					receiveMessageList = receiveMessageList.Where(msg => !BlackList.Contains(msg.user_id)).Where(msg => msg.uid > PrevUID).OrderBy(msg => msg.uid).ToList(); //通信後時間がたちすぎてもPrevUIDは増やし続けること
					foreach (SSvChatMessage pop in receiveMessageList) // ポップアップに送るメッセージを作成
					{
						// Popup entries are added before the capacity trim and deduplicated by
						// uid.
						if (m_PopMessageList.Find(m => m.uid == pop.uid) == null)
						{
							m_PopMessageList.Add(pop);
							changeFlg = true;
						}
					}
					if (receiveMessageList.Count > m_MessageCapacity)
					{
						// Keeps only the newest m_MessageCapacity entries; e.g. 75 received with
						// capacity 60 gives GetRange(15, 60), dropping the 15 oldest.
						receiveMessageList = receiveMessageList.GetRange(receiveMessageList.Count - m_MessageCapacity, m_MessageCapacity);
						changeFlg = true;
					}

					foreach (SSvChatMessage msg in receiveMessageList)
					{
						// Linear search by uid, so a message already held is not added again.
						if (m_MessageList.Find(m => m.uid == msg.uid) == null)
						{
							// 保持していないメッセージ.
							m_MessageList.Add(msg);
							changeFlg = true;
						}
					}

					//　古いメッセージを削除.
					m_MessageList = m_MessageList.OrderBy(m => m.uid).ToList();
					// After re-sorting by uid, the oldest entries sit at the front; e.g. 50 held
					// plus 20 new with capacity 60 gives removeIndex 10, and the first 10 are
					// removed.
					int removeIndex = m_MessageList.Count - m_MessageCapacity;
					if (removeIndex > 0)
					{
						while (removeIndex > 0)
						{
							m_MessageList.RemoveAt(0);
							removeIndex--;
							changeFlg = true;
						}
					}

					if (changeFlg)
					{
						// PrevMessage becomes the highest-uid message held, which raises PrevUID
						// for the next request's filter.
						if (m_MessageList.Count > 0)
						{
							// 更新したのでUIDを更新する.
							PrevMessage = m_MessageList[m_MessageList.Count - 1];
						}

						// 更新デリゲート実行.
						if (OnMessageUpdated != null)
						{
							OnMessageUpdated();
						}
					}
				}
                // One queued timeline line can be loaded per successful exchange, to be sent on
                // the next poll.
                CheckTimeLineData();
                m_ConnState = ConnectState.ACCEPTING;
			}
            // Reset after any response, successful or not, so m_RetryMax counts consecutive errors
            // from OnError.
            m_RetryCount = 0;

			// ACCEPTING is set only on success; after a failed response the step returns to
			// polling only if an earlier success had already set it.
			if (m_ConnState == ConnectState.ACCEPTING)
			{
				// 待機完了.
				m_Proc.Func = GetMessage;
			}

			// Clearing this releases any _RemoveCategoryMessage coroutine waiting on it.
			m_InRequestChat = false;
		}))
		{
			// 通信開始待機.
			m_Proc.Func = WaitMessageComm;
			// Restarts the GetMessage timer from the moment the request went out.
			m_LastAccessTime = Time.realtimeSinceStartup;

			// 必要な情報をクリア.
			m_ForceGetMessage = false;
			// The pending post, whisper and target are cleared once the request is accepted, so
			// each is sent once; a refused request leaves them for the next frame's attempt.
			m_SendMessage = string.Empty;
            m_SendWhisper = string.Empty;
            m_SendCategory = string.Empty;
			m_SendChannel = -1;
			m_InRequestChat = true;
		}
	}

	/// <summary>
	/// メッセージ機能有効時は一度だけ実行.
	/// </summary>
	void Init()
	{
		// 各通信クラスのイニシャライズを実行.
		m_Comm.Initialize();

		// Everything received in an earlier session is discarded, including the timeline queue;
		// BlackList is left as it is.
		m_RoomList.Clear();
		m_MessageList.Clear();
		m_PopMessageList.Clear();
		m_UnfairReportList.Clear();
		m_GroupRoomList.Clear();
		m_TimeLineQueue.Clear();

		PrevMessage = null;

		// ステータスを初期化.
		m_ConnState = ConnectState.IDLE;

		m_RetryCount = 0;

		// 処理時キー取得に切り替え.
		m_Proc.FuncExec = GetKey;
    }

	/// <summary>
	/// GameCoreAPIからチャット固有のキーを取得.
	/// </summary>
	void GetKey()
	{
		// When the request is refused the step is left unchanged, so GetKey tries again on the
		// next frame.
		if (m_Comm.RequestEntry((success) =>
		{
			if (success)
			{
				// 認証通過.
				m_ConnState = ConnectState.AUTHERIZED;

				// チャット接続開始に切り替え.
				m_Proc.Func = ChatStart;
			}
			else
			{
				// 認証失敗.
				m_Proc.Func = null;
				// The step is cleared, and the coroutine restores GetKey after CommInterval
				// seconds.
				StartCoroutine(ChangeFuncTimer(GetKey, CommInterval));
			}
		}))
		{
			// 通信開始待機.
			m_Proc.Func = WaitKeyComm;
		}
	}

	/// <summary>
	/// 通信待機中.
	/// </summary>
	void WaitKeyComm()
	{
	}

	/// <summary>
	/// チャット接続.
	/// </summary>
	void ChatStart()
	{
		if (m_Comm.RequestChatStart((success) =>
		{
			if (success)
			{
				m_RoomList.Clear();
				if (m_Comm.RoomList != null)
				{
					foreach (SSvChatRoom val in m_Comm.RoomList)
					{
						m_RoomList.Add(val);
					}
				}

				// 更新デリゲート実行.
				if (OnRoomListUpdated != null)
				{
					OnRoomListUpdated();
				}

				// Reaching ESTABLISH is what lets the public group room requests through.
				m_ConnState = ConnectState.ESTABLISH;

				// グループチャットルーム一覧取得に切り替え.
				m_Proc.Func = GetGroupRommList;
			}
			else
			{
				m_Proc.Func = null;
				StartCoroutine(ChangeFuncTimer(ChatStart, CommInterval));
			}
		}))
		{
			m_Proc.Func = WaitChatStart;
			m_LastAccessTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// 通信待機中.
	/// </summary>
	void WaitChatStart()
	{
	}

	/// <summary>
	/// グループチャットルーム一覧取得.
	/// </summary>
	void GetGroupRommList()
	{
		// Same accept, wait and retry pattern as GetKey and ChatStart; success moves on to the
		// polling step.
		if (m_Comm.RequestGroupRoomList((success) =>
		{
			if (success)
			{
				m_GroupRoomList.Clear();
				if (m_Comm.GroupRoomList != null)
				{
					foreach (SSvChatGroupRoom val in m_Comm.GroupRoomList)
					{
						m_GroupRoomList.Add(val);
					}
				}

				// 待機完了.
				m_Proc.Func = GetMessage;
			}
			else
			{
				m_Proc.Func = null;
				StartCoroutine(ChangeFuncTimer(GetGroupRommList, CommInterval));
			}
		}))
		{
			m_Proc.Func = WaitGetGropuRommList;
			m_LastAccessTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// 通信待機中.
	/// </summary>
	void WaitGetGropuRommList()
	{
	}

	/// <summary>
	/// 定期的に呼ばれメッセージを取得する.
	/// </summary>
	void GetMessage()
	{
		// Elapsed real time is measured from the last accepted request; e.g. with a 20 second
		// interval and last access at 100 seconds, a request goes out on the first frame after 120
		// seconds.
		if (Time.realtimeSinceStartup - m_LastAccessTime > CommInterval)
		{
			RequestChat(m_SendCategory, m_SendChannel, m_SendMessage,m_SendWhisper);
		}
	}

	/// <summary>
	/// 通信待機中.
	/// </summary>
	void WaitMessageComm()
	{
	}

	/// <summary>
	/// 通信待機中.
	/// </summary>
	void WaitUnfairReportComm()
	{
    }

    /// <summary>
	/// メッセージ機能無効時は一度だけ実行.
	/// </summary>
    void Uninit()
	{
		// Stops all of this component's coroutines, including pending ChangeFuncTimer calls, so no
		// delayed step can start after chat is turned off.
		m_ForceGetMessage = false;
		PrevMessage = null;
		m_Proc.Func = null;
		
		StopAllCoroutines();
	}

	/// <summary>
	/// デバイスコンテキスト更新時に呼ばれる.
	/// </summary>
	void OnPlayerContextUpdated()
	{
	}

	/// <summary>
	/// 通信エラー.
	/// </summary>
	void OnError()
	{
        // Errors that arrive while chat is disabled are ignored.
        if (Enable)
		{
			m_ForceGetMessage = false;
			m_Proc.Func = null;

            // With m_RetryMax 3, errors one to three schedule a retry and the fourth consecutive
            // error goes to OnFatalError.
            if (m_RetryCount >= m_RetryMax)
            {
                OnFatalError();
			}
			else
			{
				m_ConnState = ConnectState.RETRY;

				m_RetryCount++;
				Debug.LogWarning(string.Format("[CHAT]リトライします.リトライ回数:{0}", m_RetryCount));
				StopCoroutine("ChangeFuncTimer");
				StartCoroutine(ChangeFuncTimer(GetMessage, m_CommIntervalRetry));
			}
        }
	}

	/// <summary>
	/// 通信致命的エラー.
	/// </summary>
	void OnFatalError()
	{
		// Fatal errors during IDLE or AUTHERIZED are ignored, since Init has already restarted the
		// sequence.
		if (m_ConnState == ConnectState.IDLE || m_ConnState == ConnectState.AUTHERIZED)
		{
			// リトライ中に処理開始されたので、リトライ中の致命的エラー関数は無効化する.
			return;
		}

		if (Enable)
		{
			m_ForceGetMessage = false;

			m_Proc.Func = null;
			Debug.LogWarning("[CHAT]再接続します.");
			StopCoroutine("ChangeFuncTimer");
			// Restarts from Init after m_CommIntervalReConnect seconds, which clears all held
			// lists and state.
			StartCoroutine(ChangeFuncTimer(Init, m_CommIntervalReConnect));
        }
    }

	/// <summary>
	/// 現状態.
	/// </summary>
	enum ConnectState
	{
		/// <summary>
		/// Declaration order matters: the public group room requests use less-than comparisons
		/// against ESTABLISH, so every state listed before it refuses them.
		/// </summary>
		RETRY,				// リトライ中.
		IDLE,               // 待機中.
		AUTHERIZED,         // 認証通過
		ESTABLISH,          // ルーム一覧取得済.
		ACCEPTING,          // チャット取得受付中.
    }
}
