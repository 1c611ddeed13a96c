/*
 * Parses a character placement row; LoadRequierment reads IdCharacter through ITextureCharaRequier
 * to queue that character's textures.
 */
using System;

namespace Drama
{
	/// <summary>
	/// キャラ配置コマンド
	/// </summary>
	public class PutCharaCommand : ITextureCharaRequier
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.PUT_CHARA;
			}
		}
		
		public ASSET AssetRequierment
		{
			get
			{
				return ASSET.TEX_CHARA;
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

			IdCharacter = int.Parse(datas[++i]);
			// When a CharacterReplacer is set, the id passes through Replace, so the substituted
			// character is the one stored and loaded; SetReplaceChara has to run before the drama
			// is parsed for this to take effect.
			if (SingletonBase<DramaDataManager>.Instance.EnteringHero != null)
			{
				IdCharacter = SingletonBase<DramaDataManager>.Instance.EnteringHero.Replace(IdCharacter);
			}
			
			var pos_str = datas[++i];
			if (pos_str == "-1")
			{
				position = CHARA_POS.NONE;
			}
			else
			{
				position = (CHARA_POS)Enum.Parse(typeof(CHARA_POS), pos_str);
			}
			
			index_tex =  int.Parse(datas[++i]);
			
			string deactivate = datas[++i];
			// Only the exact text "-1" sets deactivate_baloon; any other value, empty included,
			// leaves it false.
			if (deactivate == "-1")
			{
				deactivate_baloon = true;
			}
			else
			{
				deactivate_baloon = false;
			}
			
			var move_str = datas[++i];
			// An empty movement cell gives CHARA_MOVEMENT.NONE; unlike the position cell, "-1" is
			// not special here.
			if (move_str == string.Empty)
			{
				movement = CHARA_MOVEMENT.NONE;
			}
			else
			{
				movement = (CHARA_MOVEMENT)Enum.Parse(typeof(CHARA_MOVEMENT), move_str);
			}
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public int IdCharacter
		{
			get;
			private set;
		}
		public CHARA_POS position;
		public int index_tex;
		public bool deactivate_baloon;
		public CHARA_MOVEMENT movement;
	}
}
