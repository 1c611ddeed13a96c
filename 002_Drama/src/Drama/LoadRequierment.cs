/*
 * Collects the asset paths a drama needs before it plays. CommandParser passes each parsed command
 * to Add, which splits the command's ASSET flags into single flags and, for each flag, casts the
 * command to the matching requirement interface and joins a fixed folder with the name that
 * interface exposes. Paths go into one dictionary keyed by path, so a repeated path is kept once
 * with the first ASSET it arrived with. GetLoadAssets and GetLoadAssetPaths expose that
 * dictionary.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Drama
{
	/// <summary>
	/// ロード要件
	/// </summary>
	public class LoadRequierment
	{
		public const string BG_PATH = "Assets/Download/Textures/Drama/Bg/";
		public const string OBJ_PATH = "Assets/Download/Textures/Drama/Object/";
		public const string EFFECT_PATH = "Assets/Download/Prefabs/Effects/Drama/";
		public static string[] CHARA_TEX_PATH =
		{
			"Assets/Download/Textures/Character/LL/",				// ＬＬ
			"Assets/Download/Textures/Character/L/",				// Ｌ
			"Assets/Download/Textures/Character/M/",				// Ｍ
			"Assets/Download/Textures/Character/S/",				// Ｓ
			"Assets/Download/Textures/Character/LLBg/",				// ＬＬバトル背景
		};
		/// <summary>
		/// Rebuilt on each access from LocalizationManager.DramaLanguagePath, so the language in
		/// effect at that moment picks the folder; FormatPath returns the same string.
		/// </summary>
		public static string TextPath
		{
			get
			{
				return "Assets/Download/Data/Drama/" + LocalizationManager.DramaLanguagePath + "/";
			}
		}
		
		public static string FormatPath
		{
			get
			{
				return "Assets/Download/Data/Drama/" + LocalizationManager.DramaLanguagePath + "/";
			}
		}
		
		/// <summary>
		/// ロード要件に追加
		/// </summary>
		/// <param name="cmd">コマンド</param>
		public void Add(ICommand cmd)
		{
			if (cmd.AssetRequierment == ASSET.NONE)
			{
				return ;
			}
			
			// ASSET is treated as bit flags; ToEnumArray returns each set flag on its own, so one
			// command can require several asset kinds.
			ASSET[] assets = BitEnumExtension.BitEnum.ToEnumArray<ASSET>(cmd.AssetRequierment);
			
			foreach (var asset in assets)
			{
				switch (asset)
				{
				case ASSET.BG:
					{
						var bg_cmd = (IBgRequier)cmd;
						if (bg_cmd.BgName == null)
						{
							// This continue advances the foreach to the next flag rather than
							// leaving the switch, so a null name just adds nothing for this flag.
							continue;
						}
						TryAddDictionary(BG_PATH + bg_cmd.BgName + ".png", asset);
					}
					break;
				case ASSET.EFFECT:
					{
						var bg_cmd = (IEffectRequier)cmd;
						if (bg_cmd.EffectName == null)
						{
							continue;
						}
						TryAddDictionary(EFFECT_PATH + bg_cmd.EffectName + ".prefab", asset);
					}
					break;
				case ASSET.TEX_CHARA:
				{
					var chara_cmd = (ITextureCharaRequier)cmd;
					if (chara_cmd.IdCharacter == -1)
					{
						continue;
					}
					int chara_id = chara_cmd.IdCharacter;
					
					// クルーキャラ用のドラマだったら、読み込みキャラを置き換える
					if (chara_id == 20000)
					{
						if (SingletonBase<DramaDataManager>.Instance.EnteringCrew != null)
						{
							var paths = CrewTexture.SizeL.GetAssetPathes(SingletonBase<DramaDataManager>.Instance.EnteringCrew.Visual);
							foreach (var path in paths)
							{
								TryAddDictionary(path, asset);
							}
						}
					}
					else
					{
						var condition = DataTableManager.GetData<CharacterData>(chara_id);
						if (condition != null)
						{
							// キャラクターパスの格納
							var next_file_name = HeroUtil.GetTexturePath(chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal); //1枚目のみロード
							if(condition.chara_tex_data[1].tex_0 != "-1")
							{
								TryAddDictionary(next_file_name, asset);
							}
							
							// 覚醒テクスチャもロードしておく
							next_file_name = HeroUtil.GetTexturePath(chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Awakening);
							if(condition.chara_tex_data[1].tex_1 != "-1")
							{
								TryAddDictionary(next_file_name, asset);
							}
						}
						else
						{
							Debug.LogError("キャラが定義されていません\n" + chara_cmd.IdCharacter);
						}
					}
					break;
				}
				case ASSET.TEX_OBJ:
					{
						var bg_cmd = (ITextureObjectRequier)cmd;
						if (bg_cmd.TexName == null)
						{
							continue;
						}
						TryAddDictionary(OBJ_PATH + bg_cmd.TexName + ".png", asset);
					}
					break;
				case ASSET.TEXT:
					{
						var bg_cmd = (ITextRequier)cmd;
						// Relies on DramaDataManager.s_Story and s_Chapter being set before
						// parsing; story A, chapter B and text C give TextPath + "A/B_txt/C.txt".
						var file_name = TextPath + string.Format("{0}/{1}_txt/{2}.txt", DramaDataManager.s_Story, DramaDataManager.s_Chapter, bg_cmd.DramaTextName);
						TryAddDictionary(file_name, asset);
					}
					break;
				}
			}
			
		}

		private void TryAddDictionary(string name, ASSET type)
		{
			// 重複を避ける
			if (!m_assets.ContainsKey(name))
			{
				m_assets.Add(name, type);
			}
		}
		
		public IEnumerator<KeyValuePair<string, ASSET>> GetLoadAssets()
		{
			return m_assets.GetEnumerator();
		}
		
		public IEnumerator<string> GetLoadAssetPaths()
		{
			return m_assets.Keys.GetEnumerator();
		}
		
		private Dictionary<string, ASSET> m_assets = new Dictionary<string, ASSET>();
	}
}
