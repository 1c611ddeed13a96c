/*
 * Parses a character dialogue row into fields and asks for the voice and character texture assets.
 * Field 0 is the branch and field 1 is skipped. Fields 2 to 10 hold character, text, texture
 * index, balloon, movement, voice, font size, speed and tap flag, and blank optional fields take
 * defaults.
 */
using System;

namespace Drama
{
    public class TalkCommand : IVoiceRequier, ITextureCharaRequier, ICommand
	{
		public int					id_text;
		public int					index_tex;
		public BALLOON_TYPE 	balloon;
		public CHARA_MOVEMENT	tween;
		public int 					id_voice;
		public int 					id_font_size;
		public int 					id_speed;
		public bool					is_need_tap;


		public void Parse(string[] datas)
		{
			Branch = datas[0];
			string wk = string.Empty;

			int i=1; // ブランチ部分のずらし

			// The character and text ids are required; int.Parse throws on a blank field.
			IdCharacter = int.Parse(datas[++i]);

			//一時的な処理
			if(  SingletonBase<DramaDataManager>.Instance.EnteringHero != null )
			{
				// An entering hero may map this id to another one, so every later lookup uses the
				// replaced id.
				IdCharacter = SingletonBase<DramaDataManager>.Instance.EnteringHero.Replace(IdCharacter);
			}

			id_text = int.Parse(datas[++i]);
			
			wk = datas[++i];
			if( string.IsNullOrEmpty( wk ) )
			{
				index_tex = 0;
			}
			else
			{
				index_tex = int.Parse(wk);
			}

			wk = datas[++i];
			if( string.IsNullOrEmpty( wk ) )
			{
				balloon = BALLOON_TYPE.NORMAL;
			}
			else
			{
				balloon = (BALLOON_TYPE)Enum.Parse(typeof(BALLOON_TYPE), wk );
			}

			wk = datas[++i];
			if( string.IsNullOrEmpty( wk ) )
			{
				tween = CHARA_MOVEMENT.NONE;
			}
			else
			{
				tween = (CHARA_MOVEMENT)Enum.Parse( typeof(CHARA_MOVEMENT), wk );
			}

			wk = datas[++i];
			// A blank field and the text of INVALID_VOICE_ID, "-1", both give INVALID_VOICE_ID.
			if( string.IsNullOrEmpty( wk ) || wk == DramaDef.INVALID_VOICE_ID.ToString())
			{
				IdVoice = DramaDef.INVALID_VOICE_ID;
			}
			else
			{
				IdVoice = int.Parse( wk );
			}

			wk = datas[++i];
			if( string.IsNullOrEmpty( wk ) )
			{
				id_font_size = 0;
			}
			else
			{
				id_font_size = int.Parse(wk);
			}

			++i;
			// Speed and the tap flag come from the fixed columns 9 and 10, which match where the
			// counter stands at this point.
			wk = datas[9];
			if( string.IsNullOrEmpty( wk ) )
			{
				id_speed = 0;
			}
			else
			{
				id_speed = int.Parse(wk);
			}
 
			++i;
			wk = datas[10];
			if( string.IsNullOrEmpty( wk ) )
			{
				// A blank tap column defaults to true.
				is_need_tap = true;
			}
			else
			{
				is_need_tap = DataParser.ParseBoolean( wk );
			}
		}

		#region implement of ICommand

		public string Branch { get; private set; }

		public COMMAND CmdType{ get{ return COMMAND.TALK; } }

		public ASSET AssetRequierment{ get{ return ASSET.VOICE | ASSET.TEX_CHARA; } }
		#endregion

		#region implement of ITextureCharaRequier
		public int IdCharacter{ get; private set; }
		#endregion

		#region implement of IVoiceRequier
		public int IdVoice { get; private set; }
		#endregion
	}
}
