using UnityEngine;

/// <summary>
/// Window after a quest won with a helper who is not yet a friend (Battle/result_friend): it shows
/// the helper and can send them a friend request; it ends (m_end) when the request is answered or
/// the player declines. It goes (its "result_friend" group) once the next scene is built.
/// </summary>
public class UIResultFriend : MonoBehaviour
{
	private const int REQ_PLACE_BATTLE = 2;		// "where the request was made" sent with it

	public UILabel m_name_label;
	public UILabel m_level_label;
	public UIButton m_request_button;
	public UIButton m_close_button;

	public bool m_end;
	public bool m_requested;

	private SvFriendProfileData m_helper;
	private ConnectBase m_connector;

	public void Open(SvFriendProfileData helper)
	{
		m_helper = helper;
		m_end = false;
		m_requested = false;
		SceneManager.SetLoadedSceneDelegate(OnNextSceneLoaded);
		if (m_name_label != null) { m_name_label.text = helper.name; }
		if (m_level_label != null) { m_level_label.text = helper.level.ToString(); }
		if (m_request_button != null)
		{
			UIEventListener.Get(m_request_button.gameObject).onClick = OnClickRequest;
		}
		if (m_close_button != null)
		{
			UIEventListener.Get(m_close_button.gameObject).onClick = go => { if (!m_requested) { m_end = true; } };
		}
	}

	private void OnNextSceneLoaded()
	{
		SceneManager.RemoveLoadedSceneDelegate(OnNextSceneLoaded);
		UIManager.ClearGroup("result_friend");
	}

	private void OnClickRequest(GameObject go)
	{
		if (m_requested || m_helper == null)
		{
			return;
		}
		m_requested = true;
		m_connector = new ConnectBase();
		FriendUtil.CreateRequestFriend(m_connector, (bool success, ServerWebResponse response) =>
		{
			m_end = true;
		}).SendRequest(m_helper.user_id, REQ_PLACE_BATTLE);
	}
}
