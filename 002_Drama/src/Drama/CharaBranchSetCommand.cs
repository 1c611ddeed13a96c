/*
 * Parses a row that prepares a per-character branch: column 2 is a tag kept as raw text, column 3
 * a personal id, column 4 a CHARA_BRANCH name.
 */
using System;

namespace Drama
{
	/// <summary>
	/// キャラのバトル間分岐準備をセットするコマンド
	/// </summary>
	public class CharaBranchSetCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.CHARA_BRANCH_SET;
			}
		}
		
		public ASSET AssetRequierment
		{
			get
			{
				return ASSET.NONE;
			}
		}
		#endregion
		#region ICommand メソッド
		/// <summary>
		/// データスプレッドをパース 
		/// </summary>
		/// <param name="datas">データスプレッド</param>
		public void Parse(string[] datas)
		{
			Branch = datas[0];
			int i = 1;
			tag = datas[++i];

			// int.Parse and Enum.Parse throw on bad text; CommandParser.CreateCommand catches
			// that, logs the row and drops the command.
			personal_id = int.Parse(datas[++i]);
			type = (CHARA_BRANCH)Enum.Parse(typeof(CHARA_BRANCH), datas[++i]);
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public string tag;
		public int personal_id;
		public CHARA_BRANCH type;
	}
}
