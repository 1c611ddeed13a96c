/*
 * A chat log window built from ChatManager data. Awake binds the tab toggles to chat rooms,
 * disables three fixed tabs and wires up input and sending. Load builds the channel list, fills
 * the log and registers OnMessageUpdated with ChatManager. Each update compares the shown cells
 * against the manager's message list, removes stale cells, adds new displayable ones and re-sorts
 * them by UID. A send leaves a one-shot callback so that the next update scrolls to the end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ChatLogWindow : WindowContentBase
{
	[SerializeField]
	private Toggle[] m_toggles;
	[SerializeField]
	private ScrollList m_chanel_list;
	[SerializeField]
	private ScrollList m_chat_log_list;
	[SerializeField]
	private UIInput m_input;
	[SerializeField]
	private UIEventListener m_send_button;
	[SerializeField]
	private UILabel m_send_button_label;
	[SerializeField]
	private GameObject m_channel_toggle_prefab;
	[SerializeField]
	private GameObject m_chat_cell_prefab;
	[SerializeField]
	private GameObject m_chat_friend_window;
	[SerializeField]
	private GameObject m_chat_hero_window;
	[SerializeField]
	private UIEventListener m_channel_list_bg;

	/// <summary>
	/// The cells on screen, keyed by message uid. Dictionary.Add throws on a duplicate uid, so
	/// OnMessageUpdated checks ContainsKey before adding a cell.
	/// </summary>
	private Dictionary<long, ChatLogCell> m_chat_cell_dict;
	/// <summary>
	/// Scratch list for uids to drop, because removing entries while enumerating the dictionary's
	/// Keys would throw.
	/// </summary>
	private List<long> m_remove_work;

	/// <summary>
	/// Runs once at the end of the next OnMessageUpdated and is then cleared.
	/// </summary>
	private Action OnFinishMessageUpdated;

	private string ChatInputMsg
	{
		// Trimmed before escaping, so input made only of spaces has length 0 and keeps the send
		// button disabled.
		get { return InputValidator.Escape(m_input.value.Trim()); }
	}

	/// <summary>
	/// Indices into m_toggles, so the array must hold at least five toggles; Awake touches index 4.
	/// </summary>
	public struct TabIndex
	{
		public const int Channel = 0;
		public const int All = 1;
		public const int Alliance = 2;
		public const int Empty_01 = 3;
		public const int Empty_02 = 4;
	}

	[System.Serializable]
	public class Toggle
	{
		[SerializeField]
		private UIToggle m_toggle;
		[SerializeField]
		private UILabel m_label;
		[SerializeField]
		private UIPlayAnimation m_animatin;

		private ChatRoomData m_room_data;

		public void Select()
		{
			m_toggle.value = true;
		}

		public bool IsSelected()
		{
			return m_toggle.value;
		}

		public void SetRoomData(ChatRoomData m_room_data)
		{
			this.m_room_data = m_room_data;
		}

		public void SetLabelText(string label_text)
		{
			m_label.text = label_text;
		}

		//チェンジイベント
		public void SetChangeEvent(Action<bool, ChatRoomData> change_event)
		{
			// The handler reads the toggle value and m_room_data when each change happens, so a
			// later SetRoomData still takes effect.
			EventDelegate.Add(m_toggle.onChange, delegate () {
				change_event(m_toggle.value, m_room_data);
			});
		}

		public void PlayAnimation()
		{
			m_animatin.Play(true);
		}

		public void SetDisable()
		{
			m_toggle.value = false;
			m_toggle.collider.enabled = false;
			m_toggle.gameObject.SetActive(false);
		}
	}

	[System.Serializable]
	public class ScrollList
	{
		[SerializeField]
		private UIScrollView m_scroll_view;
		[SerializeField]
		private UIScrollBar m_scroll_bar;
		[SerializeField]
		private UIGrid m_ui_grid;

		//スクロールできるかどうか
		public bool CanScroll
		{
			get { return m_scroll_view.shouldMoveVertically; }
		}

		public void AddChild(Transform child)
		{
			m_ui_grid.AddChild(child);

			// Resets the transform after parenting so the new row starts at the grid origin at
			// unit scale; the grid repositions it later.
			child.localPosition = Vector3.zero;
			child.localScale = Vector3.one;
			child.localRotation = Quaternion.identity;
		}

		public void RemoveChild(Transform child)
		{
			m_ui_grid.RemoveChild(child);
			// The child is destroyed as well, so callers must not use it after this call.
			Destroy(child.gameObject);
		}

		public void RemoveChildAll()
		{
			foreach (var child in m_ui_grid.GetChildList())
			{
				RemoveChild(child);
			}
		}

		public void RepostionNow()
		{
			m_ui_grid.repositionNow = true;
		}

		public void ResetPostion()
		{
			m_scroll_view.ResetPosition();
		}

		public void SetScrollBarValue(float val)
		{
			m_scroll_bar.value = val;
		}

		public void SetDisableDragIfFits(bool is_enable)
		{
			m_scroll_view.disableDragIfFits = is_enable;
		}

		public void SetCustomSort()
		{
			m_ui_grid.sorting = UIGrid.Sorting.Custom;
			m_ui_grid.onCustomSort = SortItem;
		}

		/// <summary>
		/// Orders rows by ascending UID and returns 0 for equal UIDs. For UIDs 7 and 12 it returns
		/// -1, so 7 is placed first.
		/// </summary>
		public int SortItem(Transform a, Transform b)
		{
			ChatLogCell cell_a = a.GetComponent<ChatLogCell>();
			ChatLogCell cell_b = b.GetComponent<ChatLogCell>();

			if( cell_a.UID == cell_b.UID )
			{
				return 0;
			}
			else
			{
				//全チャットサーバ稼働前のためModeを比較せず処理続行
				return cell_a.UID <= cell_b.UID ? -1 : 1;
			}
		}
	}

	//===============================================

	protected override void Awake()
	{
		base.Awake();

		m_chat_cell_dict = new Dictionary<long, ChatLogCell>();
		m_remove_work = new List<long>();

		// Runs before the onChange handler is attached, so it calls OnInputChanged itself to set
		// the initial button state.
		ClearInputValue();
		EventDelegate.Add(m_input.onChange, OnInputChanged);
		m_input.onValidate = InputValidator.OnValidate_HasCharacter;

		var tab_room_data_list = new List<ChatRoomData>();
		foreach (var room in SingletonBase<ChatManager>.Instance.RoomList)
		{
			ChatRoomData room_data = ChatViewController.GetChatRoomData(room.cat);
			if (room_data != null)
			{
				// Rooms without ChatRoomData or with a negative tab_index get no tab.
				if (room_data.tab_index < 0) continue;
				tab_room_data_list.Add(room_data);
			}
		}

		//メッセージタブリスト作成
		foreach (var room in tab_room_data_list)
		{
			// If two rooms share a tab_index, the later one sets the data and label, and each of
			// its change handlers passes that room.
			m_toggles[room.tab_index].SetRoomData(room);
			m_toggles[room.tab_index].SetLabelText(room.GetRoomName());
			m_toggles[room.tab_index].SetChangeEvent(OnClicked_Tab);
		}

		// These three tabs are disabled even if a room was bound to one of them above.
		m_toggles[TabIndex.Alliance].SetDisable();
		m_toggles[TabIndex.Empty_01].SetDisable();
		m_toggles[TabIndex.Empty_02].SetDisable();

		m_send_button.onClick = OnClicked_Send;
		m_send_button_label.text = Localization.Get("CHAT_SUBMIT_BUTTON");

		// Typed text keeps the colour the label was given.
		m_input.activeTextColor = m_input.label.color;

		// Selected after the change handlers are attached, so a room bound to this tab can respond
		// to the selection.
		m_toggles[TabIndex.Channel].Select();
		m_channel_list_bg.onClick = delegate (GameObject obj)
		{
			CloseChannellist();
		};

		m_chat_log_list.SetCustomSort();
	}

	public static ChatLogWindow CreateAndOpen()
	{
		// Load runs before Open, so the log is already filled when OnOpend runs.
		ChatLogWindow window = WindowBase.Create<ChatLogWindow>("Assets/Resources/Prefabs/Interfaces/Sim/chat_log_window.prefab");
		window.Load();
		window.Open();
		return window;
	}

	//-----------------------------------------------

	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Chat);
	}

	public void Load()
	{
		//チャンネルタブリスト作成
		m_toggles[TabIndex.Channel].SetLabelText(ChatUtil.GetChannelText(ChatViewController.SelectChannel));

		//チャンネルボタンリスト作成
		CreateChannelToggle();

		//メッセージリスト作成
		OnMessageUpdated();
		// The log moves only when its content is taller than the view.
		ScrollToNewMessage();

		// This is an assignment, not an added handler, so it replaces any earlier handler on
		// ChatManager.
		SingletonBase<ChatManager>.Instance.OnMessageUpdated = OnMessageUpdated;
	}

	private void CreateChannelToggle()
	{
		foreach (var group in SingletonBase<ChatManager>.Instance.GroupRoomList)
		{
			// One toggle is created per group room, and each click goes to OnClicked_Channel.
			var instance = (GameObject)Instantiate(m_channel_toggle_prefab);
			var channel_toggle = instance.GetComponent<ChatChannelToggle>();

			channel_toggle.Setup(group.chan);
			channel_toggle.eventClicked += OnClicked_Channel;

			m_chanel_list.AddChild(instance.transform);
		}
	}

	private void AddChatMessage(SSvChatMessage msg, ChatMessageProcessor.Tag.ParseData[] parse_datas)
	{
		var instance = (GameObject)Instantiate(m_chat_cell_prefab);
		var cell = instance.GetComponent<ChatLogCell>();
		cell.Setup(msg, parse_datas);

		//フレンドパネル
		cell.eventOpenFriendDialog += OnOpenFriendDialog;
		//ヒーローパネル
		cell.eventOpenHeroDialog += OnOpenHeroDialog;

		m_chat_log_list.AddChild(instance.transform);
		m_chat_cell_dict.Add(msg.uid, cell);
	}

	private void RemoveChatMessage(ChatLogCell cell)
	{
		// The dictionary entry is removed first, because RemoveChild destroys the cell.
		m_chat_cell_dict.Remove(cell.UID);
		m_chat_log_list.RemoveChild(cell.transform);
	}

	private void OnMessageUpdated()
	{
		List<SSvChatMessage> msgs = SingletonBase<ChatManager>.Instance.MessageList;
		// With no list, nothing changes and any pending OnFinishMessageUpdated stays set.
		if (msgs == null) return;

		//差分作成
		m_remove_work.Clear();
		foreach (long uid in m_chat_cell_dict.Keys)
		{
			ChatLogCell cell = m_chat_cell_dict[uid];

			//表示圏外 or チャットルームから削除
			if (!ChatViewController.IsDispOK(cell.ChatMessage) ||
				msgs.Find(item => item.uid == cell.UID) == null)
			{
				m_remove_work.Add(uid);
			}
		}

		foreach (long uid in m_remove_work)
		{
			RemoveChatMessage(m_chat_cell_dict[uid]);
		}

		//新規メッセージを追加
		if( msgs.Count > 0 )
		{
			//新しい方から処理。Linkの置換は後だしで行いたい
			int lp_end = 0;
			int lp = 0;
			// The loop visits indices 0 to Count-1 and breaks once lp reaches lp_end. With three
			// messages, lp takes 0, 1 and 2 and then breaks.
			for( lp_end = msgs.Count - 1; lp < msgs.Count ; lp++ )
			{
				SSvChatMessage msg = msgs[lp];
				if( m_chat_cell_dict.ContainsKey(msg.uid) == false && ChatViewController.IsDispOK(msg) == true )
				{
					ChatMessageProcessor.Tag.ParseData[] parse_datas = null;
					// A message that fails TryParse gets no cell, so it is tried again on the next
					// update.
					if( ChatMessageProcessor.TryParse(msg, out parse_datas) == true )
					{
						AddChatMessage(msg, parse_datas);
					}
				}

				if( lp >= lp_end )
				{
					break;
				}
			}
		}

		// The reposition applies the UID sort, so rows appended at the end of the grid still
		// appear in order.
		m_chat_log_list.RepostionNow();
		m_chat_log_list.ResetPostion();

		if (OnFinishMessageUpdated != null)
		{
			OnFinishMessageUpdated();
			// Cleared after running, so the scroll happens once per send.
			OnFinishMessageUpdated = null;
		}
	}

	private void ScrollToNewMessage()
	{
		if (m_chat_log_list.CanScroll)
		{
			// 1.0 moves the scroll bar to its end, where the newest rows appear when UIDs
			// increase.
			m_chat_log_list.SetScrollBarValue(1.0f);
		}
	}

	private void ClearInputValue()
	{
		m_input.value = string.Empty;
		OnInputChanged();
	}

	private void OnInputChanged()
	{
		//チャット出力の可能性があれば入力欄の更新に合わせて自動でボタンを消す
		m_send_button.GetComponent<UIButton>().isEnabled = SingletonBase<ChatManager>.Instance.IsAvaliable && ChatInputMsg.Length > 0;
	}

	private void OnClicked_Send(GameObject obj)
	{
		// Set before submitting, so the update that follows the send scrolls to the new message.
		OnFinishMessageUpdated = ScrollToNewMessage;

		ChatViewController.Instance.SubmitMessage(ChatInputMsg);
		// Cleared only after submitting, because ChatInputMsg reads the current input value.
		ClearInputValue();
	}

	private void OnClicked_Tab(bool is_selected, ChatRoomData room)
	{
		// Deselecting a tab also fires this handler, with false, and is ignored.
		if (is_selected)
		{
			ChatViewController.ChangeCategory(ChatCategoryName.TypeToName(room.cat_type));
			OnMessageUpdated();
			ScrollToNewMessage();
		}
	}

	private void OnClicked_Channel(int chan)
	{
		// Clicking the current channel only closes the list. After a successful join, the stored
		// channel messages are removed and the tab is relabelled.
		if (ChatViewController.SelectChannel != chan)
		{
			ChatViewController.Instance.JoinGroupRoom(chan, delegate
			{
				SingletonBase<ChatManager>.Instance.RemoveCategoryMessage(ChatCategoryName.CHANNEL);
				m_toggles[TabIndex.Channel].SetLabelText(ChatUtil.GetChannelText(chan));
			});
		}

		CloseChannellist();
	}

	private void CloseChannellist()
	{
		// The same animation that opens the list is played to close it, both here and when the
		// background is clicked.
		m_toggles[TabIndex.Channel].PlayAnimation();
	}

	private void OnOpenFriendDialog(int user_id, object[] options)
	{
		//チャットにて、フレンドをタップしたら詳細を開く
		ChatViewController.Instance.OpenFriendDialog(user_id);
	}

	private void OnOpenHeroDialog(int hero_id, object[] options)
	{
		//ヒーローパネルを開く
		int a = (int)options[0];
		int b = (int)options[1];
		int c = (int)options[2];
		int d = (int)options[3];
		ChatHeroWindow.CreateAndOpen(hero_id, c, a, b, HeroUtil.IsAwoken((HeroAwakeningTypeDef)d));
	}
}
