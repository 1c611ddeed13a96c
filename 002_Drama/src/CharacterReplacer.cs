using UnityEngine;

/// <summary>
/// 自身を助けに来るために使用するキャラ毎のドラマ挿げ替えクラス
/// </summary>
public class CharacterReplacer
{
	/// <summary>
	/// 助けに来た人のHeroID
	/// </summary>
	public int hero_id;

	/// <summary>
	/// 挿げ替えられるキャラクターのCharacterID
	/// </summary>
	int replace_from_character_id;

	/// <summary>
	/// 挿げ替え後のキャラクターのCharacterID
	/// </summary>
	int replace_to_character_id;
	
	/// <summary>
	/// 仲間になって戻ってきたら変更する基本パラメータ
	/// </summary>
	HeroPersonalData personal_data;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="hero_id"></param>
	public CharacterReplacer(int hero_id)
	{
		// hero_id must be in both heroList and the ClHeroData table, or the lookups fail.
		this.hero_id = hero_id;
		var hero = BaseDataManager.GetBaseData().heroList[hero_id];
		var hero_condition = DataTableManager.GetData<ClHeroData>(hero_id);
		replace_to_character_id = hero_condition.character_id;
		// 0 means no character has been picked to replace yet.
		replace_from_character_id = 0;
		personal_data = BaseDataManager.GetHeroPersonalData(hero.personal_id);
	}

	/// <summary>
	/// 引数のキャラクターIDを置き換える
	/// </summary>
	/// <returns>置き換え前のキャラならば置き換え済みのキャラのID</returns>
	/// <param name="chara_id">置き換え前のキャラクターID</param>
	public int Replace(int chara_id)
	{
		// The first character whose non-mob hero belongs to the ally's personal data becomes the
		// fixed replacement target.
		if(replace_from_character_id == 0)
		{
			// ドラマ中にどのモブに変更されているか取得
			int hero_id = SingletonBase<DramaDataManager>.Instance.GetHeroIdNotMob(chara_id);

			// 助けてくれた人が変更するモブ(学生のみの予定)だったら、次からできるようにする
			foreach(var data in personal_data.m_heroes)
			{
				if (data.id == hero_id)
				{
					// 挿げ替えるモブのIDを記憶
					replace_from_character_id = chara_id;
					return replace_to_character_id;
				}
			}
		}
		else if (replace_from_character_id == chara_id)
		{
			// 助けてくれた人の次ターン以降のドラマ
			return replace_to_character_id;
		}
		
		// Any other id is returned unchanged.
		return chara_id;
	}

	/// <summary>
	/// 引数のキャラクターIDが置き換えられたIDか調べる
	/// </summary>
	/// <returns><c>true</c>, if replaces_chara_id was ised, <c>false</c> otherwise.</returns>
	/// <param name="chara_id">比較対象のキャラクターID</param>
	public bool IsReplaced(int chara_id)
	{
		// True for the ally's own character too, whether or not a swap took place.
		return chara_id == replace_to_character_id;
	}
}
