/*
 * Validates every drama script under the drama data root as an integration test. Start walks the
 * country, story and chapter folders, loads each comma-separated .txt script and checks every row
 * according to the command named in its second field. Problems are collected in errorLog instead
 * of stopping the run, so one pass reports every bad file, and the test passes only if the log is
 * empty. The drama_file field holds the script being checked and appears in the check_* messages,
 * so it has to be set before they run.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class DramaFormatTest : MonoBehaviour {
	List<string> errorLog;

	// テストスクリプトはドラマのファイル名がかぶらないように使用してください。

	string drama_file;
	string drama_root = "Assets/Download/Data/Drama/";

	void Start()
	{
		// BgmManager must be initialized before check_bgm calls StartBGM on each BGM row.
		BgmManager.Initialize();
		SeManager.Initialize();

		errorLog = new List<string>();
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
			Debug.Log("================");
			foreach (string e in errorLog)
			{
				Debug.Log(e);
			}
			Debug.Log("================");
			IntegrationTest.Fail(gameObject);
		}
	}

	/// <summary>
	/// Returns true at the first character Char.IsUpper accepts; an empty string gives false.
	/// Characters without case, such as kana, never count as uppercase.
	/// </summary>
	bool HasUpperChar(string file_name)
	{
		bool is_has = false;
		for (int i=0;i<file_name.Length;i++)
		{
			is_has = Char.IsUpper(file_name[i]);
			if(is_has)
			{
				break;
			}
		}
		return is_has;
	}

	void roop_stories(string country_path)
	{
		string[] storys = Directory.GetDirectories(country_path, "*", System.IO.SearchOption.TopDirectoryOnly);
		
		foreach(string s in storys)
		{
			roop_chapters(s + "/");
		}
	}

	/// <summary>
	/// Folders ending in _txt hold speech text rather than scripts, so they are skipped here; every
	/// other chapter folder is checked.
	/// </summary>
	void roop_chapters(string story_path)
	{
		string[] chapters = Directory.GetDirectories(story_path, "*", System.IO.SearchOption.TopDirectoryOnly);

		foreach(string c in chapters)
		{
			if(!c.EndsWith("_txt"))
			{
				check_format(c + "/");
			}
		}
	}

	List<string> get_talk_id_from_txt(string chapter_path)
	{
		List<string> text_id_list = new List<string>();

		string text_path = chapter_path.Remove(chapter_path.Length - 1) + "_txt/" + Path.GetFileName(drama_file);

		var all_text = (TextAsset)ResourceLoader.Load(text_path);

		try {

			using (StringReader reader = new StringReader(all_text.text))
			{
				int i = 1;
				while (-1 < reader.Peek())
				{
					string text = reader.ReadLine();
					if(i%2==1)
					{
						text_id_list.Add(text);
					}
					i++ ;
				}
			}
		}
		catch (Exception e)
		{
			errorLog.Add(text_path + "（ドラマのセリフファイル）が存在しません");
		}

		return text_id_list;
	}

	void check_format(string chapter_path)
	{
		// AllDirectories also picks up .txt files inside subfolders of the chapter.
		string[] files = Directory.GetFiles(chapter_path, "*.txt", System.IO.SearchOption.AllDirectories);

		foreach(string f in files)
		{
			// Set before any check runs, because the check_* messages read this field to name the
			// file.
			drama_file = f;

			List<string> talk_id_list = new List<string>();
			var drama_asset = (TextAsset)ResourceLoader.Load(drama_file);

			List<string[]> datas = new List<string[]>();
			
			// Peek returns -1 at the end of the text. Each line is split on every comma with no
			// quote handling, so field indexes follow the column order directly.
			using(StringReader reader = new StringReader(drama_asset.text))
			{
				while (-1 < reader.Peek())
				{
					string text_line = reader.ReadLine();

					string[] data = text_line.Split(',');
					datas.Add(data);
				}
			}

			try
			{
				// Probes the eleventh field of the first row. A shorter row throws
				// IndexOutOfRangeException. An empty file leaves datas empty, so datas[0] throws
				// ArgumentOutOfRangeException, which the ArgumentException handler catches.
				string check = datas[0][10];
				if (check == null)IntegrationTest.Fail(gameObject, "空データを検出");
			}
			catch (IndexOutOfRangeException e)
			{
				errorLog.Add("V列までデータが出力されてません：" + drama_file);
			}
			catch (ArgumentException e)
			{
				errorLog.Add("コンバートが失敗して空ファイルになっている模様：" + drama_file);
			}
			catch (Exception e)
			{
				errorLog.Add(drama_file + "\n" + e.Message);
			}

			// line counts from 1 and advances for every row, including rows whose command failed
			// to parse, so messages stay aligned with the file.
			int line = 1;
			foreach(string[] str in datas)
			{
				try
				{
					// Enum.Parse throws ArgumentException for an empty or unknown name, which the
					// handler below reports. A numeric string parses even when no member has that
					// value; such a row reaches the default branch.
					Drama.COMMAND command = (Drama.COMMAND)Enum.Parse(typeof(Drama.COMMAND), str[1]);

					switch (command)
					{
					case Drama.COMMAND.INIT:
						check_init(str, line);
						break;
						
					case Drama.COMMAND.TALK:
						check_talk(str, line, talk_id_list);
						break;
						
					// TALK_OUT and END have no fields to check.
					case Drama.COMMAND.TALK_OUT:
						break;
						
					case Drama.COMMAND.NARRATION:
						check_narration(str, line);
						break;
						
					case Drama.COMMAND.BGM:
						check_bgm(str, line);
						break;
						
					case Drama.COMMAND.BG:
						check_bg(str, line);
						break;
						
					case Drama.COMMAND.SE:
						check_se(str, line);
						break;
						
					case Drama.COMMAND.EFFECT:
						check_effect(str, line);
						break;
						
					case Drama.COMMAND.WAIT:
						check_wait(str, line);
						break;
						
					case Drama.COMMAND.PUT_CHARA:
						check_put_chara(str, line);
						break;
						
					case Drama.COMMAND.PUT_OBJ:
						check_put_obj(str, line);
						break;
						
					case Drama.COMMAND.SELECTION_SET:
						check_selection_set(str, line);
						break;
						
					case Drama.COMMAND.SELECTION:
						check_selection(str, line);
						break;
						
					case Drama.COMMAND.FADE:
						check_fade(str, line);
						break;
						
					case Drama.COMMAND.TWEEN_SCREEN:
						check_tween_screen(str, line);
						break;
						
					case Drama.COMMAND.TUTORIAL:
						check_tutorial(str, line);
						break;
						
					case Drama.COMMAND.TALK_SYS:
						check_talk_sys(str, line);
						break;
						
					case Drama.COMMAND.SCENE_CHANGE:
						check_scene_change(str, line);
						break;
						
					case Drama.COMMAND.EXPLANATION:
						check_explanation(str, line);
						break;
						
					case Drama.COMMAND.CLEAR:
						check_clear(str,line);
						break;

					case Drama.COMMAND.CHARA_BRANCH_SET:
						check_CHARA_BRANCH_SET(str, line);
						break;

					case Drama.COMMAND.END:
						break;
					default:
						errorLog.Add("コマンドIDが不正です : " + drama_file + " Line : " + line);
						break;
					}
				}
				catch (ArgumentException ae)
				{
					errorLog.Add("コマンドが不正です(F" + (line + 2) + "セル) : " + drama_file + " Line : " + line);
				}
				line ++;
			}
		}
	}

	/// <summary>
	/// INIT only needs a file name in field 2, reported as column H.
	/// </summary>
	void check_init(string[] str, int line)
	{
		if(str[2] == string.Empty)
		{
			errorLog.Add("INIT(H" + (line + 2) + "セル) : ファイル名が指定されていません : " + drama_file + " Line : " + line);
		}
	}

	/// <summary>
	/// Field 0 must not be exactly one space, so two spaces pass. Fields 2 (speaker ID) and 3
	/// (speech ID) must be filled. Fields 5 (balloon) and 6 (movement), when filled, must name
	/// members of their Drama enums.
	/// </summary>
	void check_talk(string[] str, int line, List<string> talk_id_list)
	{
		if(str[0] == " ")	// 文字列比較
		{
			errorLog.Add("TALK(D" + (line + 2) + "セル): 分岐セルに空白が入ってます : " + drama_file + " Line : " + line);
		}

		if(str[2] == string.Empty)
		{
			errorLog.Add("TALK(H" + (line + 2) + "セル): 話者IDが指定されていません : " + drama_file + " Line : " + line);
		}

		if(str[3] == string.Empty)
		{
			errorLog.Add("TALK(K" + (line + 2) + "セル): セリフIDが指定されていません : " + drama_file + " Line : " + line);
		}
		// Enum.IsDefined with a string matches member names only and case-sensitively, so
		// lowercase or numeric values are reported.
		if (str[5] != string.Empty && !Enum.IsDefined(typeof(Drama.BALLOON_TYPE), str[5]))
		{
			errorLog.Add("TALK(O" + (line + 2) + "セル): フキダシIDが不正です : " + drama_file + " Line : " + line);
		}

		if (str[6] != string.Empty && !Enum.IsDefined(typeof(Drama.CHARA_MOVEMENT), str[6]))
		{
			errorLog.Add("TALK(Q" + (line + 2) + "セル): 動作IDが不正です : " + drama_file + " Line : " + line);
		}
	}

	void check_narration(string[] str, int line)
	{
		if(str[2] == string.Empty)
		{
			errorLog.Add("NARRATION(H" + (line + 2) + "セル): セリフIDが指定されていません : " + drama_file + " Line : " + line);
		}
	}

	void check_bgm(string[] str, int line)
	{
		if(str[2] == string.Empty)
		{
			errorLog.Add("BGM(H" + (line + 2) + "セル): BGMが指定されていません : " + drama_file + " Line : " + line);
		}
		// BgmManagerの状態を変化させる為、テストからBGMを再生するのは不向き。
		// なので、ファイルが存在しない物を入力した時だけ警告する。
		if(BgmManager.StartBGM(str[2])==false)
		{
			errorLog.Add(string.Format("BGM(H{0}セル): {1} BGMが存在しません : Line : {2}",line + 2,str[2],line));
		}
		// Stopped right after the probe so the check leaves no track playing for later rows.
		BgmManager.StopBGM();
	}

	/// <summary>
	/// The path is field 2, because i starts at 1 and is pre-incremented. A value of -1 means no
	/// background and skips both checks. Uppercase and a missing PNG in the drama Bg folder are
	/// reported separately, so one bad name can be logged twice.
	/// </summary>
	void check_bg(string[] str, int line)
	{
		int i = 1;
		string path = str[++i];
		if (path != "-1")
		{
			//大文字照合（AssetBundleのロードで必ずエラーになる）
			if(HasUpperChar(path))
			{
				errorLog.Add(string.Format("BG(H{0}セル): {1} 画像指定に大文字が含まれておりAssetBundleのロードができません。 {2}", line + 2, path, drama_file));
			}
			
			//瞬間ロードして存在チェック（画像が見つからなかったらResourceLoaderでエラーが出力されます）
			UnityEngine.Object obj = ResourceLoader.Load("Assets/Download/Textures/Drama/Bg/"+ path +".png");
			if (obj == null)
			{
				errorLog.Add(string.Format("BG(H{0}セル): {1} 画像が存在しません {2}", line + 2, path, drama_file));
			}
		}
	}

	void check_se(string[] str, int line)
	{
		if(str[2] == string.Empty)
		{
			errorLog.Add("SE(H" + (line + 2) + "セル): SEが指定されていません : " + drama_file + " Line : " + line);
		}
	}

	/// <summary>
	/// Field 3 must name a Drama.ALIGNMENT member. Field 2 is a prefab name under the drama effects
	/// folder, and -1 skips both the uppercase check and the load check.
	/// </summary>
	void check_effect(string[] str, int line)
	{
		if(!Enum.IsDefined(typeof(Drama.ALIGNMENT), str[3]))
		{
			errorLog.Add("EFFECT(K" + (line + 2) + "セル) : ALIGNMENTが不正です : " + drama_file + " Line : " + line);
		}
		string path = str[2];
		if(path!="-1")
		{
			if (HasUpperChar(path))
			{
				errorLog.Add(string.Format("EFFECT(H{0}セル): {1} ファイル指定に大文字が含まれておりAssetBundleのロードができません。 {2}", line + 2, path, drama_file));
			}

			UnityEngine.Object res = ResourceLoader.Load("Assets/Download/Prefabs/Effects/Drama/" + path + ".prefab");
			if (res == null)
			{
				errorLog.Add(string.Format("EFFECT(H{0}セル): {1} エフェクトのPrefabが存在しません。 {2}", line + 2, path, drama_file));
			}
		}
	}

	/// <summary>
	/// Only field 3 (column K) is checked, and the message gives the row but not the file name.
	/// </summary>
	void check_CHARA_BRANCH_SET(string[] str, int line)
	{
		if(str[3] == string.Empty)
		{
			errorLog.Add(string.Format("CHARA_BRANCH_SET(K{0}セル): 人物ID指定がされていません",line+2));
		}
	}

	void check_wait(string[] str, int line)
	{
		if(str[2] == string.Empty)
		{
			errorLog.Add("WAIT(H" + (line + 2) + "セル) : 待機ミリ秒が指定されていません : " + drama_file + " Line : " + line);
		}
	}

	/// <summary>
	/// Field 3 must name a Drama.CHARA_POS member, and field 4, the character image number, must be
	/// filled.
	/// </summary>
	void check_put_chara(string[] str, int line)
	{
		if(!Enum.IsDefined(typeof(Drama.CHARA_POS), str[3]))
		{
			errorLog.Add("PUT_CHARA(K" + (line + 2) + "セル) : POSITIONが不正です : " + drama_file + " Line : " + line);
		}

		if(str[4] == string.Empty)
		{
			errorLog.Add("PUT_CHARA(N" + (line + 2) + "セル) : キャラ画像番号が指定されていません : " + drama_file + " Line : " + line);
		}
	}

	/// <summary>
	/// Follows the same steps as check_bg, but the PNG is looked up in the drama Object folder and
	/// the messages use the OBJ prefix.
	/// </summary>
	void check_put_obj(string[] str, int line)
	{
		int i = 1;
		string path = str[++i];
		if (path != "-1")
		{
			//大文字照合（AssetBundleのロードで必ずエラーになる）
			if(HasUpperChar(path))
			{
				errorLog.Add(string.Format("OBJ(H{0}セル): {1} 画像指定に大文字が含まれておりAssetBundleのロードができません。 {2}", line + 2, path, drama_file));
			}
			
			//瞬間ロードして存在チェック（画像が見つからなかったらResourceLoaderでエラーが出力されます）
			UnityEngine.Object obj = ResourceLoader.Load("Assets/Download/Textures/Drama/Object/"+ path +".png");
			if (obj == null)
			{
				errorLog.Add(string.Format("OBJ(H{0}セル): {1} 画像が存在しません {2}", line + 2, path, drama_file));
			}
		}
	}

	/// <summary>
	/// Field 2 is the choice tag and field 3 the text ID; both only need to be non-empty.
	/// </summary>
	void check_selection_set(string[] str, int line)
	{
		if(str[2] == string.Empty)
		{
			errorLog.Add("SELECTION_SET(H" + (line + 2) + "セル) : 選択肢タグ付けが指定されていません : " + drama_file + " Line : " + line);
		}

		if(str[3] == string.Empty)
		{
			errorLog.Add("SELECTION_SET(K" + (line + 2) + "セル) : テキストIDが指定されていません : " + drama_file + " Line : " + line);
		}
	}

	/// <summary>
	/// Field 2 is the skip flag and field 3 the text ID; both only need to be non-empty.
	/// </summary>
	void check_selection(string[] str, int line)
	{
		if(str[2] == string.Empty)
		{
			errorLog.Add("SELECTION(H" + (line + 2) + "セル) : スキップ可不可が指定されていません : " + drama_file + " Line : " + line);
		}

		if(str[3] == string.Empty)
		{
			errorLog.Add("SELECTION(K" + (line + 2) + "セル) : テキストIDが指定されていません : " + drama_file + " Line : " + line);
		}
	}

	/// <summary>
	/// Field 2 must name a Drama.FADE member and field 3 a Drama.COLOR member. Field 4, the fade
	/// time, must be filled, but its content is not parsed.
	/// </summary>
	void check_fade(string[] str, int line)
	{
		if(!Enum.IsDefined(typeof(Drama.FADE), str[2]))
		{
			errorLog.Add("FADE(H" + (line + 2) + "セル) : FADE方向が不正です : " + drama_file + " Line : " + line);
		}

		if(!Enum.IsDefined(typeof(Drama.COLOR), str[3]))
		{
			errorLog.Add("FADE(K" + (line + 2) + "セル) : COLOR_IDが不正です : " + drama_file + " Line : " + line);
		}

		if(str[4] == string.Empty)
		{
			errorLog.Add("FADE(N" + (line + 2) + "セル) : フェード時間が指定されていません : " + drama_file + " Line : " + line);
		}
	}

	void check_tween_screen(string[] str, int line)
	{
		if(!Enum.IsDefined(typeof(Drama.SCREEN_MOVEMENT), str[2]))
		{
			errorLog.Add("TWEEN_SCREEN(H" + (line + 2) + "セル) : 動きの種類が不正です : " + drama_file + " Line : " + line);
		}
	}

	/// <summary>
	/// IsNullOrEmpty catches an empty cell only; a cell holding whitespace still passes.
	/// </summary>
	void check_tutorial(string[] str, int line)
	{
		string tutorial_paremter = str[2];
		
		if(String.IsNullOrEmpty(tutorial_paremter))
		{
			errorLog.Add(String.Format("TUTORIAL(H{0}セル)：チュートリアルパラメータが空欄です：" +
			                               " {1} Line：{2}" , line + 2 , drama_file , line));
		}
	}

	/// <summary>
	/// The position in field 3 must be a Drama.ALIGNMENT name. Unless it is NONE, field 2 must
	/// parse as a non-negative int: '12' passes, while '-3' and 'abc' are reported.
	/// </summary>
	void check_talk_sys(string[] str, int line)
	{
		var info_text_id = str[2];
		var info_pos = str[3];

		if (!Enum.IsDefined(typeof(Drama.ALIGNMENT), info_pos))
		{
			errorLog.Add(String.Format("TALK_SYS(K{0}セル)：場所の指定が不正です：" +
			                               " {1} Line：{2}" , line + 2 , drama_file , line));
		}
		else
		{
			int text_id;
			Drama.ALIGNMENT ali = (Drama.ALIGNMENT)Enum.Parse(typeof(Drama.ALIGNMENT), info_pos);
			if (ali != Drama.ALIGNMENT.NONE)
			{
				if (!int.TryParse(info_text_id, out text_id) || text_id < 0)
				{
					errorLog.Add(String.Format("TALK_SYS(H{0}セル)：テキストIDが不正です：" +
					                               " {1} Line：{2}" , line + 2 , drama_file , line));
				}
			}
		}
	}

	/// <summary>
	/// The prefab load runs even when the destination is empty, so an empty cell produces both
	/// messages.
	/// </summary>
	void check_scene_change(string[] str, int line)
	{
		var dest = str[2];

		if(String.IsNullOrEmpty(dest))
		{
			errorLog.Add(String.Format("CHANGE_SCENE(H{0}セル)：シーン遷移先が指定されていません：" +
			                               " {1} Line：{2}" , line + 2 , drama_file , line));
		}

		UnityEngine.Object res = ResourceLoader.Load("Assets/Resources/Prefabs/Scenes/"+ dest );
		if(res==null)
		{
			errorLog.Add(String.Format("CHANGE_SCENE(H{0}セル)：シーンPrefabが存在しない->{1} ：" +
			                               " {2} Line：{3}" , line + 2 ,dest, drama_file , line));
		}
	}

	/// <summary>
	/// Enum.Parse throws for an empty or unknown EXPLAIN_TEXTURES name, so an empty cell is logged
	/// twice. The bare catch turns any parse failure into the missing-ID message.
	/// </summary>
	void check_explanation(string[] str, int line)
	{
		var tex_name = str[2];

		if(string.IsNullOrEmpty(tex_name))
		{
			errorLog.Add(String.Format("EXPLANATION(H{0}セル)：解説図IDが指定されていません：" +
			                               " {1} Line：{2}" , line + 2, drama_file , line));
		}

		try
		{
			Enum.Parse(typeof(EXPLAIN_TEXTURES) , tex_name);
		}
		catch
		{
			errorLog.Add(String.Format("EXPLANATION(H{0}セル)：解説図ID「{1}」は存在しません：" +
			                               " {2} Line：{3}" , line + 2 , tex_name , drama_file , line));
		}
	}

	void check_clear(string[] str, int line)
	{

	}
}
