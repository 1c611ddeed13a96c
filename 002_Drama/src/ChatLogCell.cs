/*
 * A chat log row that stores one server chat message, hands its display to
 * ChatMessageProcessor.ProcessCell, and relays requests to open a friend or hero dialog outward
 * through two events. SetScrollEvent lets a child listener pass its press, drag and scroll input
 * on to this cell's own components.
 */
using UnityEngine;
using System;

public class ChatLogCell : MonoBehaviour
{

	public event Action<int, object[]> eventOpenFriendDialog;
	public event Action<int, object[]> eventOpenHeroDialog;

	[SerializeField]
	private UICustomLabel m_label;

	private SSvChatMessage m_chat_msg;

	public UICustomLabel Label
	{
		get { return m_label; }
	}

	public SSvChatMessage ChatMessage
	{
		get { return m_chat_msg; }
	}

	public long UID
	{
		get { return ChatMessage.uid; }
	}

	public void Setup(SSvChatMessage chat_msg, ChatMessageProcessor.Tag.ParseData[] parse_datas)
	{
		// Stored before ProcessCell runs, so anything it reads from this cell through ChatMessage
		// or UID is already current.
		m_chat_msg = chat_msg;

		ChatMessageProcessor.ProcessCell(this, parse_datas);
	}

	public void SetScrollEvent(UIEventListener listener)
	{
		// Each gesture is re-sent as an OnPress, OnDrag or OnScroll message to the components on
		// this cell's GameObject, and nothing fails if none of them handles it.
		listener.onPress = delegate(GameObject go, bool state)
		{
			SendMessage("OnPress", state, SendMessageOptions.DontRequireReceiver);
		};

		listener.onDrag = delegate(GameObject go, Vector2 delta)
		{
			SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		};

		listener.onScroll = delegate(GameObject go, float delta)
		{
			SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
		};
	}

	//----------------------------------------------

	public void OpenFriendDialog(int user_id, object[] options)
	{
		// With no subscriber the request is silently dropped.
		if (eventOpenFriendDialog != null)
		{
			eventOpenFriendDialog(user_id, options);
		}
	}

	public void OpenHeroDialog(int hero_id, object[] options)
	{
		if (eventOpenHeroDialog != null)
		{
			eventOpenHeroDialog(hero_id, options);
		}
	}
}
