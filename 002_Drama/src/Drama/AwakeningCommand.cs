/*
 * Command with no arguments: an empty branch, no asset needs and a Parse that ignores its data, so
 * only its type tag matters.
 */
namespace Drama
{
	public class AwakeningCommand: ICommand
	{
		#region implement of ICommand

		public string Branch { get{ return string.Empty; } }

		public COMMAND CmdType{ get{ return COMMAND.AWAKENING; } }

		public ASSET AssetRequierment{ get{ return ASSET.NONE; } }

		public void Parse(string[] datas)
		{}

		#endregion
	}
}
