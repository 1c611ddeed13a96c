/*
 * Drives a three-tab friend dialog on top of a ScrollListWithTabWindow: a friend list, received
 * approvals, and a search by friend code. When the window opens, UserDataManager.Friends is copied
 * into m_friend_all_list, and the list and approval tabs filter that copy by status. Each server
 * action (release, accept, deny, request) first stores a one-shot completion delegate and then
 * sends its request through the single shared m_Connector. The success callback runs that
 * delegate, which updates the local lists and mark counts, and then rebuilds the selected tab. New
 * marks come from is_new flags; they are cleared when a tab is left or the window closes, and
 * reported to the server as a read target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LinqWrapper;

public class FriendWindow : MonoBehaviour
{
	/// <summary>
	/// Status values compared with SvFriendProfileData.status; entries with any other status stay
	/// in m_friend_all_list but show in neither tab and count toward neither mark.
	/// </summary>
	public class FriendStatus
	{
		public const int RecievedApproval = 2; // 承認待ち
		public const int Friend = 3; //　友達
	}

	/// <summary>
	/// Toggle indices of the three tabs, in the order Load sets them up and GetSelectedToggleIndex
	/// returns them.
	/// </summary>
	public class TabType
	{
		public const int FriendList = 0;
		public const int FriendApproval = 1;
		public const int FriendSearch = 2;
	}

	/// <summary>
	/// Flags for the read request; Both is 1 | 2 = 3, and GetReadTarget picks one of them from
	/// m_exist_friend_new and m_exist_approval_new.
	/// </summary>
	public class ReadTarget
	{
		public const int FriendOnly = 1;
		public const int ApprovalOnly = 2;
		public const int Both = (FriendOnly | ApprovalOnly);
	}

	/// <summary>
	/// Load copies these into the dynamic content as one cell per line and seven lines.
	/// </summary>
	private const int DYNAMIC_CONTENTS_ITEMS_PAR_LINE = 1;
	private const int DYNAMIC_CONTENTS_ITEM_LINE = 7;

	ScrollListWithTabWindow m_window = null;
	UIDynamicContent m_dynamic_content = null;
	GameObject m_friend_list_cell_prefab = null;
	GameObject m_friend_search_prefab = null;

	int m_my_friend_code = 0;

	/// <summary>
	/// The sorted copy that every tab reads; m_friend_list and m_approval_list are filtered views
	/// rebuilt from it each time a tab is filled, and the scroll-in handlers index into those
	/// views.
	/// </summary>
	List<SvFriendProfileData> m_friend_all_list = null;
	List<SvFriendProfileData> m_friend_list = null;
	List<SvFriendProfileData> m_approval_list = null;

	ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// User ids that the search result may not be sent a request for: every id in the all list when
	/// the window opens, plus ids requested while it is open.
	/// </summary>
	List<int> m_request_ignore_user_id_list = null;

	FriendSearch m_friend_search = null;
	SvFriendProfileData m_find_friend = null;
	FriendCell m_find_friend_cell = null;

	/// <summary>
	/// One-shot completion handlers, each assigned just before its request is sent and set back to
	/// null by itself when the matching success callback runs it.
	/// </summary>
	System.Action m_RelasedFunc = null;
	System.Action m_ApprovedFunc = null;
	System.Action m_RequestedFunc = null;
	System.Action m_DenyedFunc = null;

	/// <summary>
	/// Counts of entries with is_new on for the friend and approval tabs, shown as the toggle mark
	/// numbers.
	/// </summary>
	int m_friend_new_count = 0;
	int m_approval_new_count = 0;

	/// <summary>
	/// Set once a tab's marks have been cleared locally and never reset in this class;
	/// GetReadTarget turns them into the read request.
	/// </summary>
	bool m_exist_friend_new = false;
	bool m_exist_approval_new = false;

	/// <summary>
	/// Load runs before Open so that the opened and closed delegates and m_dynamic_content exist by
	/// the time the window opens.
	/// </summary>
	public static FriendWindow CreateAndOpen()
	{
		ScrollListWithTabWindow content = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
		content.SetDelegate();

		FriendWindow window = content.gameObject.AddComponent<FriendWindow>();
		window.Load();
		window.Open();
		return window;
	}

	public void Load()
	{
		m_window = this.GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;
		m_window.SetDisableDragIfFits(true);
		m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Three);
		// Tab 0 is selected before any toggle events are registered, so SetContents in OnOpen
		// starts from the friend list.
		m_window.SelectToggle(0);
		m_window.SetToggleText(0, Localization.Get("FRIEND_TAB_FRIEND_LIST"));
		m_window.SetToggleText(1, Localization.Get("FRIEND_TAB_FRIEND_APPROVAL"));
		m_window.SetToggleText(2, Localization.Get("FRIEND_TAB_FRIEND_SEARCH"));
		m_window.SetToggleChangeEvent(0, OnClickFriendListTab);
		m_window.SetToggleChangeEvent(1, OnClickFriendApprovalTab);
		m_window.SetToggleChangeEvent(2, OnClickFriendSearchTab);
		// The real counts are set in OnOpen by SetNewMarkNum, which only updates tabs 0 and 1, so
		// the search tab's mark stays at zero.
		m_window.SetToggleMarkNum(0, 0);
		m_window.SetToggleMarkNum(1, 0);
		m_window.SetToggleMarkNum(2, 0);

		m_friend_list_cell_prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/friend_list_cell.prefab");
		m_friend_search_prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/friend_search.prefab");
		// ドラッグで中が見えてしまうのを回避
		m_window.m_scroll_view.verticalScrollBar = null;
		if(m_window.m_scroll_bar.onChange != null)
		{
			m_window.m_scroll_bar.onChange.Clear();
		}

		// The grid gets a recycling component that builds friend_list_cell instances; Initialize
		// later supplies the item count and the handlers that fill and dispose each cell by index.
		m_dynamic_content = m_window.m_ui_grid.gameObject.AddComponent<UIDynamicContent>();
		// Cell sizes are truncated to whole units; for example, a cellHeight of 120.7 gives 120.
		m_dynamic_content.itemWidth = Mathf.FloorToInt(m_window.m_ui_grid.cellWidth);
		m_dynamic_content.itemHeight = Mathf.FloorToInt(m_window.m_ui_grid.cellHeight);
		m_dynamic_content.itemsParLine = DYNAMIC_CONTENTS_ITEMS_PAR_LINE;
		m_dynamic_content.itemLines = DYNAMIC_CONTENTS_ITEM_LINE;
		m_dynamic_content.prefab = m_friend_list_cell_prefab;
		m_dynamic_content.mScrollBar = m_window.m_scroll_bar;
	}

	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}

	/// <summary>
	/// The list is copied and sorted first, because the tab label, the ignore list, the new counts
	/// and SetContents all read m_friend_all_list.
	/// </summary>
	void OnOpen()
	{
		m_my_friend_code = UserDataManager.FriendCode;
		// This is a new list of the dictionary's values, so removing from it leaves
		// UserDataManager.Friends untouched; the release and deny handlers remove from both lists
		// explicitly.
		m_friend_all_list = new List<SvFriendProfileData>(UserDataManager.Friends.Values);
		m_friend_all_list.Sort(OrderDescByLastPlayTime);
		UpdateFirnedListTabLabel();
		CreateRequestIgnoreUserIdList();
		CalcNewMarkNum();
		SetNewMarkNum();
		SetContents();
	}

	/// <summary>
	/// Aborts an in-flight request before UpdateNewCount, which may start a read request on the
	/// same connector. It then invalidates the friend badge and destroys the dialog.
	/// </summary>
	void OnClose()
	{
		if(m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		UpdateNewCount();
		if(SimNewBadgeManager.Instance != null)
		{
			SimNewBadgeManager.Instance.InvalidateBadge((int)SimNewBadgeManager.BadgeType.FriendName);
		}
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	void ReleaseFriendRequest(int user_id)
	{
		var request = GameReleaseFriendRequest.Create( user_id );
		this.m_Connector.Request(request, CallbackReleaseFriendRequest);
	}

	/// <summary>
	/// On success, runs the delegate stored by RelaseFriend, then clears both the window's children
	/// and the dynamic content's child list before SetContents rebuilds the selected tab. On
	/// failure nothing changes and the stored delegate stays assigned.
	/// </summary>
	void CallbackReleaseFriendRequest(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_RelasedFunc();
			this.m_window.RemoveChildAll();
			m_dynamic_content.GetChildren().Clear();
			SetContents();
		}
	}

	void AcceptFriendRequest(int user_id)
	{
		var request = GameAcceptFriendRequestRequest.Create( user_id );
		this.m_Connector.Request(request, CallbackAcceptFriendRequest);
	}

	/// <summary>
	/// Same flow as the release callback, using m_ApprovedFunc; the entry now has Friend status, so
	/// it appears under the friend list tab instead.
	/// </summary>
	void CallbackAcceptFriendRequest(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_ApprovedFunc();
			this.m_window.RemoveChildAll();
			m_dynamic_content.GetChildren().Clear();
			SetContents();
		}
	}

	void DenyFriendRequest(int user_id)
	{
		var request = GameDenyFriendRequestRequest.Create(user_id);
		this.m_Connector.Request(request, CallbackDenyFriendRequest);
	}

	/// <summary>
	/// Same flow again, using m_DenyedFunc; the denied entry is gone from the all list, so the
	/// rebuilt approval tab no longer shows it.
	/// </summary>
	void CallbackDenyFriendRequest(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_DenyedFunc();
			this.m_window.RemoveChildAll();
			m_dynamic_content.GetChildren().Clear();
			SetContents();
		}
	}

	void SearchFriendRequest(int friend_code)
	{
		var request = GameSearchFriendRequest.Create( friend_code );
		m_Connector.Request(request, CallbackSearchFriendRequest);
	}

	/// <summary>
	/// The response's friend replaces any earlier result, and SetFriendSearchResult decides whether
	/// it counts as found. A failed search leaves the previous result and cell as they were.
	/// </summary>
	void CallbackSearchFriendRequest(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameSearchFriendResponse webRes = (GameSearchFriendResponse)response;
			m_find_friend = webRes.friend;
			SetFriendSearchResult();
		}
	}

	void RequestFriendRequest(int user_id)
	{
		FriendUtil.CreateRequestFriend(m_Connector, CallbackRequestFriendRequest).SendRequest(user_id, 1);
	}

	/// <summary>
	/// On success, runs m_RequestedFunc, which updates the result cell's button, then clears the
	/// window's children and refills the selected tab.
	/// </summary>
	void CallbackRequestFriendRequest(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_RequestedFunc();
			this.m_window.RemoveChildAll();
			SetContents();
		}
	}

	/// <summary>
	/// Sent with two false flags and an empty callback, so nothing here acts on the outcome.
	/// </summary>
	void ReadFriendRequest(int target)
	{
		var request = GameReadFriendRequest.Create(target);
		this.m_Connector.Request(request, CallbackReadFriendRequest, false, false);
	}

	void CallbackReadFriendRequest(bool success, ServerWebResponse response)
	{
	}

	/// <summary>
	/// Selecting the tab hides the empty-list label, drops old cells, resets the scroll bar to the
	/// top and refills the tab. Deselecting it clears the friend tab's marks.
	/// </summary>
	void OnClickFriendListTab(bool is_selected)
	{
		if(is_selected)
		{
			m_window.HideCenterLabel();
			m_window.RemoveChildAll();
			m_dynamic_content.GetChildren().Clear();
			m_dynamic_content.mScrollBar.value = 0.0f;
			SetFriendList();
			HideFriendSearch();
		}
		else
		{
			// 既読でいいらしい。タブを押したら.
			UpdateNewCount(TabType.FriendList);
		}
	}

	void OnClickFriendApprovalTab(bool is_selected)
	{
		if(is_selected)
		{
			m_window.HideCenterLabel();
			m_window.RemoveChildAll();
			m_dynamic_content.GetChildren().Clear();
			m_dynamic_content.mScrollBar.value = 0.0f;
			SetFriendApprovalList();
			HideFriendSearch();
		}
		else
		{
			// 既読でいいらしい。タブを押したら.
			UpdateNewCount(TabType.FriendApproval);
		}
	}

	/// <summary>
	/// The scroll bar is made transparent rather than reset, and there is no deselect branch
	/// because the search tab has no marks to clear.
	/// </summary>
	void OnClickFriendSearchTab(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.RemoveChildAll();
			m_dynamic_content.GetChildren().Clear();
			m_dynamic_content.mScrollBar.alpha = 0.0f;
			SetFriendSearch();
		}
	}

	/// <summary>
	/// Recounts from zero over the whole list. For example, entries (Friend, new), (Friend, old),
	/// (Approval, new) and (Approval, new) give friend 1 and approval 2.
	/// </summary>
	void CalcNewMarkNum()
	{
		m_friend_new_count = 0;
		m_approval_new_count = 0;
		foreach (var data in m_friend_all_list)
		{
			if (data.status == FriendStatus.Friend) 
			{
				if (data.is_new == CommonConstants.ON)
				{
					m_friend_new_count++;
				}
			}
			else if(data.status == FriendStatus.RecievedApproval) 
			{
				if (data.is_new == CommonConstants.ON)
				{
					m_approval_new_count++;
				}
			}
		}
	}

	void SetNewMarkNum ()
	{
		m_window.SetToggleMarkNum(0, m_friend_new_count);
		m_window.SetToggleMarkNum(1, m_approval_new_count);
	}

	/// <summary>
	/// Refills whichever tab is selected; OnOpen and every successful action callback call it.
	/// </summary>
	void SetContents()
	{
		int index = m_window.GetSelectedToggleIndex();
		switch (index)
		{
			case TabType.FriendList:
				SetFriendList();
				break;

			case TabType.FriendApproval:
				SetFriendApprovalList();
				break;

			case TabType.FriendSearch:
				SetFriendSearch();
				break;
		}
	}

	void SetFriendList ()
	{
		// Null only until OnOpen has run.
		if (m_friend_all_list == null) {
			return;
		}
		m_friend_list = m_friend_all_list.Where (item => (item.status == FriendStatus.Friend)).ToList ();
		// An empty filter leaves the scroll area empty and shows a centred message instead; the
		// next tab selection hides that label again.
		if (m_friend_list.Count () > 0) {
			m_dynamic_content.Initialize (m_friend_list.Count (), ScrollIn_FriendList, ScrollOut_FriendList, 0);
		} else {
			SetUserSupportText (Localization.Get ("FRIEND_ZERO_SUPPORT_MSG"));
		}
	}

	/// <summary>
	/// The index refers to m_friend_list, so the view must be rebuilt whenever that list changes.
	/// For friend cells, the main action releases the friend and the sub action jumps to the share
	/// quest.
	/// </summary>
	void ScrollIn_FriendList(int index, Transform go)
	{
		SvFriendProfileData data = m_friend_list[index];
		FriendCell cell = go.GetComponent<FriendCell>();
		cell.Init();
		cell.SetFrinedData(data, m_window.GetSelectedToggleIndex());
		cell.eventVisitAction += VisitFriend;
		cell.eventMainAction += RelaseFriend;
		cell.eventSubAction += JumpFriendShare;
	}

	/// <summary>
	/// Dispose on scroll-out pairs with Init on scroll-in, because the same cell object is reused
	/// for other indices.
	/// </summary>
	void ScrollOut_FriendList(int index, Transform go)
	{
		FriendCell cell = go.GetComponent<FriendCell>();
		cell.Dispose();
	}

	void SetFriendApprovalList ()
	{
		if (m_friend_all_list == null) {
			return;
		}
		m_approval_list = m_friend_all_list.Where ((item) => item.status == FriendStatus.RecievedApproval).ToList ();
		if (m_approval_list.Count () > 0) {
			m_dynamic_content.Initialize (m_approval_list.Count (), ScrollIn_FriendApprovalList, ScrollOut_FriendApprovalList, 0);
		} else {
			SetUserSupportText (Localization.Get ("FRIEND_APPROVAL_ZERO_SUPPORT_MSG"));
		}
	}

	/// <summary>
	/// For approval cells, the main action accepts the request and the sub action denies it.
	/// </summary>
	void ScrollIn_FriendApprovalList(int index, Transform go){
		SvFriendProfileData data = m_approval_list [index];
		FriendCell cell = go.GetComponent<FriendCell>();
		cell.Init();
		cell.SetFrinedData(data, m_window.GetSelectedToggleIndex());
		cell.eventVisitAction += VisitFriend;
		cell.eventMainAction += ApprovedFriend;
		cell.eventSubAction += DenyFriend;
	}

	void ScrollOut_FriendApprovalList(int index, Transform go){
		FriendCell cell = go.GetComponent<FriendCell>();
		cell.Dispose();
	}

	/// <summary>
	/// The search panel is created and anchored on the first visit only, so the search event
	/// handler is registered once; later visits just reactivate the panel.
	/// </summary>
	void SetFriendSearch()
	{
		if (m_friend_search == null)
		{
			GameObject search = SceneManager.Instantiate(m_friend_search_prefab) as GameObject;
			m_friend_search = search.GetComponent<FriendSearch>();
			m_window.AddAnchorChild(search.transform, ScrollListWindow.Anchor.Center);
			m_friend_search.SetMyFriendCode(m_my_friend_code);
			m_friend_search.eventSearch += SearchFriendRequest;
		}
		m_friend_search.SetActive(true);
	}

	/// <summary>
	/// A single result cell is created on demand and reused across searches, and each found result
	/// re-Inits it and adds CanRequest and the handlers again. When nothing valid is found, the
	/// cell is hidden rather than destroyed.
	/// </summary>
	void SetFriendSearchResult()
	{
		if (ExistSearchFriend())
		{
			if(m_find_friend_cell == null)
			{
				GameObject cell = SceneManager.Instantiate(m_friend_list_cell_prefab) as GameObject;
				m_find_friend_cell = cell.GetComponent<FriendCell>();
				m_friend_search.AddCell(m_find_friend_cell.transform);
			}
			m_find_friend_cell.Init();
			m_find_friend_cell.CanRequest += CanRequest;
			m_find_friend_cell.SetFrinedData(m_find_friend, m_window.GetSelectedToggleIndex());
			m_find_friend_cell.eventVisitAction += VisitFriend;
			m_find_friend_cell.eventMainAction += RequestedFriend;
			m_find_friend_cell.SetActive(true);
			m_friend_search.SetSearchResult(true);
		}
		else
		{
			if(m_find_friend_cell != null)
			{
				m_find_friend_cell.SetActive(false);
			}
			m_friend_search.SetSearchResult(false);
		}
	}

	/// <summary>
	/// Clears and reports the selected tab's marks before handing the visit to FriendUtil with the
	/// shared connector.
	/// </summary>
	void VisitFriend(SvFriendProfileData data)
	{
		UpdateNewCount();
		FriendUtil.VisitFriend(data, m_Connector);
	}

	/// <summary>
	/// Once the server confirms, the captured entry is removed from the all list, the friend view,
	/// the ignore list and UserDataManager.Friends; dropping it from the ignore list lets search
	/// request that user again.
	/// </summary>
	void RelaseFriend(SvFriendProfileData data)
	{
		// 解除した後の処理を登録しておく
		m_RelasedFunc = delegate() {
			var user_id = data.user_id;
			m_friend_all_list.Remove(data);
			m_friend_list.Remove(data);
			m_request_ignore_user_id_list.Remove(user_id);
			UserDataManager.Friends.Remove(user_id);
			UpdateFirnedListTabLabel();
			CalcNewMarkNum();
			SetNewMarkNum();
			m_RelasedFunc = null;
		};
		ReleaseFriendRequest(data.user_id);
	}

	/// <summary>
	/// The entry is changed in place: status becomes Friend and is_new is turned on, so after
	/// recounting it adds one to the friend tab's mark and to the friend count in the tab label.
	/// </summary>
	void ApprovedFriend(SvFriendProfileData data)
	{
		// 承認した後の処理を登録しておく
		m_ApprovedFunc = delegate() {
			data.status = FriendStatus.Friend;
			data.is_new = CommonConstants.ON;
			m_approval_list.Remove(data);
			UpdateFirnedListTabLabel();
			CalcNewMarkNum();
			SetNewMarkNum();
			m_ApprovedFunc = null;
		};
		AcceptFriendRequest(data.user_id);
	}

	/// <summary>
	/// The entry leaves m_friend_all_list and UserDataManager.Friends, but its id stays in the
	/// ignore list, so search still cannot request that user while the window is open.
	/// </summary>
	void DenyFriend(SvFriendProfileData data)
	{
		// 拒否した後の処理を登録しておく
		m_DenyedFunc = delegate() {
			m_friend_all_list.Remove(data);
			UserDataManager.Friends.Remove(data.user_id);
			CalcNewMarkNum();
			SetNewMarkNum();
			m_DenyedFunc = null;
		};
		DenyFriendRequest(data.user_id);
	}

	/// <summary>
	/// After a confirmed request, the found profile joins the all list with whatever status the
	/// search returned, and its id joins the ignore list so that CanRequest returns false for it.
	/// m_find_friend is cleared while the cell stays shown.
	/// </summary>
	void RequestedFriend(SvFriendProfileData data)
	{
		// リクエストした後の処理を登録しておく
		m_RequestedFunc = delegate() {
			m_friend_all_list.Add(data);
			m_request_ignore_user_id_list.Add(data.user_id);
			// Re-sorted so that the added entry takes its place by last play time.
			m_friend_all_list.Sort(OrderDescByLastPlayTime);

			FriendUtil.OpenRequestedCompleteDialog (data.name);

			m_find_friend_cell.UpdateButtonState(0, false);

			m_find_friend = null;

			m_RequestedFunc = null;
		};
		RequestFriendRequest(data.user_id);
	}

	/// <summary>
	/// Only a playable share quest clears marks and jumps; otherwise a confirm dialog with the
	/// time-up text and an OK button is shown.
	/// </summary>
	void JumpFriendShare(SvFriendProfileData data){
		if (FriendUtil.CanPlayShareQuest (data)) {
			UpdateNewCount();
			QuestUtil.JumpFriendShareHub (data.share_quest_position_id);
		}else {
			UIDialogData dialog_data = new UIDialogData(
				null, 
				Localization.Get("FRIEND_SHARE_QUEST_TIMEUP_DIALOG_CONTEXT"), 
				DialogBase.Type.Confirm,
				Localization.Get("DIALOG_BUTTON_OK"), 
				null); 
			DialogMessage.Open(dialog_data);
		}
	}

	void HideFriendSearch()
	{
		// Unity's object test is false both when the panel was never created and after it has been
		// destroyed.
		if(m_friend_search)
		{
			m_friend_search.SetActive(false);
		}
	}

	/// <summary>
	/// Ids of every entry are added, whatever their status, so pending approvals also block a new
	/// request.
	/// </summary>
	void CreateRequestIgnoreUserIdList()
	{
		m_request_ignore_user_id_list = new List<int>(m_friend_all_list.Count);
		foreach (var data in m_friend_all_list)
		{
			m_request_ignore_user_id_list.Add(data.user_id);
		}
	}

	/// <summary>
	/// Returns false until OnOpen builds the list, then true only for ids not already present. For
	/// example, with ids {5, 9}, 7 gives true and 9 gives false.
	/// </summary>
	bool CanRequest(int user_id)
	{
		if (m_request_ignore_user_id_list == null)
		{
			return false;
		}
		return (m_request_ignore_user_id_list.Contains(user_id) == false);
	}

	bool ExistSearchFriend()
	{
		if (m_find_friend != null)
		{
			return (m_find_friend.user_id > 0 && string.IsNullOrEmpty(m_find_friend.name) == false);
		}
		return false;
	}

	/// <summary>
	/// Both flags give 3, friend only gives 1, approval only gives 2, and neither gives -1.
	/// </summary>
	int GetReadTarget()
	{
		if (m_exist_friend_new && m_exist_approval_new)
		{
			return ReadTarget.Both;
		}
		else if (m_exist_friend_new)
		{
			return ReadTarget.FriendOnly;
		}
		else if (m_exist_approval_new)
		{
			return ReadTarget.ApprovalOnly;
		}
		return -1;
	}

	/// <summary>
	/// Clears the selected tab's marks, then sends one read request covering every tab cleared so
	/// far; -1 fails the &gt; 0 test, so nothing is sent when no marks were cleared.
	/// </summary>
	void UpdateNewCount()
	{
		int tab_index = m_window.GetSelectedToggleIndex();
		UpdateNewCount(tab_index);
		// サーバに問い合わせる
		int read_target_index = GetReadTarget();
		if (read_target_index > 0)
		{
			ReadFriendRequest(read_target_index);
		}
	}

	/// <summary>
	/// Acts only when the tab has new entries: it sets that tab's flag, turns is_new off for every
	/// entry of that status, and recounts. The search tab or any other index leaves exist_new_data
	/// false, so nothing happens.
	/// </summary>
	void UpdateNewCount(int tab_index)
	{
		bool exist_new_data = false;
		int	  new_search_status = 0;
		switch (tab_index)
		{
		case TabType.FriendList:
			exist_new_data = (m_friend_new_count > 0);
			new_search_status = FriendStatus.Friend;
			break;

		case TabType.FriendApproval:
			exist_new_data = (m_approval_new_count > 0);
			new_search_status = FriendStatus.RecievedApproval;
			break;

		case TabType.FriendSearch:
			break;
		}

		if (exist_new_data)
		{
			if (new_search_status == FriendStatus.Friend)
			{
				m_exist_friend_new = true;
			}
			if (new_search_status == FriendStatus.RecievedApproval)
			{
				m_exist_approval_new = true;
			}
			foreach (var data in m_friend_all_list)
			{
				if (data.status == new_search_status)
				{
					data.is_new = CommonConstants.OFF;
				}
			}
			CalcNewMarkNum();
			SetNewMarkNum();
		}
	}

	/// <summary>
	/// Shows the Friend-status count against the server maximum; for example, 12 friends with a
	/// maximum of 50 append (12/50). Without a summary the maximum shows as 0.
	/// </summary>
	void UpdateFirnedListTabLabel()
	{
		int friend_count = 0;
		foreach (SvFriendProfileData data in m_friend_all_list)
		{
			if (data.status == FriendStatus.Friend)
			{
				friend_count++;
			}
		}

		int friend_num_max = 0;
		if (UserDataManager.FriendSummary != null)
		{
			friend_num_max = UserDataManager.FriendSummary.friend_num_max;
		}

		string text = Localization.Get("FRIEND_TAB_FRIEND_LIST");
		text += string.Format("({0}/{1})", friend_count, friend_num_max);
		m_window.SetToggleText(TabType.FriendList, text);
	}

	/// <summary>
	/// Latest last_play_time comes first. For example, with a at 100 and b at 200, a &lt;= b
	/// returns 1, so a sorts after b. Only the same object returns 0; distinct entries with equal
	/// times also return 1.
	/// </summary>
	int OrderDescByLastPlayTime(SvFriendProfileData a, SvFriendProfileData b)
	{
		if (ReferenceEquals(a, b)) { return 0; }
		// ミリ秒の表示差がないので比較は不等号である必要がある.
		return (a.last_play_time <= b.last_play_time) ? 1 : -1;
	}

	void SetUserSupportText(string text)
	{
		m_window.SetCenterLabelText(text);
	}

}
