/*
 * Parses a row for text spoken by the outside talker. It uses TalkCommand's column layout but
 * leaves the texture and movement columns unread. A blank character gives 0, blank text gives
 * INVALID_TEXT_ID and a blank balloon gives NORMAL; the tap flag defaults to true.
 */
using System;

namespace Drama
{
	public class TalkOutsideCommand : IVoiceRequier, ICommand
	{
		public int				id_text;
		public BALLOON_TYPE 	balloon;
		public int 				id_voice;
		public int 				id_font_size;
		public int				id_speed;
		public bool				is_need_tap;


		public void Parse(string[] datas)
		{
			Branch = datas[0];
			string wk = string.Empty;

			int i=1; // ブランチ部分のずらし

			wk = datas[++i];
			if( string.IsNullOrEmpty( wk ) )
			{
				IdCharacter = 0;
			}
			else
			{
				IdCharacter = int.Parse(wk);
			}
			
			wk = datas[++i];
			if( string.IsNullOrEmpty( wk ) )
			{
				id_text = DramaDef.INVALID_TEXT_ID;
			}
			else
			{
				id_text = int.Parse(wk);
			}

			// Skipping column 4 keeps the counter aligned, so the balloon is read from column 5.
			++i; // 画像ID

			wk = datas[++i];
			if( string.IsNullOrEmpty( wk ) )
			{
				balloon = BALLOON_TYPE.NORMAL;
			}
			else
			{
				balloon = (BALLOON_TYPE)Enum.Parse(typeof(BALLOON_TYPE), wk );
			}

			// Column 6 is skipped, so the voice comes from column 7 and the font size from column
			// 8.
			++i; // 動き

			wk = datas[++i];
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
			// Speed and the tap flag are read from the fixed columns 9 and 10; blank speed gives
			// 0.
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
				is_need_tap = true;
			}
			else
			{
				is_need_tap = DataParser.ParseBoolean( wk );
			}
		}

		#region implement of ICommand

		public string Branch { get; private set; }

		public COMMAND CmdType{ get{ return COMMAND.TALK_OUT; } }

		public ASSET AssetRequierment{ get{ return ASSET.NONE; } }
		#endregion

		#region implement of IVoiceRequier
		public int IdCharacter{ get; private set; }
		public int IdVoice { get; private set; }
		#endregion
	}
}
