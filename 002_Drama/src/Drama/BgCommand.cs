/*
 * Parses one background row: column 0 is the branch, column 2 the background name and column 3 the
 * fade flag. LoadRequierment reads BgName through IBgRequier to queue BG_PATH + name + ".png".
 */
namespace Drama
{
	/// <summary>
	/// BG コマンド
	/// </summary>
	public class BgCommand : IBgRequier
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.BG;
			}
		}
		
		public ASSET AssetRequierment
		{
			get
			{
				return ASSET.BG;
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
			// BG名を格納
			BgName = datas[++i];
			// -1 だったら BG を nullにしておく
			if (BgName == "-1")
			{
				BgName = null;
			}
			
			// フェード処理有無を格納
			var do_fade_str = datas[++i];
			// An empty fade cell counts as fade on; any other text goes to
			// DataParser.ParseBoolean.
			if (do_fade_str == string.Empty)
			{
				do_fade = true;
			}
			else
			{
				do_fade = DataParser.ParseBoolean(do_fade_str);
			}
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public string BgName
		{
			get;
			private set;
		}
		public bool do_fade = true;
	}
}
