/*
 * Sends friend requests and moves to a friend's room scene. RequestFriend holds a connector and a
 * callback. Without a caller callback, its own CallbackRequest records isSuccess and sets isDone,
 * so the caller can poll them. VisitFriend fetches the other user's data, adds the name and level
 * to it, replaces the local user data and server time with it, then changes to the "sim_friend"
 * scene. A request-complete dialog and a share-quest availability check are also provided.
 */
using System;
using Dialog;

/// <summary>
/// フレンドに関する機能を提供するクラス.
/// </summary>
public class FriendUtil
{
    /// <summary>
    /// フレンド申請を行うためのクラス.
    /// </summary>
    public class RequestFriend
    {
        /// <summary>
        /// The same connector is used for every SendRequest on this instance.
        /// </summary>
        private ConnectBase m_Connector;
        private Action<bool, ServerWebResponse> m_Callback;


        /// <summary>
        /// フレンド申請を行うためのクラスを作成.
        /// </summary>
        /// <param name="connector">通信を担うコネクター.</param>
        /// <param name="callback">申請成功・失敗時のコールバック. 未指定の場合は内部でコールバック処理を行う.</param>
        public RequestFriend(ConnectBase connector, Action<bool, ServerWebResponse> callback)
        {
            m_Connector = connector;
            // isDone and isSuccess are updated only by CallbackRequest. When a caller callback is
            // given, both stay false.
            m_Callback = (callback != null) ? callback : CallbackRequest;

            isDone = false;
            isSuccess = false;
        }


        /// <summary>
        /// フレンド申請に対するレスポンスが返っているかどうか.
        /// </summary>
        public bool isDone { get; private set; }

        /// <summary>
        /// フレンド申請が正しく完了したかどうか.
        /// </summary>
        public bool isSuccess { get; private set; }


        /// <summary>
        /// フレンド申請を送信.
        /// </summary>
        /// <param name="user_id">申請するフレンドのユーザーID.</param>
        /// <param name="req_place">申請場所.</param>
        public void SendRequest(int user_id, int req_place)
        {
            // Sends the request with no error handlers.
            SendRequest(user_id, req_place, null, null);
        }

        /// <summary>
        /// フレンド申請を送信.
        /// </summary>
        /// <param name="user_id">申請するフレンドのユーザーID.</param>
        /// <param name="req_place">申請場所.</param>
        /// <param name="errmsgHandler">エラーハンドリングメソッド.</param>
        /// <param name="errmsgHandlerFatal">致命的エラーのハンドリングメソッド.</param>
        public void SendRequest(int user_id, int req_place, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal)
        {
            // Each call sends a new request with the same callback. isDone is never reset, so
            // after the first response it stays true.
            m_Connector.Request(
                GameRequestFriendRequest.Create(user_id, req_place),
                m_Callback, errorMessageHandler: errmsgHandler, errorMessageHandlerFatal: errmsgHandlerFatal);
        }


        /// <summary>
        /// Default callback. It stores the outcome for polling.
        /// </summary>
        private void CallbackRequest(bool success, ServerWebResponse response)
        {
            isSuccess = success;
            isDone = true;
        }
    }

    /// <summary>
    /// フレンド申請を行うための RequestFriend を作成.
    /// コールバック未指定の場合、この RequestFriend の申請に対するレスポンスは内部でコールバック処理を行います.
    /// </summary>
    /// <param name="connector">通信を担うコネクター.</param>
    /// <param name="callback">申請成功・失敗時のコールバック.</param>
    /// <returns>フレンド申請を行うためのインスタンス.</returns>
    public static RequestFriend CreateRequestFriend(ConnectBase connector, Action<bool, ServerWebResponse> callback = null)
    {
        // With the default null callback, the instance's internal polling is used.
        return new RequestFriend(connector, callback);
    }


	/// <summary>
	/// フレンド申請完了ダイアログを開く.
	/// </summary>
	public static void OpenRequestedCompleteDialog(string friend_name, Action opened = null, Action<WindowResponse.Reply> closed = null)
	{
		// The friend name fills {0} in the dialog body. The button label comes from the
		// FRIEND_RELEASE_DIALOG_OK_BTN key.
		UIDialogData data = new UIDialogData(
			Localization.Get("FRIEND_REQUESTED_DIALOG_TITLE"),
			string.Format(Localization.Get("FRIEND_REQUESTED_DIALOG_CONTEXT"), friend_name),
			DialogBase.Type.Confirm, Localization.Get("FRIEND_RELEASE_DIALOG_OK_BTN")
		);
		DialogMessage.Open(data, opened, closed);
	}

    /// <summary>
    /// 指定したフレンドの提督室に移動する.
    /// </summary>
    /// <param name="friend_user_id">フレンドのユーザーID.</param>
    /// <param name="friend_name">フレンドの名前.</param>
    /// <param name="friend_level">フレンドのレベル.</param>
    /// <param name="connector">通信を担うコネクター.</param>
    public static void VisitFriend(int friend_user_id, string friend_name, int friend_level, ConnectBase connector = null)
    {
        // コネクターが設定されていない場合は新しく作成する.
        if (connector == null)
        {
            connector = new ConnectBase();
        }
        
        connector.Request(GameGetUserDataOthersRequest.Create(friend_user_id), (bool success, ServerWebResponse response) =>
        {
            // On failure the callback does nothing, so no data is replaced and the scene does not
            // change.
            if (success)
            {
                GameGetUserDataOthersResponse res = response as GameGetUserDataOthersResponse;

                // プロフィール情報だとレベルの情報が内包されていないため、
                // レベルの情報だけとる必要がある
                res.user_data.param = new SvUserParam();
                // param is replaced by a new SvUserParam that holds only the name and level. Its
                // other fields keep their defaults.
                res.user_data.param.name = friend_name;
                res.user_data.param.level = friend_level;
                // The local user data is replaced before the scene change, so the friend scene
                // loads with the friend's data.
                UserDataManager.SetUserData(res.user_data, is_replace: true);
                // フレンド側のデータを上書いちゃったついでにサーバー時間も上書いておく
                TimeManager.ServerTime = res.server_time;

                // 他人の提督室に移動するとき、リソース節約のためUIは閉じておく
                if (SimMain.GetSimMain() != null)
                {
                    // Inside the sim scene, the player parameter UI is hidden and the scene is
                    // changed through SimMain. Otherwise the general scene change with sequential
                    // load is used.
                    UIPlayerParameter.SetActive(active: false);
                    // フレンドの提督室に移動
                    SimMain.ChangeSceneFromSim("sim_friend", SceneManager.Type.Object, false, false);
                }
                else
                {
                    // フレンドの提督室に移動
                    SceneManager.ChangeScene("sim_friend", is_sequential_load: true);
                }
            }
        }, false);
    }

    /// <summary>
    /// 指定したフレンドの提督室に移動する.
    /// </summary>
    /// <param name="friend_data">フレンドデータ.</param>
    /// <param name="connector">通信を担うコネクター.</param>
    public static void VisitFriend(SvFriendProfileData friend_data, ConnectBase connector = null)
    {
		// Passes the profile's id, name and level to the main overload.
		VisitFriend (friend_data.user_id, friend_data.name, friend_data.level, connector);
    }

    /// <summary>
    /// 指定したフレンドとシェアクエストが出来るかどうか.
    /// </summary>
    public static bool CanPlayShareQuest(SvFriendProfileData friend_data)
    {
        // Both a positive position id and a limit time strictly later than now are needed.
        return friend_data.share_quest_position_id > 0 && TimeUtil.GetDateTime(friend_data.share_quest_limit_time) > TimeUtil.Now;
    }
}
