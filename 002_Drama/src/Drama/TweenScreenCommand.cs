/*
 * Parses a screen motion row; the SCREEN_MOVEMENT name in column 2 picks the tween, and an empty
 * or unknown name throws so CreateCommand drops the row.
 */
using System;

namespace Drama
{
	/// <summary>
	/// スクリーン動的コマンド
	/// </summary>
	public class TweenScreenCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.TWEEN_SCREEN;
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
			id_tween = (SCREEN_MOVEMENT)Enum.Parse(typeof(SCREEN_MOVEMENT), datas[++i]);
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public SCREEN_MOVEMENT id_tween;
	}
}
