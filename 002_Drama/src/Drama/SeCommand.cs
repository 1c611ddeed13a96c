/*
 * Parses a sound effect row into the name in column 2; "-1" is stored as the text "NONE" rather
 * than null, and the NONE asset flag means LoadRequierment queues nothing.
 */
namespace Drama
{
	/// <summary>
	/// SE再生用コマンド
	/// </summary>
	public class SeCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.SE;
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
			string tmp       = datas[++i];
			if( tmp == "-1" )	SeName = "NONE";
			else				SeName = tmp;
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public string SeName
		{
			get;
			private set;
		}
	}
}
