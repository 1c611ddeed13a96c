/*
 * Parses a BGM row into its branch and the track name from column 2. Its asset flag is BGM, which
 * LoadRequierment.Add has no case for, so no load path is queued for it.
 */
namespace Drama
{
	/// <summary>
	/// BGM コマンド
	/// </summary>
	public class BgmCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.BGM;
			}
		}
		
		public ASSET AssetRequierment
		{
			get
			{
				return ASSET.BGM;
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
			// BGM名を格納
			BgmName = datas[++i];
			// -1 だったら BGM を流さない
			if (BgmName == "-1")
			{
				BgmName = null;
			}
		}
		#endregion
		
		public string Branch
		{
			get;
			private set;
		}
		public string BgmName
		{
			get;
			private set;
		}
	}
}
