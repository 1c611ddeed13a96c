/*
 * Turns raw chat messages into the text shown in the chat log and in the one-line ticker, and
 * builds the embedded tags that link a hero or quest into a message. A tag has the form
 * ${identifier:name:payload}$. The nested Parser finds tags with a regular expression and hands
 * each one to the parser registered for its identifier, which splits a localized template into
 * ParseData segments. TryParse must run first. Its segments then go to ProcessCell, which writes
 * the label text and spawns tappable overlay prefabs per segment, or to GetOneLineMessage, which
 * joins them into one string. Messages without a tag take a simple path: user name, message and
 * time stamp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LinqWrapper;

/// <summary>
/// チャットメッセージの解析/加工クラス.
/// </summary>
public class ChatMessageProcessor {

	/// <summary>
	/// Prefab indexes passed to ChatViewController.InstatiateCell; ParseData.prefab_index holds one
	/// of these, and None means no overlay is spawned for that segment.
	/// </summary>
	private class CellPrefabIndex {
		public const int None = -1;
		public const int Touch = 0;
		public const int Button = 1;
	}

	/// <summary>
	/// Separator appended after every segment and between name and message; the widths measured in
	/// ProcessCell_TagMessage include it.
	/// </summary>
	private const string SPACE = " ";

	/// <summary>
	/// <!>注意</!>メッセージを解析するパーサー.
	/// 先に定義したものが先に置き換わる.
	/// </summary>
	private static Tag.Parser m_parser = new Tag.Parser();

	/// <summary>
	/// タグが含まれているかどうか.
	/// </summary>
	/// <returns><c>true</c> if contains ste; otherwise, <c>false</c>.</returns>
	/// <param name="text">Text.</param>
	public static bool ContainsChatTag(string text) {
		return m_parser.ContainsTag(text);
	}

	/// <summary>
	/// エスケープする.
	/// </summary>
	/// <returns>エスケープ文字列.</returns>
	/// <param name="text">Text.</param>
	public static string Escape(string text, string esc_str) {
		return m_parser.Escape(text, esc_str);
	}

	/// <summary>
	/// 英雄チップの生成.
	/// </summary>
	/// <returns>The hero tag.</returns>
	/// <param name="hero_id">Hero Unique Identifier.</param>
	/// <param name="options">Options.</param>
	public static string CreateHeroTag(int hero_id, params object[] options) {
		return m_parser.CreateTag(Tag.Identifier.Hero, hero_id, options);
	}

	/// <summary>
	/// クエストチップの生成.
	/// </summary>
	/// <returns>The quest tag.</returns>
	/// <param name="quest_id">Quest Unique Identifier.</param>
	/// <param name="options">Options.</param>
	public static string CreateQuestTag(int quest_id, params object[] options) {
		return m_parser.CreateTag(Tag.Identifier.Quest, quest_id, options);
	}

	/// <summary>
	/// メッセージを解析する.
	/// </summary>
	/// <param name="chat_msg">Chat message.</param>
	/// <param name="parse_datas">Parse datas.</param>
	public static bool TryParse(SSvChatMessage chat_msg, out Tag.ParseData[] parse_datas) {

		// Cleared first, so every false return and every message without tags leaves the caller
		// holding null.
		parse_datas = null;

		// A category with no room data fails before any parsing is attempted.
		var room = ChatViewController.GetChatRoomData(chat_msg.cat);
		if(room == null) {
			return false;
		}
			
		// Only tagged messages produce segments; a plain message returns true with parse_datas
		// still null, and the display methods then take their simple path and never read it.
		if(ContainsChatTag(chat_msg.msg)) {
			parse_datas = m_parser.Parse(chat_msg, room.color);
			if(parse_datas == null) {
				return false;
			}
			// One null or failed segment rejects the whole message, so callers never render a
			// partly parsed tag.
			for(int i=0; i< parse_datas.Length; ++i) {
				if(parse_datas[i] == null || parse_datas[i].parse_error) {
					return false;
				}
			}
		}
			
		return true;
	}

	/// <summary>
	/// セルを加工.
	/// </summary>
	/// <param name="cell">Cell.</param>
	/// <param name="tags">Tags.</param>
	public static void ProcessCell(ChatLogCell cell, Tag.ParseData[] tags) {

		var chat_msg = cell.ChatMessage;
		// Same room check as TryParse; without room data the cell is left untouched.
		var room = ChatViewController.GetChatRoomData(chat_msg.cat);
	
		if(room == null) {
			return ;
		}

		// The branch is chosen again from the message text, so tags must be the result of TryParse
		// for this same message.
		if(ContainsChatTag(chat_msg.msg)) {
			ProcessCell_TagMessage(cell, tags);
		}else {
			ProcessCell_SimpleMessage(cell, room);
		}
	}

	/// <summary>
	/// 通常チャットメッセージを一行だけの文字列に変換.
	/// </summary>
	/// <param name="chat_msg">Chat message.</param>
	/// <param name="tags">Tags.</param>
	public static string GetOneLineMessage(SSvChatMessage chat_msg, Tag.ParseData[] tags) {

		// Returns an empty string when the category has no room data.
		var room = ChatViewController.GetChatRoomData(chat_msg.cat);
		if(room == null) {
			return string.Empty;
		}

		if(ContainsChatTag(chat_msg.msg)) {
			return GetOneLineMessage_TagMessage(chat_msg, tags);
		}else {
			return GetOneLineMessage_SimpleMessage(chat_msg, room);
		}
	}

	/// <summary>
	/// Body is the localized text, a space, then the time string from TimeUtil in parentheses.
	/// </summary>
	private static string GetFormattedMessage(SSvChatMessage chat_msg, ChatRoomData room) {
		string msg = LocalizeMessage(chat_msg, room.cat_type);
		msg += SPACE;
		msg += MessageTimeStamp(chat_msg);
		return msg;
	}

	/// <summary>
	/// メッセージのローカライズ処理.
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="chat_msg">Chat message.</param>
	/// <param name="cat_type">Cat type.</param>
	private static string LocalizeMessage(SSvChatMessage chat_msg, ChatCategory cat_type) {
		// 現状はシステムチャットのみメッセージの内容がデータとして渡さレルため
		// データテーブルから検索する
		if(cat_type == ChatCategory.SYSTEM){

			// System messages carry a text table id as digits; when it parses and the table has
			// text for it, that text is shown, otherwise the raw message is.
			int id = 0;
			if(int.TryParse(chat_msg.msg, out id)) {
				if(DataTableManager.GetText(id) != null) {
					return DataTableManager.GetText(id);
				}
			}
		}

		return chat_msg.msg;
	}

	/// <summary>
	/// 時間表示.
	/// </summary>
	/// <returns>The time stamp.</returns>
	/// <param name="chat_msg">Chat message.</param>
	private static string MessageTimeStamp(SSvChatMessage chat_msg) {
		return "(" + TimeUtil.Date2String(chat_msg.time_stamp, TimeUtil.DATE_TYPE.TIME) + ")";
	}

	/// <summary>
	/// タグを含むメッセージを加工する.
	/// </summary>
	/// <param name="cell">Cell.</param>
	/// <param name="parse_datas">Parse datas.</param>
	private static void ProcessCell_TagMessage(ChatLogCell cell, Tag.ParseData[] parse_datas) {

		// The cell's own label shows the whole text; overlay prefabs are laid over parts of it to
		// make those parts tappable.
		UICustomLabel label = cell.Label;

		// With no segments the label is blanked and no overlays are created.
		if(parse_datas == null) {
			label.SetTagText(string.Empty);
			return ;
		}
		
		string message = string.Empty;
		// Width of one space glyph, taken off Button overlays so they do not cover the trailing
		// separator.
		float space_width = GetSpaceWidth();
		// Running x at which the next segment starts, relative to the cell origin, because
		// AddChild resets every overlay to zero.
		var position_offset = Vector2.zero;
		foreach(Tag.ParseData data in parse_datas) {

			// Each segment is measured with its trailing space, exactly as it is appended to the
			// label, and the offset then advances by that width; with segments 40 and 60 wide, the
			// second overlay sits at x = 40 whether or not the first got an overlay.
			var message_work = data.message + SPACE;
			var message_work_parsed = TranslateCustomLabel(message_work, label);
			var message_work_size = CalculatePrintedSize(message_work_parsed, label);

			GameObject cell_instance = null;
			// Button segments (hero tags) get a child label with their own text and a width
			// trimmed by the space; Touch segments (user names) get a bare widget covering the
			// full measured width; any other index, such as a quest segment, gets no overlay.
			if(data.prefab_index == CellPrefabIndex.Button) {
				cell_instance = InstatiateCell(data.prefab_index);
				AddChild(cell.transform, cell_instance.transform);

				var label_comp = cell_instance.GetComponent<UICustomLabel>();
				label_comp.SetTagText(message_work);
				// Example: a measured width of 83.4 with a 4-pixel space gives CeilToInt(79.4) =
				// 80.
				label_comp.width = Mathf.CeilToInt(message_work_size.x - space_width);

				var pos = cell_instance.transform.localPosition;
				pos.x += position_offset.x;	// 原点補正
				cell_instance.transform.localPosition = pos;
			}else if(data.prefab_index == CellPrefabIndex.Touch) {
				cell_instance = InstatiateCell(data.prefab_index);
				AddChild(cell.transform, cell_instance.transform);

				var widget = cell_instance.GetComponent<UIWidget>();
				widget.width = Mathf.CeilToInt(message_work_size.x);

				var pos = cell_instance.transform.localPosition;
				pos.x += position_offset.x;	// 原点補正
				cell_instance.transform.localPosition = pos;
			}

			// null以外はイベントを設定
			if(cell_instance) {
				UIEventListener listener = null;
				// User overlays open the friend dialog with the id stored in the segment, while
				// Hero overlays take the listener from a child and open the hero dialog with the
				// id and the level, evolve count, rarity and awaking type options. Quest segments
				// register nothing.
				switch(data.tag_type) {
				case Tag.Type.User:
					{
						listener = cell_instance.GetComponent<UIEventListener>();
						SetDelegate(listener, cell.OpenFriendDialog, data.id, data.options);
						cell.SetScrollEvent(listener);
						break;
					}

				case Tag.Type.Hero:
					{
						listener = cell_instance.GetComponentInChildren<UIEventListener>();
						SetDelegate(listener, cell.OpenHeroDialog, data.id, data.options);
						cell.SetScrollEvent(listener);
						break;
					}

				case Tag.Type.Quest: {
						break;
					}

				default:
					break;
				}
			}

			// X位置を更新
			position_offset.x += message_work_size.x;

			// メッセージproc
			message += message_work;
		}

		// Set once after the loop, so the label receives every segment joined, each followed by a
		// space.
		label.SetTagText(message);
	}

	/// <summary>
	/// 通常メッセージを加工する.
	/// </summary>
	/// <param name="cell">Cell.</param>
	private static void ProcessCell_SimpleMessage(ChatLogCell cell, ChatRoomData room) {

    // A single Touch overlay is sized to the colored user name only, so tapping the name opens the
    // friend dialog for chat_msg.user_id while the message body is not tappable.
    GameObject cell_instance = InstatiateCell(CellPrefabIndex.Touch);
    AddChild(cell.transform, cell_instance.transform);

    SSvChatMessage chat_msg = cell.ChatMessage;
    // Name and body are colored separately with the room color, and only the name's width is
    // measured.
    string user_name = SetColorTag(ChatUtil.GetUserNameText(chat_msg.user), room.color);
    string msg = GetFormattedMessage(chat_msg, room);
    msg = SetColorTag(msg, room.color);

    UIWidget widget = cell_instance.GetComponent<UIWidget>();
    string user_name_parsed = TranslateCustomLabel(user_name, cell.Label);
    Vector2 user_name_size = CalculatePrintedSize(user_name_parsed, cell.Label);
    widget.width = Mathf.CeilToInt(user_name_size.x);

    cell.Label.SetTagText(user_name + SPACE + msg);

    UIEventListener listener = cell_instance.GetComponent<UIEventListener>();
    SetDelegate(listener, cell.OpenFriendDialog, chat_msg.user_id);
    cell.SetScrollEvent(listener);
	}

	/// <summary>
	/// タグを含むメッセージを文字列に変換.
	/// </summary>
	/// <returns>The one line message.</returns>
	/// <param name="chat_msg">Chat message.</param>
	/// <param name="parse_datas">Parse datas.</param>
	private static string GetOneLineMessage_TagMessage(SSvChatMessage chat_msg, Tag.ParseData[] parse_datas) {
		
		// Null segments give an empty string; otherwise each segment's message is followed by one
		// space, so the result ends with a trailing space.
		if(parse_datas == null) {
			return string.Empty;
		}
		
		string message = string.Empty;
		foreach(Tag.ParseData data in parse_datas) {
			message += data.message;
			message += SPACE;
		}
		
		return message;
	}

	/// <summary>
	/// 通常メッセージを文字列に変換.
	/// </summary>
	/// <returns>The one line message.</returns>
	/// <param name="chat_msg">Chat message.</param>
	/// <param name="room">Room.</param>
	private static string GetOneLineMessage_SimpleMessage(SSvChatMessage chat_msg, ChatRoomData room) {

		// Unlike the cell path, name, space and formatted body are joined first, and the whole
		// line gets one color tag.
		string user_name = ChatUtil.GetUserNameText(chat_msg.user);
		string msg = GetFormattedMessage(chat_msg, room);
		string result = string.Empty;

		result += user_name;
		result += SPACE;
		result += msg;

		result = SetColorTag(result, room.color);

		return result;
	}

	private static GameObject InstatiateCell(int index) {
		return ChatViewController.Instance.InstatiateCell(index);
	}

	/// <summary>
	/// Wraps text in the color markup ColorCode defines for the given type; used for every segment
	/// and for the plain path.
	/// </summary>
	private static string SetColorTag(string text, ColorType color_type) {
		return ColorCode.GetTextColorCode(text, color_type);
	}

	/// <summary>
	/// Parents child under root and resets its local position, scale and rotation, so callers
	/// position overlays by adding offsets to zero.
	/// </summary>
	private static void AddChild(Transform root, Transform child) {
		child.transform.parent = root;
		child.localPosition = Vector3.zero;
		child.localScale = Vector3.one;
		child.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Replaces rather than adds to the listener's onClick; the lambda captures id and options, so
	/// each overlay calls back with its own values. A null listener is skipped.
	/// </summary>
	private static void SetDelegate(UIEventListener listener, Action<int, object[]> delg, int id, object[] options = null) {
		if(listener != null) {
			listener.onClick = (go) => {
				delg(id, options);
			};
		}
	}

	/// <summary>
	/// Reads the space glyph from NGUIText's shared static font state, that is, whatever
	/// UpdateNGUIText last loaded.
	/// </summary>
	private static float GetSpaceWidth() {
		return NGUIText.GetGlyphWidth((int)' ', 0);
	}

	/// <summary>
	/// Measurement must see the text as the label prints it, so any string containing '&lt;' is run
	/// through StringTagProcessor first; other strings are measured as they are.
	/// </summary>
	private static string TranslateCustomLabel(string str, UICustomLabel label) {
		if(str.Contains("<")) {	// カスタムラベルタグ変換
			string attribute;
			var parsed_str = StringTagProcessor.Process(str, label, out attribute);
			label.Clear();
			return parsed_str;
		}
		return str;
	}

	private static Vector2 CalculatePrintedSize(string str, UICustomLabel label) {
		// Loads this label's font and size settings into NGUIText's static state, which
		// CalculatePrintedSize measures with, so this call must come first.
		label.UpdateNGUIText();
		return NGUIText.CalculatePrintedSize(str);
	}

	/// <summary>
	/// チャットメッセージの解析
	/// </summary>
	public class Tag {

		/// <summary>
		/// グループ種別.
		/// タグコントロール情報付き(色トグルや文字サイズトグルなど)を設ける場合に使用する(未実装).
		/// </summary>
		public enum Type {
			/// <summary>
			/// Default for literal template text and trailing free text, which get no click
			/// handler.
			/// </summary>
			None,
			User,
			Hero,
			Quest,
		}

		/// <summary>
		/// タグ識別子.
		/// </summary>
		public class Identifier {
			/// <summary>
			/// The identifier is the first ':'-separated field inside a tag and the key into
			/// Parser.tag_parsers.
			/// </summary>
			public const string Hero = "h";
			public const string Quest = "q";
		}

		/// <summary>
		/// タグ解析結果のデータ.
		/// </summary>
		public class ParseData {

			public Type tag_type;
			public bool parse_error;
			public int prefab_index;
			public int id;
			public string message;
			public object[] options;

			/// <summary>
			/// Defaults describe a plain text segment: no type, prefab None, id -1, an empty
			/// message and no options.
			/// </summary>
			public ParseData() {
				tag_type = Type.None;
				parse_error = false;
				prefab_index = -1;
				id = -1;
				message = string.Empty;
				options = null;
			}
		}


		// ----------- 解析パーサー関連 -----------

		/// <summary>
		/// 解析パーサー
		/// </summary>
		public class Parser {

			/// <summary>
			/// Matches ${...}$ lazily, so two tags in one message are two separate matches; the
			/// named group tag holds the text between the delimiters.
			/// </summary>
			private const string Pattern = "\\${" + "(?<tag>.*?)" + "}\\$";

			/// <summary>
			/// パーサー
			/// </summary>
			private Regex regex = new Regex(Pattern);

			/// <summary>
			/// タグ解析クラス一覧
			/// ここに定義することでタグ判定を行わせる.
			/// </summary>	
			private static readonly Dictionary<string, AbstractTagParser> tag_parsers = new Dictionary<string, AbstractTagParser>{
				{Tag.Identifier.Hero, new HeroTagParser()},
				{Tag.Identifier.Quest, new QuestTagParser()},
			};

			/// <summary>
			/// タグの有無を判定する.
			/// </summary>
			/// <returns><c>true</c>, タグが存在する, <c>false</c> タグが存在しない.</returns>
			/// <param name="text">Text.</param>
			public bool ContainsTag(string text) {
				return regex.IsMatch(text);
			}

			/// <summary>
			/// 特殊文字をエスケープする.
			/// </summary>
			/// <returns>エスケープ文字列.</returns>
			/// <param name="text">エスケープしたい文字列.</param>
			/// <param name="esc_str">置換文字列.</param>
			public string Escape(string text, string esc_str) {
				// Tabs become spaces first because tag payloads use a tab in place of ':' in user
				// names, and UnEscapeUserName turns tabs back into ':'.
				text = text.Replace("\t", SPACE);
				// The named group is the pattern's only group, so it is group 1, and each ${x}$ in
				// the text is reduced to x, leaving no live tag.
				string result = regex.Replace(text, "$1");
				return result;
			}

			/// <summary>
			/// 指定する識別子からタグ文字列を生成する.
			/// </summary>
			/// <returns>The tag.</returns>
			/// <param name="tag_identifier">Tag.</param>
			/// <param name="id">Identifier.</param>
			/// <param name="options">Options.</param>
			public string CreateTag(string tag_identifier, int id, object[] options) {
				// Unknown identifiers yield an empty string.
				if(tag_parsers.ContainsKey(tag_identifier)) {
					return tag_parsers[tag_identifier].CreateTagMsg(id, options);
				}

				return string.Empty;
			}

			/// <summary>
			/// メッセージを解析する.
			/// </summary>
			/// <returns>The parse.</returns>
			/// <param name="chat_msg">Chat message.</param>
			/// <param name="color_type">Color type.</param>
			public Tag.ParseData[] Parse(SSvChatMessage chat_msg, ColorType color_type) {

				ParseData[] data = null;

				// Matches are tried in order, and the first whose identifier has a registered
				// parser and whose parse succeeds is returned at once, so at most one tag per
				// message becomes segments.
				foreach (Match match in regex.Matches(chat_msg.msg)) {

					var _tag_str = match.Groups["tag"].Value;
					if(string.IsNullOrEmpty(_tag_str)) {
						continue;
					}

					// Example: h:abc:105_10_2_5_1 splits into h, abc and 105_10_2_5_1; a ':' in
					// the name would add a field, which is why names are tab-escaped when tags are
					// created.
					var _tags = _tag_str.Split(':');
					if(_tags.Length < 1) {
						continue;
					}
					var _tag = _tags[0];
					if(!tag_parsers.ContainsKey(_tag)) {
						continue;
					}

					// The rest of the message, with every copy of this tag's text removed, becomes
					// the trailing free-text segment.
					var _rest_str = chat_msg.msg.Replace(match.Value, string.Empty);
					if(tag_parsers[_tag].Parse(chat_msg, _tags, _rest_str, color_type, out data)) {
						return data;
					}
				}

				// Reached when no match parsed; data is then null, because each failed parser call
				// sets it to null, and TryParse treats that as failure.
				return data;
			}


			// ------------------ 解析クラス --------------------

			/// <summary>
			/// チャットメッセージ解析用の抽象基底クラス.
			/// </summary>
			private abstract class AbstractTagParser {

				/// <summary>
				/// Template segments loaded from the text table on the first accepted tag; the
				/// parser instances live in a static dictionary, so the template is not reloaded
				/// later.
				/// </summary>
				private string[] messages = null;

				// abstract ----------------

				public abstract string CreateTagMsg(int id, object[] options);

				/// <summary>
				/// Returns the handler for the field a placeholder consumes; field 0 is the
				/// identifier and has no handler.
				/// </summary>
				protected abstract ParseDelegate GetParseDelegate(int index);

				/// <summary>
				/// Number of ':'-separated fields a tag must have.
				/// </summary>
				protected abstract int GetElemCount();

				/// <summary>
				/// Number of options CreateTagMsg requires.
				/// </summary>
				protected abstract int GetOptionCount();

				/// <summary>
				/// Text table id of the template.
				/// </summary>
				protected abstract int GetMsgUID();


				// virtual ----------------

				/// <summary>
				/// メッセージタグを解析する.
				/// </summary>
				/// <returns><c>true</c>, if tag was parsed, <c>false</c> otherwise.</returns>
				/// <param name="chat_msg">Chat message.</param>
				/// <param name="mathced_texts">Mathced texts.</param>
				/// <param name="unmatched_text">Unmatched text.</param>
				/// <param name="color_type">Color type.</param>
				/// <param name="tag_data">Tag data.</param>
				public virtual bool Parse(SSvChatMessage chat_msg, string[] mathced_texts, string unmatched_text, ColorType color_type, out ParseData[] tag_data) {

					tag_data = null;
					// A tag with the wrong field count fails here, and tag_data stays null.
					if(IsElemCountOk(mathced_texts)) {

						if(messages == null) {
							messages = GetMessages();
						}

						// タグ以外に該当が無い場合は配列の長さを加算しない
						int _unmatched_flg = 0;
						// Trailing free text gets one extra slot; a message that is only the tag
						// gets just the template segments.
						if(!string.IsNullOrEmpty(unmatched_text)) {
							++_unmatched_flg;
						}

						tag_data = new Tag.ParseData[messages.Length  + _unmatched_flg];
						// Placeholders consume fields in the order they appear, starting at field
						// 1, and the number inside the braces is not read. With the template
						// A{0}B{1}, A and B are literal segments, {0} becomes the user name from
						// field 1 and {1} the hero or quest from field 2.
						int _match_count = 1;
						for(int i=0; i<messages.Length; ++i) {

							tag_data[i] = new Tag.ParseData();
							var _message = messages[i];

							if(ContainsStringFormatTag(_message)) {
								GetParseDelegate(_match_count)(chat_msg, mathced_texts[_match_count], color_type, ref tag_data[i]);
								++_match_count;
							}else {
								// Literal template text is only colored; its ParseData keeps the
								// defaults, so it gets no overlay.
								tag_data[i].message = SetColorTag(_message, color_type);
							}
						}

						// タグ以外のメッセージも格納
						if(_unmatched_flg > 0) {
							// Free text always goes in the last slot.
							tag_data[tag_data.Length -1] = new Tag.ParseData();
							tag_data[tag_data.Length -1].message = SetColorTag(unmatched_text, color_type);
						}

						return true;
					}

					return false;
				}


				// --------------- 共通メソッド --------------

				protected delegate void ParseDelegate(SSvChatMessage chat_msg, string text, ColorType color_type, ref ParseData tag_data);

				/// <summary>
				/// 要素数は一致しているか
				/// </summary>
				/// <returns><c>true</c>, if elem count was oked, <c>false</c> otherwise.</returns>
				/// <param name="texts">Texts.</param>
				protected bool IsElemCountOk(string[] texts) {
					return (texts.Length == GetElemCount());
				}
				 
				/// <summary>
				/// データテーブルに格納されたメッセージ一覧の取得.
				/// </summary>
				/// <returns>The messages.</returns>
				protected string[] GetMessages() {
					// Braces are fenced with commas, and the text is split on commas with empty
					// pieces dropped; A{0}B{1} becomes A,{0},B,{1}, and then the four segments A,
					// {0}, B and {1}.
					var str = DataTableManager.GetText(GetMsgUID());
					str = str.Replace("{", ",{");
					str = str.Replace("}", "},");

					return str.Split(',').Where(n => !string.IsNullOrEmpty(n)).ToArray();
				}

				/// <summary>
				/// 文字列の書式タグが含まれているか.
				/// フォーマットの対象となる文字列は全部 "{}" でマークする.
				/// </summary>
				/// <returns><c>true</c> if contains stringｔformat ste; otherwise, <c>false</c>.</returns>
				/// <param name="text">Text.</param>
				protected bool ContainsStringFormatTag(string text) {
					// Any '{' marks a placeholder segment, since GetMessages isolates each braced
					// part.
					return text.Contains("{");
				}

				/// <summary>
				/// タグ文字列で囲む.
				/// </summary>
				/// <returns>The tag.</returns>
				/// <param name="str">String.</param>
				protected static string WrapTag(string str) {
					// Produces the delimiters that the Parser pattern matches.
					return "${" + str + "}$";
				}

				/// <summary>
				/// ユーザーの名前タグ解析.
				/// </summary>
				/// <param name="chat_msg">Chat message.</param>
				/// <param name="text">Text.</param>
				/// <param name="color_type">Color type.</param>
				/// <param name="tag_data">Tag data.</param>
				protected static void ParseUserTag(SSvChatMessage chat_msg, string text, ColorType color_type, ref ParseData tag_data) {
					// The segment is the sender's name; its click uses chat_msg.user_id, not
					// anything read from the tag text.
					tag_data.tag_type = Tag.Type.User;
					tag_data.prefab_index = CellPrefabIndex.Touch;
					tag_data.id = chat_msg.user_id;
					// Tabs in the field are turned back into ':' before the name is underlined and
					// colored.
					tag_data.message = ChatMessageProcessor.SetColorTag(ChatUtil.GetUserNameText(UnEscapeUserName(text)), color_type);
				}

				/// <summary>
				/// Used when a tag is built, so that a ':' in the name cannot add a field to the
				/// ':' split.
				/// </summary>
				protected static string EscapeUserName(string user_name) {
					return user_name.Replace(":", "\t");
				}

				protected static string UnEscapeUserName(string user_name) {
					return user_name.Replace("\t", ":");
				}

			}


			/// <summary>
			/// 英雄チップ解析クラス.
			/// </summary>
			private class HeroTagParser : AbstractTagParser {

				/// <summary>
				/// フォーマット通りの数値/文字列の割り当てをサポートしない文字列の処理に使用する.
				/// </summary>	
				private static readonly ParseDelegate[] parse_delgates = new ParseDelegate[] {
					null,
					ParseUserTag,
					ParseHeroTag
				};

				/// <summary>
				/// 英雄チャットメッセージを生成する.
				/// </summary>
				/// <returns>The tag message.</returns>
				/// <param name="id">Identifier.</param>
				/// <param name="options">Options.</param>
				public override string CreateTagMsg(int id, object[] options) {
					// Exactly four options (level, evolve count, rarity, awaking type) are
					// required, otherwise no tag is produced. Example: id 105, options 10, 2, 5, 1
					// and name abc give ${h:abc:105_10_2_5_1}$.
					if(options != null && options.Length == GetOptionCount()){
						return WrapTag(string.Format("{0}:{1}:{2}_{3}_{4}_{5}_{6}", 
						                             Tag.Identifier.Hero,
						                             EscapeUserName(UserDataManager.Param.name),	// 自身の名前
						                             id,
						                             options[0],	// level
						                             options[1],	// evolve_count
						                             options[2],	// rarity
						                             options[3]	// awaking_type
						));
					}
					return string.Empty;
				}

				/// <summary>
				/// Identifier, escaped name and payload.
				/// </summary>
				protected override int GetElemCount() {
					return 3;
				}

				protected override int GetOptionCount() {
					return 4;
				}

				protected override int GetMsgUID() {
					return 1020001;
				}

				protected override ParseDelegate GetParseDelegate(int index) {
					return parse_delgates[index];
				}

				/// <summary>
				/// 英雄チップ解析.
				/// </summary>
				/// <param name="chat_msg">Chat message.</param>
				/// <param name="text">Text.</param>
				/// <param name="color_type">Color type.</param>
				/// <param name="tag_data">Tag data.</param>
				private static void ParseHeroTag(SSvChatMessage chat_msg, string text, ColorType color_type, ref ParseData tag_data) {

					// The payload is id, level, evolve count, rarity and awaking type joined by
					// '_'.
					var _splits = text.Split('_');
					// With fewer than five parts the segment keeps its defaults, and parse_error
					// is not set.
					if(_splits.Length < 5) {
						return ;
					}

					int _uniq_id = -1;
					int _hero_level = -1;
					int _evolve_count = -1;
					int _hero_rarity = -1;
					int _awaking_type = -1;
					// Any non-numeric part marks the segment as failed, which makes TryParse
					// reject the whole message.
					if(TryParseHero(_splits, out _uniq_id, out _hero_level, out _evolve_count, out _hero_rarity, out _awaking_type)) {

						// Only the id and rarity appear in the text; the four numeric values
						// travel in options to the hero dialog.
						var _hero_text = CreateHeroText(_uniq_id, _hero_rarity);
						if(string.IsNullOrEmpty(_hero_text)) {
							tag_data.parse_error = true;
							return ;
						}

						tag_data.tag_type = Tag.Type.Hero;
						tag_data.prefab_index = CellPrefabIndex.Button;
						tag_data.id = _uniq_id;
						tag_data.message = ChatMessageProcessor.SetColorTag(_hero_text, ColorType.Chat_ItemLink);
						tag_data.options = new object[] { _hero_level, _evolve_count, _hero_rarity, _awaking_type };
					}else {
						tag_data.parse_error = true;
						Debug.LogWarning(string.Format("英雄ID:{0}のレベル/レアリティ/覚醒タイプが数値ではありません.", text));
					}
				}

				/// <summary>
				/// 英雄の情報をフォーマットできる形式に変換.
				/// </summary>
				/// <returns><c>true</c> if parsed; otherwise, <c>false</c>.</returns>
				/// <param name="splits">Splits.</param>
				/// <param name="hero_id">Hero Unique Identifier.</param>
				/// <param name="hero_lv">Hero lv.</param>
				/// <param name="hero_evo_count">Hero evo count.</param>
				/// <param name="hero_rarity">Hero rarity.</param>
				/// <param name="hero_awaking_type">Hero awaking type.</param>
				private static bool TryParseHero(string[] splits, 
				                                 out int hero_id, out int hero_lv, out int hero_evo_count, out int hero_rarity, out int hero_awaking_type) {
					var _result = true;
					// Every part is parsed even after one fails, because &= does not
					// short-circuit; a failed part's out value is 0.
					_result &= int.TryParse(splits[0], out hero_id);
					_result &= int.TryParse(splits[1], out hero_lv);
					_result &= int.TryParse(splits[2], out hero_evo_count);
					_result &= int.TryParse(splits[3], out hero_rarity);
					_result &= int.TryParse(splits[4], out hero_awaking_type);

					return _result;
				}

				/// <summary>
				/// 英雄チャットのテキスト生成.
				/// </summary>
				/// <returns>The hero text.</returns>
				/// <param name="hero_id">Hero Unique Identifier.</param>
				/// <param name="hero_rarity">Hero rarity.</param>
				private static string CreateHeroText(int hero_id, int hero_rarity) {
					string hero_tag = string.Empty;
					// The hero must be a key of heroList in BaseDataManager's base data, because
					// its color is read from that entry; a missing id logs a warning and yields an
					// empty string, which ParseHeroTag treats as failure.
					if(BaseDataManager.GetBaseData().heroList.ContainsKey(hero_id)) {
						var _hero_data = (ClHeroData)DataTableManager.GetData<ClHeroData>(hero_id);
						if(_hero_data == null) {
							return null;
						}

						var _unit_type_data = (ClUnitTypeData)DataTableManager.GetData<ClUnitTypeData>(_hero_data.unit_type);
						if(_unit_type_data == null) {
							return null;
						}

						var _sv_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
						// The text is the unit type icon, the hero name, the rarity icon and
						// ×rarity, ending in ×5 for rarity 5.
						hero_tag += IconTagDef.Get_24(_unit_type_data.unit_type, (ColorTypeDef)_sv_hero_data.color, false);
						hero_tag += HeroUtil.GetName(hero_id);
						hero_tag += "<icon=font_rarity_icon_24>";	// font attach.
						hero_tag += string.Format("×{0}", hero_rarity);
					}else {
						Debug.LogWarning(string.Format("英雄ID:{0}は存在しません.", hero_id));
					}

					return hero_tag;
				}
			}


			/// <summary>
			/// クエストチップ解析クラス.
			/// </summary>
			private class QuestTagParser : AbstractTagParser {

				/// <summary>
				/// フォーマット通りの数値/文字列の割り当てをサポートしない文字列の処理に使用する.
				/// </summary>	
				private static readonly ParseDelegate[] parse_delgates = new ParseDelegate[] {
					null,
					ParseUserTag,
					ParseQuestTag
				};

				/// <summary>
				/// クエストタグの生成.
				/// </summary>
				/// <returns>The tag message.</returns>
				/// <param name="id">Identifier.</param>
				/// <param name="options">Options.</param>
				public override string CreateTagMsg(int id, object[] options) {
					// optionは未使用
					return WrapTag(string.Format("{0}:{1}:{2}", 
					                             Tag.Identifier.Quest,
					                             EscapeUserName(UserDataManager.Param.name),	// 名前除去を行わないと位置タグ生成でエラー発生
					                             id
					));
				}

				protected override int GetElemCount() {
					return 3;
				}

				protected override int GetOptionCount() {
					return 0;
				}

				protected override int GetMsgUID() {
					return 1020002;
				}

				protected override ParseDelegate GetParseDelegate(int index) {
					return parse_delgates[index];
				}

				/// <summary>
				/// クエストタグの解析.
				/// </summary>
				/// <param name="chat_msg">Chat message.</param>
				/// <param name="text">Text.</param>
				/// <param name="color_type">Color type.</param>
				/// <param name="tag_data">Tag data.</param>
				private static void ParseQuestTag(SSvChatMessage chat_msg, string text, ColorType color_type, ref ParseData tag_data) {

					int _q_id = -1;
					// The payload must be a whole-number quest id; an unknown id or an empty title
					// marks the segment as failed.
					if(int.TryParse(text, out _q_id)) {

						var _quest_text = CreateQuestText(_q_id);
						if(string.IsNullOrEmpty(_quest_text)) {
							tag_data.parse_error = true;
							return ;
						}

						tag_data.tag_type = Tag.Type.Quest;
						// Prefab None means a quest segment is shown but gets no overlay and no
						// click handler.
						tag_data.prefab_index = CellPrefabIndex.None;
						tag_data.id = _q_id;
						tag_data.message = ChatMessageProcessor.SetColorTag(_quest_text, ColorType.Chat_ItemLink);
					}else {
						tag_data.parse_error = true;
						Debug.LogWarning(string.Format("クエストID:{0}が数値ではありません.", text));
					}
				}

				/// <summary>
				/// クエストテキストの生成.
				/// </summary>
				/// <returns>The quest text.</returns>
				/// <param name="quest_id">Quest Unique Identifier.</param>
				private static string CreateQuestText(int quest_id) {
					var quest = QuestUtil.GetBaseQuestByID(quest_id);
					if(quest == null) {
						return null;
					}

					return quest.title_text;
				}
			}
		}
	}
}
