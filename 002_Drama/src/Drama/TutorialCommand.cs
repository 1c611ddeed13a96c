/*
 * Parses a tutorial row into a raw text parameter from column 2 and a touch flag from column 3.
 */
namespace Drama
{
	public class TutorialCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.TUTORIAL;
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

			param = datas[++i];
			var can_skip_str = datas[++i];
			// An empty touch cell means touch is enabled; otherwise DataParser.ParseBoolean
			// decides.
			if (string.IsNullOrEmpty(can_skip_str))
			{
				enable_touch = true;
			}
			else
			{
				enable_touch = DataParser.ParseBoolean(can_skip_str);
			}
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public string param;
		public bool enable_touch;
	}
}
