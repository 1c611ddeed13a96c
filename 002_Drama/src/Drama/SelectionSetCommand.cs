/*
 * Parses one choice option: column 2 is a tag kept as raw text and column 3 the integer text id; a
 * non-numeric id throws, and CreateCommand then drops the row.
 */
namespace Drama
{
	/// <summary>
	/// 選択肢をセットするコマンド(入れ子用)
	/// </summary>
	public class SelectionSetCommand : ICommand
	{
		#region コンストラクタ
		#endregion
		#region パブリック プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.SELECTION_SET;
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
		#region パブリック メソッド
		
		/// <summary>
		/// データスプレッドをパース 
		/// </summary>
		/// <param name="datas">データスプレッド</param>
		public void Parse(string[] datas)
		{
			Branch = datas[0];
			int i = 1;
			tag = datas[++i];

			id_text = int.Parse(datas[++i]);
		}
		#endregion
		
		public string Branch
		{
			get;
			private set;
		}
		public string tag;
		public int id_text;
	}
}
