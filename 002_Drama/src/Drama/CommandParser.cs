/*
 * Turns drama text into an ordered list of commands plus a set of asset paths to load. The
 * constructor reads the text line by line, splits each line on commas and hands the cells to
 * CreateCommand, which picks the command class from the name in column 1 and lets that class parse
 * the remaining cells. Each created command goes both into the list and into LoadRequierment.
 * Afterwards GetCommand walks the list by index, and GetLoadAssets or GetLoadAssetPaths return the
 * collected paths.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

namespace Drama
{
	/// <summary>
	/// コマンドパーサ
	/// </summary>
	public class CommandParser
	{
		#region コンストラクタ
		public CommandParser(string data)
		{
			// コマンドの解析
			using (var reader = new StringReader(data))
			{
				this.Parse(reader);
				reader.Close();
			}
		}
		#endregion

		
		// コマンド種類
		public const int CMD_INDEX                  = 1;
		// 文字送り速度
		public const int WORD_SPEED_INDEX			= 9;
		// タップ不要フラグ
		public const int NO_NEED_TAP_INDEX			= 10;
		
		/// <summary>
		/// コマンドタイプとコマンドクラスの対応付け
		/// </summary>
		private static readonly Dictionary<COMMAND, Type> s_cmd_types = new Dictionary<COMMAND, Type>
		{
			{COMMAND.INIT, typeof(InitCommand)},
			{COMMAND.TALK, typeof(TalkCommand)},
			{COMMAND.TALK_OUT, typeof(TalkOutsideCommand)},
			{COMMAND.NARRATION, typeof(NarrationCommand)},
			{COMMAND.BGM, typeof(BgmCommand)},
			{COMMAND.BG, typeof(BgCommand)},
			{COMMAND.SE, typeof(SeCommand)},
			{COMMAND.EFFECT, typeof(EffectCommand)},
			{COMMAND.TWEEN_SCREEN, typeof(TweenScreenCommand)},
			{COMMAND.WAIT, typeof(WaitCommand)},
			{COMMAND.PUT_CHARA, typeof(PutCharaCommand)},
			{COMMAND.PUT_OBJ, typeof(PutObjCommand)},
			{COMMAND.SELECTION_SET, typeof(SelectionSetCommand)},
			{COMMAND.SELECTION, typeof(SelectionCommand)},
			{COMMAND.FADE, typeof(FadeCommand)},
			{COMMAND.TUTORIAL, typeof(TutorialCommand)},
			{COMMAND.EXPLANATION, typeof(ExplanationCommand)},
			{COMMAND.TALK_SYS, typeof(TalkSystemCommand)},
			{COMMAND.SCENE_CHANGE, typeof(SceneChangeCommand)},
			{COMMAND.CLEAR, typeof(ClearCommand)},
			{COMMAND.CHARA_BRANCH_SET, typeof(CharaBranchSetCommand)},
			{COMMAND.JOIN_IN, typeof(JoinInCommand)},
			{COMMAND.AWAKENING, typeof(AwakeningCommand)},
			{COMMAND.END, typeof(EndCommand)},
		};
		
		/// <summary>
		/// After this m_commands is null, so GetCommand would throw a NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			m_commands.Clear();
			m_commands = null;
		}

		private void Parse(StringReader reader)
		{
			m_commands = new List<ICommand>();
			m_requeset = new LoadRequierment();
			// no counts source lines from 1 and is used only in the error message, so the reported
			// row matches the line in the file even when earlier rows were dropped.
			int no = 1;
			
			// コマンドのロード
			while (reader.Peek() > -1)
			{
				string line = reader.ReadLine();
				
				string[] datas = line.Split(',');
				
				ICommand cmd = CreateCommand(datas, no);
				if (cmd != null)
				{
					m_commands.Add(cmd);
					m_requeset.Add(cmd);
				}

				no++;
			}

			// Commands added after the loop never reach m_requeset, so they add no load paths;
			// EndCommand is always the final entry.
			if (HeroAwakeningScene.IsValid == true)
			{
				// 覚醒シーンイベントがあったらここで挿入
				m_commands.Add(new AwakeningCommand());
			}

			if (DramaDataManager.IsJoinInValid == true)
			{
				// 仲間加入イベントがあったらここで挿入
				m_commands.Add(new JoinInCommand());
			}
			
			// 終了通知コマンド
			m_commands.Add(new EndCommand());
		}
		
		
		/// <summary>
		/// データスプレッドからドラマコマンドを生成
		/// </summary>
		/// <param name="datas">データスプレッド</param>
		/// <returns>ドラマコマンド</returns>
		public static ICommand CreateCommand(string[] datas, int row_num)
		{
			// コマンド種類
			COMMAND cmd_type;
			try
			{
				// A column 1 name that is not a COMMAND member makes Enum.Parse throw
				// ArgumentException, and the row is dropped without any log.
				cmd_type = (COMMAND)Enum.Parse(typeof(COMMAND), datas[CommandParser.CMD_INDEX]);
			}
			catch (ArgumentException)
			{
				return null;
			}
			
			ICommand cmd = (ICommand)Activator.CreateInstance(s_cmd_types[cmd_type]);
			// A row that fails to parse is logged and gives null, so it is left out.
			try
			{
				cmd.Parse(datas);
			}
			catch (Exception ex)
			{
				string error_msg = string.Format("コマンドのパラメータが不正\n{0}行目 {1} コマンド: {2}", row_num.ToString(), cmd_type.ToString(), ex.Message);
				Debug.LogError(error_msg);
				return null;
			}
			return cmd;
		}
		
		/// <summary>
		/// ロード要件を取得
		/// </summary>
		/// <returns>ロード要件</returns>
		public IEnumerator<KeyValuePair<string, ASSET>> GetLoadAssets()
		{
			// Both enumerators come straight from LoadRequierment's dictionary, so they hold only
			// paths from rows parsed in the constructor.
			return m_requeset.GetLoadAssets();
		}

		public IEnumerator<string> GetLoadAssetPaths()
		{
			return m_requeset.GetLoadAssetPaths();
		}
		
		/// <summary>
		/// コマンドの配列を取得
		/// </summary>
		/// <returns>コマンドの配列</returns>
		public ICommand GetCommand(int index)
		{
			// An index outside the list gives null instead of throwing.
			if (index < 0 || m_commands.Count <= index) return null;
			
			return m_commands[index];
		}
		
		List<ICommand> m_commands;
		LoadRequierment m_requeset;
	}
}
