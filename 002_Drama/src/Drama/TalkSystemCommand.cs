/*
 * Parses a system-message row. The text id and alignment are required from columns 2 and 3. Speed
 * comes from column 9 and the tap flag from column 10; blanks give 0 and true.
 */
using System;

namespace Drama
{
	public class TalkSystemCommand : ICommand
	{
		public int id_text;
		public ALIGNMENT position;
		public int id_speed;
		public bool is_need_tap;
		
		public void Parse(string[] datas)
		{
			Branch = datas[0];
			
			int i=1; // ブランチ部分のずらし
			
			id_text = int.Parse(datas[++i]);
			// Enum.Parse throws when the alignment text is blank or matches no ALIGNMENT name.
			position = (ALIGNMENT)Enum.Parse(typeof(ALIGNMENT), datas[++i]);
			
			++i;
			// Columns 4 to 8 are not read; the fixed index picks the column, not the counter.
			string wk = datas[9];
			if( string.IsNullOrEmpty( wk ) )
			{
				id_speed = 0;
			}
			else
			{
				id_speed = int.Parse(wk);
			}
			
			++i;
			wk = datas[10];
			if( string.IsNullOrEmpty( wk ) )
			{
				is_need_tap = true;
			}
			else
			{
				is_need_tap = DataParser.ParseBoolean( wk );
			}
		}
		
		#region implement of ICommand
		
		public string Branch { get; private set; }
		
		public COMMAND CmdType{ get{ return COMMAND.TALK_SYS; } }
		
		public ASSET AssetRequierment{ get{ return ASSET.NONE; } }
		#endregion
	}
}
