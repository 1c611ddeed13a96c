/*
 * Shows incoming popup chat messages one after another in a single label, each as the one-line
 * string from ChatMessageProcessor. ChatManager calls OnMessageUpdated, which copies new messages
 * from its popup list into a local queue. A coroutine then dequeues them, shows each for
 * m_update_interval seconds and removes it from ChatManager. Awake must run before Setup, which
 * drains existing messages and then subscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChatOneLineMessage : MonoBehaviour {

	[SerializeField]
	private UICustomLabel m_chat_label;
	[SerializeField]
	private float m_update_interval = 0.5f;

	/// <summary>
	/// Highest uid queued so far; only messages with a larger uid are queued, so each message is
	/// shown once.
	/// </summary>
	private long m_last_pop_uid;

	private Queue<SSvChatMessage> m_pop_msg_queue;

	private List<SSvChatMessage> m_remove_work;

	/// <summary>
	/// True while the coroutine runs, so a second run is not started.
	/// </summary>
	private bool m_update_on;

	public void Setup() {
		m_update_on = false;
		ForceUpdateOneLineMessage();
		SingletonBase<ChatManager>.Instance.OnMessageUpdated = OnMessageUpdated;
	}

	private void Awake() {
		m_last_pop_uid = 0;
		m_pop_msg_queue = new Queue<SSvChatMessage>();
		m_remove_work = new List<SSvChatMessage>();

		SetOneLineMessage(string.Empty);
		m_update_on = false;
	}

	private void OnDestroy() {
		StopUpdateOneLineMessage();
	}

	private void OnMessageUpdated() {

		foreach(var msg in SingletonBase<ChatManager>.Instance.PopMessageList) {

			// Messages already queued, or with a uid no larger than the last one queued, are
			// collected for removal instead.
			if(m_last_pop_uid < msg.uid && !m_pop_msg_queue.Contains(msg)) {
				m_pop_msg_queue.Enqueue(msg);
				m_last_pop_uid = msg.uid;
			}else {
				m_remove_work.Add(msg);
			}
		}

		// Removal happens only after the loop over PopMessageList has finished.
		foreach(var msg in m_remove_work) {
			SingletonBase<ChatManager>.Instance.RemovePopupMessage(msg);
		}

		if(!m_update_on && m_pop_msg_queue.Count > 0) {
			StartUpdateOneLineMessage();
		}
	}

	private void SetOneLineMessage(string msg) {
		m_chat_label.SetTagText(msg);
	}

	private void ForceUpdateOneLineMessage() {
		OnMessageUpdated();
	}

	private void StopUpdateOneLineMessage() {
		StopCoroutine(UpdateOneLineMessage());
	}

	private void StartUpdateOneLineMessage() {
		StartCoroutine(UpdateOneLineMessage());
	}

	private IEnumerator UpdateOneLineMessage() {
		m_update_on = true;

		float update_interval = 0.0f;
		while(m_pop_msg_queue.Count > 0) {

			// While the chat window is open the loop stops and the rest stays queued; a later
			// OnMessageUpdated starts a new run.
			if(ChatViewController.IsOpenWindow) {
				break;
			}

			// A message that fails TryParse is skipped with no wait, so the next one appears at
			// once.
			update_interval = m_update_interval;

			var msg = m_pop_msg_queue.Dequeue();

			ChatMessageProcessor.Tag.ParseData[] parse_datas = null;
			if(ChatMessageProcessor.TryParse(msg, out parse_datas)) {
				SetOneLineMessage(ChatMessageProcessor.GetOneLineMessage(msg, parse_datas));
			}else {
				// 解析失敗
				update_interval = 0.0f;
			}

			SingletonBase<ChatManager>.Instance.RemovePopupMessage(msg);

			yield return new WaitForSeconds(update_interval);
		}

		// Once the queue is empty or the loop stops, the label is cleared and the flag allows a
		// new run.
		SetOneLineMessage(string.Empty);
		m_update_on = false;
	}
}
