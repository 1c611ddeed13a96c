/*
 * Scans the speech text files in every chapter folder ending in _txt. For each file it checks the
 * lines at even 0-based positions for a '[' character and for length limits counted after markup
 * tags are stripped. Lines over the limit go to errorLog and lines containing '[' go to
 * findSpecialCharacterLog. Both lists are only printed, and the test is passed whether or not
 * either list has entries. drama_file is set per file and appears in every message.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class DramaTextTest : MonoBehaviour {
	/// <summary>
	/// Number of characters added to a line's length when it contains the player name tag.
	/// </summary>
	const int PLAYER_NAME_MAX = 10;

	List<string> errorLog;

	List<string> findSpecialCharacterLog;
	
	string drama_file;
	string drama_root = "Assets/Download/Data/Drama/";
	
	void Start()
	{
		errorLog = new List<string>();
		findSpecialCharacterLog = new List<string>();

		string[] countries = Directory.GetDirectories(drama_root, "*", System.IO.SearchOption.TopDirectoryOnly);
		
		foreach(string c in countries)
		{
			roop_stories(c + "/");
		}
		
		// 終わり
		if (errorLog.Count == 0)
		{
			IntegrationTest.Pass(gameObject);
		}
		else
		{
			Debug.Log("== 文字数チェックエラー ==========================================================================\n");
			foreach (string e in errorLog)
			{
				UnityEngine.Debug.Log(e);
			}

			Debug.Log("== 特殊文字チェック ==============================================================================\n");
			foreach (string e in findSpecialCharacterLog)
			{
				Debug.Log(e);
			}
			Debug.Log("================");

			IntegrationTest.Pass(gameObject);
		}
	}

	void roop_stories(string country_path)
	{
		string[] storys = Directory.GetDirectories(country_path, "*", System.IO.SearchOption.TopDirectoryOnly);
		
		foreach(string s in storys)
		{
			roop_chapters(s + "/");
		}
	}
	
	void roop_chapters(string story_path)
	{
		string[] chapters = Directory.GetDirectories(story_path, "*", System.IO.SearchOption.TopDirectoryOnly);
		
		foreach(string c in chapters)
		{
			// Only the _txt folders are read here, the opposite of the folder filter in
			// DramaFormatTest.
			if(c.EndsWith("_txt"))
			{
				check_text_format(c + "/");
			}
		}
	}

	void check_text_format(string chapter_path)
	{
		string[] files = Directory.GetFiles(chapter_path, "*.txt", System.IO.SearchOption.AllDirectories);

		foreach(string f in files)
		{
			drama_file = f;
			
			var drama_asset = (TextAsset)ResourceLoader.Load(drama_file);
			
			// TALKコマンドでconvertされたテキストファイルの偶数行が読み込まれていないか。
			List<string> data_list = new List<string>();

			using (StringReader reader = new StringReader(drama_asset.text))
			{
				// line starts at 0, so the first, third, fifth lines and so on are kept and the
				// lines between them are skipped.
				int line = 0;
				while (-1 < reader.Peek())
				{
					string text = reader.ReadLine();
					if(line%2==0)
					{
						data_list.Add(text);
					}
					line++;
				}
			}

			foreach(string data in data_list)
			{
				if (check_special_character(data))
				{
					findSpecialCharacterLog.Add(drama_file + " : "+data+"\n");
				}
				check_number_of_character(data);
			}
		}
	}

	/// <summary>
	/// 使われていないエスケープシーケンスを見つける。
	/// </summary>
	/// <returns><c>true</c>, if special character was checked, <c>false</c> otherwise.</returns>
	/// <param name="speech">Speech.</param>
	public bool check_special_character(string speech)
	{
		// Regex.Escape turns '[' into a literal pattern, so any '[' anywhere in the text returns
		// true. That includes bracket tags which get_speech_length strips before counting.
		Regex reg = new Regex(Regex.Escape("["));
		Match match = reg.Match(speech);
		return match.Success;
	}

	/// <summary>
	/// セリフの画像タグを除いた文字数を数える。
	/// </summary>
	/// <param name="speech">Speech.</param>
	public void check_number_of_character(string speech)
	{
		string line1 = string.Empty;
		string line2 = string.Empty;
		// Only the first <br> splits the text. For example, 'abc<br>de' gives 'abc' and 'de',
		// where the +4 skips the tag; each part is limited to 16 characters, and any text after a
		// second <br> stays in line2. Without a <br>, the whole speech may have up to 32
		// characters.
		if (speech.IndexOf("<br>") != -1)
		{
			line1 = speech.Substring(0, speech.IndexOf("<br>"));
			line2 = speech.Substring(speech.IndexOf("<br>") + 4);

			int num1 = get_speech_length(line1);
			if(num1>16)
			{
				errorLog.Add(drama_file + " : 1行目:" + line1 + "(" + num1 + "文字)\n");
			}

			int num2 = get_speech_length(line2);
			if(num2>16)
			{	
				errorLog.Add(drama_file + " : 2行目:" + line2 + "(" + num2 + "文字)\n");
			}
		}
		else
		{
			int num1 = get_speech_length(speech);
			if(num1>32)
			{	
				errorLog.Add(drama_file + " : 1行目:" + speech + "(" + num1 + "文字)\n");
			}
		}
	}

	private int get_speech_length(string speech)
	{
		string speech_temp = speech;
		bool is_player_name_tag = false;
		int ret;

		// Patterns removed before counting: bracket tags of lowercase letters and digits, the [-]
		// tag, color tags, the three param tags and icon tags. The <icon=.*?> pattern is
		// non-greedy, so each match stops at the first '>'.
		string tag_alpha_number =  
					Regex.Escape("[") + "[a-z0-9]*" + Regex.Escape("]");
		string tag_ruby = 
					Regex.Escape("[") + "-" + Regex.Escape("]");
		string color_tag_head = "<color=[a-z0-9]*>";
		string color_tag_rear = "</color>";
		string tag_player_name = "<param=player_name>";
		string tag_food = "<param=food>";
		string tag_gold = "<param=gold>";
		string tag_icon_alt = "<icon=.*?>";

		speech_temp = Regex.Replace(speech_temp, tag_alpha_number, string.Empty);
		speech_temp = Regex.Replace(speech_temp, tag_ruby, string.Empty);
		speech_temp = Regex.Replace(speech_temp, color_tag_head, string.Empty);
		speech_temp = Regex.Replace(speech_temp, color_tag_rear, string.Empty);

		// The player name tag adds PLAYER_NAME_MAX once, however many times it appears:
		// '<param=player_name>さん' counts as 2 + 10 = 12.
		if(speech_temp.IndexOf(tag_player_name) != -1)
		{
			is_player_name_tag = true;
		}
		speech_temp = Regex.Replace(speech_temp, tag_player_name, string.Empty);
		speech_temp = Regex.Replace(speech_temp, tag_food, string.Empty);
		speech_temp = Regex.Replace(speech_temp, tag_gold, string.Empty);
		speech_temp = Regex.Replace(speech_temp, tag_icon_alt, string.Empty);

		ret = speech_temp.Length;
		if (is_player_name_tag)
		{
			ret += PLAYER_NAME_MAX;
		}

		return ret;
	}
}
