/*
 * Parses a clear row into its branch and the character position read from column 3.
 */
using System;

namespace Drama
{
	/// <summary>
	/// 吹き出しクリア、追加キャラ削除コマンド
	/// </summary>
	public class ClearCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.CLEAR;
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
			++i; // PUT_CHARA レイアウト上の空きのための飛ばし
			var pos_str = datas[++i];
			// An empty cell or "-1" gives CHARA_POS.NONE; any other text must be a CHARA_POS
			// member name, or Enum.Parse throws and CreateCommand drops the row.
			if (string.IsNullOrEmpty(pos_str) || (pos_str == "-1"))
			{
				position = CHARA_POS.NONE;
			}
			else
			{
				position = (CHARA_POS)Enum.Parse(typeof(CHARA_POS), pos_str);
			}
		}
		#endregion
		
		public string Branch
		{
			get;
			private set;
		}
		public CHARA_POS position;
	}
}
