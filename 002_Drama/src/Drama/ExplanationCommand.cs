/*
 * Parses a row that shows help textures: the EXPLAIN_TEXTURES name in column 2, cast to int, is
 * the key into the HelpExplainTex table, and that entry's names become TexNames.
 */
using System;

namespace Drama
{
	/// <summary>
	/// 解説Tex表示コマンド
	/// </summary>
	public class ExplanationCommand : ITexturesRequier
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.EXPLANATION;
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
			
			string tex_id = datas[++i];
			EXPLAIN_TEXTURES parent_id = (EXPLAIN_TEXTURES)Enum.Parse(typeof(EXPLAIN_TEXTURES), tex_id);
			HelpExplainTex havedata = DataTableManager.GetData<HelpExplainTex>((int)parent_id);
			
			// With no table entry the row still parses but TexNames stays null. The asset flag is
			// NONE, so LoadRequierment queues none of these textures.
			if (havedata == null) return;

			this.TexNames = havedata.names;
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public string[] TexNames
		{
			get;
			private set;
		}
	}
}
