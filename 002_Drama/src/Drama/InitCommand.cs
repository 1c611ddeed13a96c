/*
 * Reads a branch and a drama text name from a data row and asks for the text asset.
 */
namespace Drama
{
	public class InitCommand : ITextRequier, ICommand
	{
		#region implement of ICommand

		public string Branch { get; private set; }

		public COMMAND CmdType{ get{ return COMMAND.INIT; } }

		public ASSET AssetRequierment{ get{ return ASSET.TEXT; } }

		public void Parse(string[] datas)
		{
			Branch = datas[0];
			int i=1;
			// The pre-increment reads datas[2] and skips field 1; for example, row [branch, x,
			// name] gives name.
			DramaTextName = datas[++i];
		}

		#endregion

		#region implement of ITextRequier
		public string DramaTextName{ get; private set; }
		#endregion
	}
}
