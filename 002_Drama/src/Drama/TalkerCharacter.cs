using UnityEngine;

namespace Drama
{
	/// <summary>
	/// A character slot (left or right of the stage): the character's picture, which fades in and
	/// out and can jump or shake, and the character's talk balloon with the name plate.
	/// </summary>
	public class TalkerCharacter : MonoBehaviour, IDramaTalker
	{
		private const float FADE_SEC = 0.3f;
		private const float JUMP_SEC = 0.4f;
		private const float JUMP_HEIGHT = 30f;
		private const float SHAKE_SEC = 0.5f;
		private const float SHAKE_WIDTH = 12f;

		[SerializeField] private UITexture m_chara;
		[SerializeField] private TalkBalloon m_balloon;
		[SerializeField] private UILabel m_name;
		/// <summary>
		/// How far the balloon moves while an object picture is shown in the centre (PUT_OBJ).
		/// </summary>
		public Vector3 m_balloon_offset_with_object = new Vector3(0f, 120f, 0f);

		private int m_chara_id = DramaDef.INVALID_CHARA_ID;
		private LinearColor m_fade;
		private bool m_clear_after_fade = false;
		private Vector3 m_chara_pos;
		private Vector3 m_balloon_pos;
		private CHARA_MOVEMENT m_movement = CHARA_MOVEMENT.NONE;
		private float m_move_time;
		// A line asked for while the balloon was still closing opens once it has closed.
		private bool m_ready_pending = false;
		private ICommand m_ready_command;

		#region IDramaTalker
		public int CharacterID { get { return m_chara_id; } }

		public bool IsActive { get { return m_balloon.IsEnabled; } }

		public bool IsReadyToTalk
		{
			get { return !m_ready_pending && !TalkLine.IsAnimating(m_balloon) && m_fade.Ratio >= 1f; }
		}

		public bool IsTalking { get { return m_balloon.IsTyping; } }

		public TalkBox TalkingBox { get { return m_balloon; } }

		/// <summary>
		/// Closes the balloon at once; the character stays on the stage.
		/// </summary>
		public void Init()
		{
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

		public void BeginTalk(ICommand command, DramaTextData text)
		{
			TalkLine.Begin(m_balloon, command, text);
		}

		public void EndTalk()
		{
			CloseBalloon();
		}
		#endregion

		/// <summary>
		/// No character stands here.
		/// </summary>
		public bool IsEmpty { get { return m_chara_id == DramaDef.INVALID_CHARA_ID; } }

		/// <summary>
		/// The picture is fading or moving.
		/// </summary>
		public bool IsTweening { get { return m_fade.Ratio < 1f || m_movement != CHARA_MOVEMENT.NONE; } }

		void Awake()
		{
			m_fade = new LinearColor();
			m_fade.AddItem(m_chara);
			m_fade.SetColor(Color.clear);
			m_chara.mainTexture = null;
			m_chara_pos = m_chara.transform.localPosition;
			m_balloon_pos = m_balloon.transform.localPosition;
		}

		void Update()
		{
			UpdateReady();

			if (m_fade.Ratio < 1f)
			{
				m_fade.Update();
				if (m_fade.Ratio >= 1f && m_clear_after_fade)
				{
					m_clear_after_fade = false;
					m_chara.mainTexture = null;
				}
			}

			if (m_movement != CHARA_MOVEMENT.NONE)
			{
				UpdateMovement();
			}
		}

		/// <summary>
		/// Puts a character here (its picture fades in) or, with INVALID_CHARA_ID, takes it away
		/// (its balloon closes and the picture fades out); immediate skips the fades.
		/// </summary>
		public void SetCharacter(int chara_id, Texture2D tex, bool immediate)
		{
			if (chara_id == DramaDef.INVALID_CHARA_ID)
			{
				bool was_shown = m_chara_id != DramaDef.INVALID_CHARA_ID;
				m_chara_id = DramaDef.INVALID_CHARA_ID;
				if (immediate)
				{
					ClearCharacterImmediate();
					return;
				}
				if (was_shown)
				{
					CloseBalloon();
					FadeTo(Color.clear);
					m_clear_after_fade = true;
				}
				return;
			}

			bool changed = chara_id != m_chara_id || m_chara.mainTexture != tex;
			m_chara_id = chara_id;
			m_chara.mainTexture = tex;
			m_clear_after_fade = false;
			if (immediate)
			{
				m_fade.End();
				m_fade.SetColor(Color.white);
			}
			else if (changed)
			{
				m_fade.SetColor(Color.clear);
				FadeTo(Color.white);
			}
		}

		/// <summary>
		/// Takes the character and its balloon away at once.
		/// </summary>
		public void ClearCharacterImmediate()
		{
			m_chara_id = DramaDef.INVALID_CHARA_ID;
			m_clear_after_fade = false;
			m_fade.End();
			m_fade.SetColor(Color.clear);
			m_chara.mainTexture = null;
			m_movement = CHARA_MOVEMENT.NONE;
			m_chara.transform.localPosition = m_chara_pos;
			Init();
		}

		/// <summary>
		/// Starts closing the balloon if it is open.
		/// </summary>
		public void CloseBalloon()
		{
			m_ready_pending = false;
			m_name.text = string.Empty;
			if (m_balloon.IsEnabled && !m_balloon.IsClosing)
			{
				m_balloon.Close();
			}
		}

		public void ExecMovement(CHARA_MOVEMENT movement)
		{
			if (movement == CHARA_MOVEMENT.NONE)
			{
				return;
			}
			m_movement = movement;
			m_move_time = 0f;
		}

		/// <summary>
		/// Moves the balloon out of the way of the centre object picture, or back.
		/// </summary>
		public void ChangeBalloonPosition(bool has_object)
		{
			m_balloon.transform.localPosition = has_object ? m_balloon_pos + m_balloon_offset_with_object : m_balloon_pos;
		}

		private void FadeTo(Color to)
		{
			m_fade.from = m_chara.color;
			m_fade.to = to;
			m_fade.Start(FADE_SEC);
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
			TalkCommand talk = m_ready_command as TalkCommand;
			if (talk != null)
			{
				ExecMovement(talk.tween);
			}
		}

		private void UpdateMovement()
		{
			m_move_time += Time.deltaTime;
			float length = m_movement == CHARA_MOVEMENT.JUMP ? JUMP_SEC : SHAKE_SEC;
			float t = Mathf.Clamp01(m_move_time / length);
			Vector3 offset = Vector3.zero;
			if (m_movement == CHARA_MOVEMENT.JUMP)
			{
				offset.y = Mathf.Sin(t * Mathf.PI) * JUMP_HEIGHT;
			}
			else
			{
				offset.x = Mathf.Sin(t * Mathf.PI * 6f) * SHAKE_WIDTH * (1f - t);
			}
			m_chara.transform.localPosition = m_chara_pos + offset;
			if (t >= 1f)
			{
				m_movement = CHARA_MOVEMENT.NONE;
				m_chara.transform.localPosition = m_chara_pos;
			}
		}
	}
}
