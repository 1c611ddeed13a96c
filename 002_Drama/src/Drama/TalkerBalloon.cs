using UnityEngine;

namespace Drama
{
	/// <summary>
	/// The balloon of a speaker outside the picture (TALK_OUT): a balloon with the speaker's name
	/// and no character picture. It opens on the first line and stays open until EndTalk or Init.
	/// </summary>
	public class TalkerBalloon : MonoBehaviour, IDramaTalker
	{
		[SerializeField] private TalkBalloon m_balloon;
		[SerializeField] private UILabel m_name;

		private int m_chara_id = DramaDef.INVALID_OUTER_ID;
		private bool m_ready_pending = false;
		private ICommand m_ready_command;

		public int CharacterID { get { return m_chara_id; } }

		public bool IsActive { get { return m_balloon.IsEnabled; } }

		public bool IsReadyToTalk { get { return !m_ready_pending && !TalkLine.IsAnimating(m_balloon); } }

		public bool IsTalking { get { return m_balloon.IsTyping; } }

		public TalkBox TalkingBox { get { return m_balloon; } }

		/// <summary>
		/// Closes the balloon at once and forgets the speaker.
		/// </summary>
		public void Init()
		{
			m_chara_id = DramaDef.INVALID_OUTER_ID;
			m_ready_pending = false;
			m_ready_command = null;
			m_balloon.SetEnable(false);
			m_name.text = string.Empty;
		}

		public void ReadyForTalk(ICommand command)
		{
			m_ready_command = command;
			m_ready_pending = true;
			UpdateReady();
		}

		/// <summary>
		/// TalkOutsideHandler begins without ReadyForTalk, so a closed balloon is opened here.
		/// </summary>
		public void BeginTalk(ICommand command, DramaTextData text)
		{
			m_ready_pending = false;
			IVoiceRequier speaker = command as IVoiceRequier;
			if (speaker != null)
			{
				m_chara_id = speaker.IdCharacter;
			}
			TalkLine.OpenBalloon(m_balloon, TalkLine.GetBalloonType(command));
			m_name.text = TalkLine.GetName(m_chara_id);
			TalkLine.Begin(m_balloon, command, text);
		}

		public void EndTalk()
		{
			m_ready_pending = false;
			m_name.text = string.Empty;
			if (m_balloon.IsEnabled && !m_balloon.IsClosing)
			{
				m_balloon.Close();
			}
		}

		void Update()
		{
			UpdateReady();
		}

		private void UpdateReady()
		{
			if (!m_ready_pending || m_balloon.IsClosing)
			{
				return;
			}
			m_ready_pending = false;
			TalkLine.OpenBalloon(m_balloon, TalkLine.GetBalloonType(m_ready_command));
			m_name.text = TalkLine.GetName(m_chara_id);
		}
	}
}
