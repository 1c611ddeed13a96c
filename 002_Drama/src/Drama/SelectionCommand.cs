/*
 * Parses a choice row: column 2 is a skippable flag read by DataParser.ParseBoolean and column 3
 * an integer text id.
 */
namespace Drama
{
	public class SelectionCommand : ICommand
	{
		#region コンストラクタ
		#endregion
		#region パブリック プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.SELECTION;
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
			// スキップ可能フラグをパース
			skippable = DataParser.ParseBoolean(datas[++i]);
			id_text = int.Parse(datas[++i]);
		}
		#endregion
		
		private const int BRANCH_SETTINGS_COLUMN_COUNT  = 2;
		private const int SELECTION_BEGIN_INDEX         = 5;
		public string Branch
		{
			get;
			private set;
		}
		public bool skippable;
		public int id_text;
		
		/// <summary>
		/// Parse never fills this array, so it stays null unless something assigns it.
		/// </summary>
		public SelectionSetCommand[] selections;
	}
}
