/*
 * Parses a fade row into a FADE direction, a colour and a duration in milliseconds.
 */
using System;

namespace Drama
{
	public class FadeCommand : ICommand
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.FADE;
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
			
			direction = (FADE)Enum.Parse(typeof(FADE), datas[++i]);
			
			var color_def = (COLOR)Enum.Parse(typeof(COLOR), datas[++i]);
			// The COLOR value packs 8-bit red, green and blue as 0xRRGGBB; for example 0x336699
			// splits into 0x33, 0x66 and 0x99, which become 0.2, 0.4 and 0.6.
			var define = (uint)color_def;
			uint r_bit = (define >> 16);
			define -= (r_bit << 16);
			uint g_bit = (define >> 8);
			define -= (g_bit << 8);
			uint b_bit = define;
			// Alpha stays at 1, the default of the three-argument UnityEngine.Color constructor.
			color = new UnityEngine.Color(
				(float)r_bit / 255.0f, 
				(float)g_bit / 255.0f, 
				(float)b_bit / 255.0f);
			
			var millisec_str = datas[++i];
			// An empty duration cell falls back to 500 ms.
			if (string.IsNullOrEmpty(millisec_str))
			{
				millisec = 500;
			}
			else
			{
				millisec = int.Parse(millisec_str);
			}
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public FADE direction;
		public UnityEngine.Color color;
		public int millisec;
	}
}
