/*
 * Parses a wait row into a duration in milliseconds from column 2; unlike FadeCommand there is no
 * default, so an empty cell fails to parse.
 */
namespace Drama
{
	public class WaitCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.WAIT;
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
			millisec = int.Parse(datas[++i]);
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public int millisec;
	}
}
