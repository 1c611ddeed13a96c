/*
 * Parses an effect row: column 2 is the prefab name and column 3 an ALIGNMENT name.
 * LoadRequierment reads EffectName through IEffectRequier to queue the prefab.
 */
using System;

namespace Drama
{
	/// <summary>
	/// エフェクトコマンド
	/// </summary>
	public class EffectCommand : IEffectRequier
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.EFFECT;
			}
		}
		
		public ASSET AssetRequierment
		{
			get
			{
				return ASSET.EFFECT;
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
			EffectName = datas[++i];
			// -1 だったら エフェクト を nullにしておく
			if (EffectName == "-1")
			{
				EffectName = null;
			}
			
			// The alignment cell must name an ALIGNMENT member; empty or unknown text throws and
			// CreateCommand drops the row.
			id_pos = (ALIGNMENT)Enum.Parse(typeof(ALIGNMENT), datas[++i]);
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public string EffectName
		{
			get;
			private set;
		}
		public ALIGNMENT id_pos;
	}
}
