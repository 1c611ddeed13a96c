using UnityEngine;

namespace Drama
{
	/// <summary>
	/// What the talkers share: starting one line of a talk-like command in a box (text with its
	/// tags, font size, typing speed, voice) and the speaker's name.
	/// </summary>
	internal static class TalkLine
	{
		public static void Begin(TalkBox box, ICommand command, DramaTextData data)
		{
			int id_text = DramaDef.INVALID_TEXT_ID;
			int font_size = 0;
			int speed = 0;
			switch (command.CmdType)
			{
				case COMMAND.TALK:
				{
					TalkCommand cmd = (TalkCommand)command;
					id_text = cmd.id_text;
					font_size = cmd.id_font_size;
					speed = cmd.id_speed;
					break;
				}
				case COMMAND.TALK_OUT:
				{
					TalkOutsideCommand cmd = (TalkOutsideCommand)command;
					id_text = cmd.id_text;
					font_size = cmd.id_font_size;
					speed = cmd.id_speed;
					break;
				}
				case COMMAND.NARRATION:
					id_text = ((NarrationCommand)command).id_text;
					break;
				case COMMAND.TALK_SYS:
				{
					TalkSystemCommand cmd = (TalkSystemCommand)command;
					id_text = cmd.id_text;
					speed = cmd.id_speed;
					break;
				}
			}

			string line = string.Empty;
			if (id_text != DramaDef.INVALID_TEXT_ID)
			{
				line = StringTagProcessor.Translate(data.texts[id_text]);
			}
			box.m_label.fontSize = TalkBalloon.GetFontSize(font_size);
			box.m_chars_per_sec = TalkBalloon.GetSpeed(speed);
			box.SetText(line, DramaPlayer.s_do_typing);

			IVoiceRequier voice = command as IVoiceRequier;
			if (voice != null)
			{
				PlayVoice(voice.IdCharacter, voice.IdVoice);
			}
		}

		/// <summary>
		/// The voice is the entry IdVoice of the character's voice set, played through the sound
		/// manager; characters without a voice set stay silent.
		/// </summary>
		public static void PlayVoice(int chara_id, int id_voice)
		{
			if (id_voice == DramaDef.INVALID_VOICE_ID || chara_id == DramaDef.INVALID_CHARA_ID)
			{
				return;
			}
			CharacterData chara = DataTableManager.GetData<CharacterData>(chara_id);
			if (chara == null || chara.id_voice_set == -1)
			{
				return;
			}
			VoiceData voice = DataTableManager.GetData<VoiceData>(chara.id_voice_set, id_voice);
			if (voice == null)
			{
				return;
			}
			SeManager.PlaySE(voice.sound_name);
		}

		/// <summary>
		/// Name shown on the balloon: the entering crew's name for the crew maker's id, otherwise
		/// the character's; empty when unknown.
		/// </summary>
		public static string GetName(int chara_id)
		{
			if (chara_id == DramaDef.INVALID_CHARA_ID)
			{
				return string.Empty;
			}
			string name = null;
			if (chara_id == DramaDef.DYNAMIC_CHARA_CREW_ID)
			{
				DramaDataManager ddm = SingletonBase<DramaDataManager>.Instance;
				if (ddm != null && ddm.EnteringCrew != null)
				{
					name = ddm.EnteringCrew.Name;
				}
			}
			else
			{
				name = CharacterData.GetName(chara_id);
			}
			return name ?? string.Empty;
		}

		/// <summary>
		/// Balloon shape of a talk-like command; NORMAL for the others.
		/// </summary>
		public static BALLOON_TYPE GetBalloonType(ICommand command)
		{
			TalkCommand talk = command as TalkCommand;
			if (talk != null)
			{
				return talk.balloon;
			}
			TalkOutsideCommand talk_out = command as TalkOutsideCommand;
			if (talk_out != null)
			{
				return talk_out.balloon;
			}
			return BALLOON_TYPE.NORMAL;
		}

		/// <summary>
		/// Opens a closed balloon in the given shape, or reshapes an open one.
		/// </summary>
		public static void OpenBalloon(TalkBalloon balloon, BALLOON_TYPE type)
		{
			if (!balloon.IsEnabled)
			{
				balloon.SetEnable(true);
				balloon.SetBalloon(type);
				balloon.Open(type);
			}
			else if (balloon.Type != type)
			{
				balloon.SetBalloon(type);
				balloon.Animate(type);
			}
			balloon.HideArrow();
		}

		/// <summary>
		/// True while the balloon's open or close animation runs.
		/// </summary>
		public static bool IsAnimating(TalkBalloon balloon)
		{
			Animation anim = balloon.animation;
			return anim != null && anim.isPlaying;
		}
	}
}
