using UnityEngine;

namespace Drama
{
	/// <summary>
	/// The narration box: lines with no speaker; the box shows while it speaks and hides on
	/// EndTalk.
	/// </summary>
	public class TalkerNarration : MonoBehaviour, IDramaTalker
	{
		[SerializeField] private TalkBox m_box;

		public int CharacterID { get { return DramaDef.INVALID_CHARA_ID; } }

		public bool IsActive { get { return m_box.IsEnabled; } }

		public bool IsReadyToTalk { get { return true; } }

		public bool IsTalking { get { return m_box.IsTyping; } }

		public TalkBox TalkingBox { get { return m_box; } }

		public void Init()
		{
			m_box.SetEnable(false);
		}

		public void ReadyForTalk(ICommand command)
		{
			m_box.SetEnable(true);
			m_box.HideArrow();
		}

		public void BeginTalk(ICommand command, DramaTextData text)
		{
			m_box.SetEnable(true);
			TalkLine.Begin(m_box, command, text);
		}

		public void EndTalk()
		{
			m_box.SetEnable(false);
		}
	}
}
