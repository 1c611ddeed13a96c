/*
 * Parses a narration row into its branch and the integer text id in column 2; non-numeric text
 * throws and CreateCommand drops the row.
 */
namespace Drama
{
	public class NarrationCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.NARRATION;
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
			id_text = int.Parse(datas[++i]);
		}
		#endregion

		public string Branch
		{
			get;
			private set;
		}
		public int id_text;
	}
}
