/*
 * Holds the data a drama run works with. DramaTextData parses an id/text line file into a
 * dictionary, and DramaProperty loads named assets into its texture, text and effect dictionaries
 * and later drops them. LogRecord turns talk, outside-talk and narration commands into formatted
 * backlog strings by looking up each command's text id in a DramaTextData. Load needs textures,
 * texts and effects already assigned, and Unload nulls them, so a reused property needs them
 * assigned again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Drama
{
	public class LogRecord
	{
		public List<string> m_log = new List<string>();

		//-------------------------------------------------

		public void AddRecord( ICommand cmd, DramaTextData text )
		{
			if ( cmd.CmdType == COMMAND.TALK )
			{
				var talk_cmd = (TalkCommand)cmd;
				//キャラクターIDがないならノーマル状態ということなので無視
				if ( talk_cmd.IdCharacter != -1 )
				{
					var chara = DataTableManager.GetData<CharacterData>( talk_cmd.IdCharacter );
					string chara_name = DataTableManager.GetText(chara.id_name);
					AddRecord( chara_name, text.texts[talk_cmd.id_text] );
				}
			}
			else if ( cmd.CmdType == COMMAND.NARRATION )
			{
				var narration_cmd = (NarrationCommand)cmd;
				AddRecord( string.Empty, text.texts[narration_cmd.id_text] );
			}
			else if ( cmd.CmdType == COMMAND.TALK_OUT )
			{
				var talk_out_cmd = (TalkOutsideCommand)cmd;
				//キャラクターIDがないならノーマル状態ということなので無視
				if ( talk_out_cmd.IdCharacter != -1 )
				{
					// Unlike the TALK branch, a name lookup that returns null is logged under
					// "???".
					var chara_name = CharacterData.GetName( talk_out_cmd.IdCharacter );
					if ( chara_name == null ) chara_name = "???";
					AddRecord( chara_name, text.texts[talk_out_cmd.id_text] );
				}
			}
		}

		/// <summary>
		/// Runs the text through StringTagProcessor and colours the speaker, then stores speaker
		/// and text on separate lines; narration passes an empty speaker.
		/// </summary>
		public void AddRecord( string spoken, string text )
		{
			text = StringTagProcessor.Translate( text );

			ColorCode.ApplyColor_String( ref spoken, ColorType.DramaLogTalker );

			string log = spoken + System.Environment.NewLine + text;
			m_log.Add( log );
		}
	}

	public class DramaTextData
	{
		public Dictionary<int, string> texts = new Dictionary<int, string>();

		public DramaTextData( string str )
		{
			using( StringReader sr = new StringReader( str ) )
			{
				Parse( sr );
			}
		}

		/// <summary>
		/// Lines alternate id and text: "3" then "Hi&lt;br&gt;there" stores texts[3] = "Hi" +
		/// NewLine + "there". A non-numeric id line throws FormatException, a repeated id throws
		/// ArgumentException, and a trailing id with no text line is dropped.
		/// </summary>
		private void Parse( System.IO.StringReader reader )
		{

			int id = 0;
			int i = 0;
			// Peek returns -1 only at the end of the input.
			while( -1 < reader.Peek() )
			{
				if( i % 2 == 0 )
				{
					id = int.Parse( reader.ReadLine() );
				}
				else
				{
					string text = reader.ReadLine();
					text = text.Replace( "<br>", System.Environment.NewLine );
					texts.Add( id, text );
				}
				++i;
			}
		}
	}

	/// <summary>
	/// ドラマを実行する際のプロパティ
	/// </summary>
	public class DramaProperty
	{
		public Transform position;
		public Dictionary<ALIGNMENT, Transform> alignment_nodes;
		public Dictionary<CHARA_POS, TalkerCharacter> characters;
		public UITexture tex_obj;
		public Dictionary<TALKER, IDramaTalker> talkers;
		public GameObject buttons;
		public Dictionary<string, Texture2D> textures;
		public Dictionary<string, DramaTextData> texts;			//ここはテキスト特殊表現があるので専用クラスに格納(key=テキスト番号それ以外=格納したときに指定された名前)
		public Dictionary<string, Object> effects;
		public List<SelectionSetCommand> sel_set_pool;
		public List<string> selected_tags;
		public List<string> chara_branch_tags;
		public DramaFade fade;
		public LogRecord log;
		public DramaTextData serif_data;

		/// <summary>
		/// BG, TEX_CHARA and TEX_OBJ all land in the one textures dictionary keyed by trimmed file
		/// name, so two paths with the same name throw on Add; other ASSET values are skipped.
		/// </summary>
		public void Load( IEnumerator<KeyValuePair<string, ASSET>> assets )
		{
			while( assets.MoveNext() )
			{
				string key = assets.Current.Key;

				Object obj = null;
				switch( assets.Current.Value )
				{
					case ASSET.BG:
						LoadAsset( ref key, ref obj );
						textures.Add( key, (Texture2D)obj );
						break;
					case ASSET.TEX_CHARA:
						LoadAsset( ref key, ref obj );
						textures.Add( key, (Texture2D)obj );
						break;
					case ASSET.TEX_OBJ:
						LoadAsset( ref key, ref obj );
						textures.Add( key, (Texture2D)obj );
						break;
					case ASSET.TEXT:
						LoadAsset( ref key, ref obj );
						var text = (TextAsset)obj;
						texts.Add( key, new DramaTextData( text.text ) );
						break;
					case ASSET.EFFECT:
						LoadAsset( ref key, ref obj );
						effects.Add( key, obj );
						break;
				}
			}
		}

		/// <summary>
		/// Loads by the full path, then rewrites the key in place to the bare name:
		/// "chara/face01.png" gives slash_pos 6, cut "face01.png", dot_pos 6 and key "face01".
		/// </summary>
		private void LoadAsset( ref string file_name, ref Object asset )
		{
			asset = ResourceLoader.Load( file_name );

			//ファイル名のみにして拡張子を消す
			int slash_pos = file_name.LastIndexOf( '/' ) + 1;	//「/」がなくても+1するので-1の場合は0になる
			string file_name_cut = file_name.Substring( slash_pos );
			int dot_pos = file_name_cut.LastIndexOf( '.' );
			file_name = dot_pos < 0 ? file_name_cut : file_name_cut.Remove( dot_pos );
		}

		/// <summary>
		/// アンロードする
		/// </summary>
		public void Unload()
		{
			//Assetのdisposeは全体リソース管理側(ResourceCashManager)の仕事になったので消去しない
			if( textures != null ) { textures.Clear(); textures = null; }
			if( texts != null ) { texts.Clear(); texts = null; }
			if( effects != null ) { effects.Clear(); effects = null; }
			if( talkers != null ) { talkers.Clear(); talkers = null; }
			if( characters != null ) { characters.Clear(); characters = null; }
			if( sel_set_pool != null ) { sel_set_pool.Clear(); sel_set_pool = null; }
			if( selected_tags != null ) { selected_tags.Clear(); selected_tags = null; }
			if( chara_branch_tags != null ) { chara_branch_tags.Clear(); chara_branch_tags = null; }
			// serif_data is only dropped, while position, alignment_nodes, tex_obj, buttons, fade
			// and log are left as they are.
			serif_data = null;
		}
	}
}
