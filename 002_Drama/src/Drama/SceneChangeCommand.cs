/*
 * Parses a scene change row, keeping the raw text of column 2 as scene_name with no check, so an
 * empty cell gives an empty name.
 */
namespace Drama
{
	/// <summary>
	/// シーン切り替えコマンド
	/// </summary>
	public class SceneChangeCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.SCENE_CHANGE;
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
			scene_name = datas[++i];
		}
		#endregion
		
		public string Branch
		{
			get;
			private set;
		}
		public string scene_name;
	}
}
