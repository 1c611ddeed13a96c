/*
 * Static helpers that turn hero master data from BaseDataManager and DataTableManager, plus the
 * player's hero, unlock and crew records from UserDataManager, into stats, names, texture names
 * and paths, localized text, icon names and voice playback. Stat methods interpolate linearly
 * between a hero's init and max value across levels, then scale by rarity and evolution
 * coefficients. Crew methods sum the crew members' flat stats and build an effect-to-percentage
 * dictionary from their skills, which the percentage bonuses read. The class keeps no state of its
 * own: each call reads the managers afresh, so results follow whatever data they hold at that
 * moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//HERO系のUtil
public static class HeroUtil
{
	//======================================================

	//サーバのフォーマットのような感じに偽造したいときに使う…
	public static SvUserHeroData		Convert2UserData(int hero_id, int level, int rarity, int evo_num, int slot_num, bool is_awaoken)
	{
		// Builds a hero record locally rather than reading an owned one: stats come from the same
		// formulas used elsewhere here, with exp zero. Only hero_id, rarity, level, evo_num,
		// slot_num and the awakening flag vary, so two calls with equal arguments give equal
		// records.
		SvUserHeroData user_hero = new SvUserHeroData();
		user_hero.user_hero_id = 0;// OnlyOneのようなものなので…(CustomCrewDataAccesorの仕様に合わせる必要がある
		user_hero.hero_id = hero_id;
		user_hero.rarity = rarity;
		user_hero.level = level;
		user_hero.hp = GetHP(hero_id, rarity, level, evo_num);
		user_hero.atk = GetATK(hero_id, rarity, level, evo_num);
		user_hero.cannon_interval = GetHeroCannonIntervalValue(hero_id, level, rarity, evo_num);	//大砲の発射間隔
		user_hero.cannon_skill = GetHeroCannonSkillValue(hero_id, level, rarity, evo_num);			//大砲性能
		user_hero.evolve_count = evo_num;
		// A false flag stores 0 instead of a named enum value, so callers comparing against
		// HeroAwakeningTypeDef should treat 0 as the unawakened case.
		user_hero.awakening_type = (is_awaoken) ? (int)HeroAwakeningTypeDef.Awakening : 0;
		user_hero.slot_num = slot_num;
		user_hero.exp = 0;

		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		user_hero.personal_id = hero_data.personal_id;

		return user_hero;
	}

	//デフォルトの☆を取得
	public static		int			GetInitRarity(int hero_id)
	{
		// The hero's starting rarity as stored in master data, independent of any owned copy's
		// current rarity.
		SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[hero_id];
		return svHeroData.init_rarity;
	}

	/// <summary>
	/// Chains through GetInitRarity, so the slot count is that of the hero's starting rarity, not
	/// of a later evolved rarity.
	/// </summary>
	public static		int			GetInitSlotNum(int hero_id)
	{
		int rarity = GetInitRarity(hero_id);
		SvHeroRarityData hero_rare = BaseDataManager.GetBaseData().heroRarityList[rarity];
		return hero_rare.init_slot_num;
	}

	//---

	public static		int			GetHP(int hero_id, int rarity, int level, int evo_num)
	{
		// Level 1 always yields init_hp before coefficients, because the level term is multiplied
		// by (level - 1).
		float hp = 0;

		SvHeroRarityData hero_rare = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroEvolutionData evo_data = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];

		int max			= hero_data.max_hp;
		int init		= hero_data.init_hp;
		int dif			= max - init;
		// The per-level step is integer division. Example: init 100, max 1000, HERO_MAX_LEVEL 100
		// gives 900 / 99 = 9, so level 50 is 100 + 9 * 49 = 541 and the max level falls short of
		// max_hp. HERO_MAX_LEVEL must exceed 1, since at 1 the int division throws
		// DivideByZeroException.
		hp = init + (dif / ((int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1)) * (level - 1);

		// A rarity or evolution coefficient of zero or below is treated as absent and leaves the
		// value unchanged, instead of zeroing it. The final cast to int truncates.
		if(0.0f < hero_rare.hp_coefficient)
		{
			hp = hp * hero_rare.hp_coefficient;
		}

		if(0.0f < evo_data.hp_coefficient)
		{
			hp = hp * evo_data.hp_coefficient;
		}

		return (int)hp;
	}

	/// <summary>
	/// Same interpolation and coefficient rules as GetHP, using the atk fields. For example, init
	/// 50, max 545, HERO_MAX_LEVEL 100 gives 495 / 99 = 5 per level.
	/// </summary>
	public static		int			GetATK(int hero_id, int rarity, int level, int evo_num)
	{
		float atk = 0;

		SvHeroRarityData hero_rare = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroEvolutionData evo_data = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];

		int max			= hero_data.max_atk;
		int init		= hero_data.init_atk;
		int dif			= max - init;
		atk = init + (dif / ((int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1)) * (level - 1);

		if(0.0f < hero_rare.atk_coefficient)
		{
			atk = atk * hero_rare.atk_coefficient;
		}

		if(0.0f < evo_data.atk_coefficient)
		{
			atk = atk * evo_data.atk_coefficient;
		}

		return (int)atk;
	}

	// 提督のレベル＆レアリティに応じて　大砲性能値を再取得
	public static int GetHeroCannonSkillValue(int heroId, int level, int rarity, int evo_num)
	{
		// Like GetHP, HERO_MAX_LEVEL of 1 would make the divisor zero.
		int maxLv = (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL);

		SvHeroData heroListData				= BaseDataManager.GetBaseData().heroList[heroId];
		SvHeroRarityData heroRarityListData	= BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroEvolutionData heroEvolutionListData = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];
		// Unlike GetHP, both coefficients are applied unconditionally, so a zero coefficient here
		// yields 0 rather than the unscaled value. Negative init/max values pass through the
		// formula, which matters because callers treat a negative cannon_skill as having no
		// cannon.
		return (int)((heroListData.init_cannon_skill + (((heroListData.max_cannon_skill - heroListData.init_cannon_skill) / (maxLv - 1)) * (level - 1)))
		       * heroRarityListData.cannon_skill_coefficient * heroEvolutionListData.cannon_skill_coefficient);
	}

	// 提督のレベル＆レアリティに応じて　大砲発射間隔を再取得
	public static int GetHeroCannonIntervalValue(int heroId, int level, int rarity, int evo_num)
	{
		int maxLv = (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL);

		SvHeroData heroListData				= BaseDataManager.GetBaseData().heroList[heroId];
		SvHeroRarityData heroRarityListData	= BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroEvolutionData heroEvolutionListData = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];

		// Same formula and unconditional coefficients as GetHeroCannonSkillValue, applied to the
		// interval fields.
		return (int)((heroListData.init_cannon_interval + (((heroListData.max_cannon_interval - heroListData.init_cannon_interval) / (maxLv - 1)) * (level - 1)))
		       * heroRarityListData.cannon_interval_coefficient * heroEvolutionListData.cannon_interval_coefficient);
	}

	//--------------------------------------------------------------------

	//名前を取る奴
	public static		string		GetName(long user_hero_id)
	{
		//歩みの提督からデータを引いてくる
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		// Resolves the owned hero's master id, then defers to the int overload for the
		// personal-data lookup.
		return GetName(user_hero.hero_id);
	}

	/// <summary>
	/// The name belongs to the personal record, so every hero sharing a personal_id shows the same
	/// name. A null personal record returns null instead of a text lookup.
	/// </summary>
	public static		string		GetName(int hero_id)
	{
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroPersonalData hero_personal_data = BaseDataManager.GetBaseData().heroPersonalList[hero_data.personal_id];
		if(hero_personal_data == null)
		{
			return null;
		}

		return DataTableManager.GetText(hero_personal_data.name_text_id);
	}

	/// <summary>
	/// Same as GetName(int) but starts from the personal id directly, skipping the hero lookup.
	/// </summary>
	public static		string		GetNamePersonalID(int personal_id)
	{
		SvHeroPersonalData hero_personal_data = BaseDataManager.GetBaseData().heroPersonalList[personal_id];
		if(hero_personal_data == null)
		{
			return null;
		}
		
		return DataTableManager.GetText(hero_personal_data.name_text_id);
	}

	//糞ニックネーム…
	public static		string		GetNickname(int hero_id)
	{
		string str = null;
		
		//歩みの提督からデータを引いてくる
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroPersonalData hero_personal_data = BaseDataManager.GetBaseData().heroPersonalList[hero_data.personal_id];

		// IsAwoken checks every hero under the same personal id, so awakening any one variant
		// switches all of them to the awakened nickname.
		if(IsAwoken(hero_id))
		{
			str = hero_personal_data.nickname_awakening;
		}
		else
		{
			str = hero_personal_data.nickname;
		}

		return str;
	}

	//説明文
	public static		string		GetCaption(int hero_id)
	{
		//歩みの提督からデータを引いてくる
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		// Returns the personal record's description field as stored, without a DataTableManager
		// text lookup.
		SvHeroPersonalData hero_personal_data = BaseDataManager.GetBaseData().heroPersonalList[hero_data.personal_id];
		return hero_personal_data.description;
	}

	// 覚醒クエストプレー中の提督を取得
	public static int GetUnderAwakeningQuestPlayingHeroId(int personal_id)
	{
		// Walks the heroes sharing this personal id in list order and returns the first whose
		// unlock record has param_0 exactly "1". Heroes with no unlock record are skipped.
		HeroPersonalData hero_personal_data	= BaseDataManager.GetHeroPersonalData(personal_id);

		foreach (var hero_data in hero_personal_data.m_heroes)
		{
			SvUnlockData unlockData = UserDataManager.GetUnlockData(
				(int)ADVENTURE_SYSTEM_KIND_TYPE.HERO,
				hero_data.id);
			
			if (unlockData == null )
			{
				continue;
			}
			
			// The comparison is a string match, so values like " 1" or "01" do not count here,
			// whereas IsAwoken parses param_0 as an integer. If none match, the fallback reads
			// m_heroes[0], so the list must hold at least one hero or the index throws.
			if (unlockData.param_0 == "1" )
			{ // 覚醒クエストプレー中
				return hero_data.id;
			}
		}
		
		// 一人も覚醒クエストプレー中でない場合は通常の先頭の提督
		return hero_personal_data.m_heroes[0].id;
	}

	/// <summary>
	/// Null comes back whenever no usable texture name exists; otherwise the result is the
	/// size-specific folder prefix from CHARA_TEX_PATH, indexed by the enum's integer value,
	/// followed by the name and ".png".
	/// </summary>
	public static		string		GetTexturePath(int hero_id, CharacterData.CHARA_TEX_SIZE size)
	{
		string tex_name = GetTextureName(hero_id, size);
		if(string.IsNullOrEmpty(tex_name) == true)
		{
			return null;
		}
		if(tex_name.Equals("-1") == true)
		{
			return null;
		}

		//もしもエラーが有ってもゲームが壊れないように
		string path = Drama.LoadRequierment.CHARA_TEX_PATH[(int)size] + tex_name + ".png";
		return path;
	}

	/// <summary>
	/// Same path building as the hero overload, but takes a character id and an explicit awakening
	/// type instead of deriving them from the hero.
	/// </summary>
	public static		string		GetTexturePath(int chara_id, CharacterData.CHARA_TEX_SIZE size, HeroAwakeningTypeDef awakening)
	{
		string tex_name = GetTextureName(chara_id, size, awakening);
		if(string.IsNullOrEmpty(tex_name) == true)
		{
			return null;
		}
		if(tex_name.Equals("-1") == true)
		{
			return null;
		}
		
		//もしもエラーが有ってもゲームが壊れないように
		string path = Drama.LoadRequierment.CHARA_TEX_PATH[(int)size] + tex_name + ".png";
		return path;
	}

	//画像の名前を引っ張ってくるバージョン
	public static		string		GetTextureName(int hero_id, CharacterData.CHARA_TEX_SIZE size)
	{
		//XML
		ClHeroData clHeroData		= DataTableManager.GetData<ClHeroData>(hero_id);
		// The hero id is mapped to a character id first, because textures belong to CharacterData.
		// The ClHeroData result is used without a null check.
		int characterId				= clHeroData.character_id;

		//ここ冗長っぽい
		if(IsAwoken(hero_id) == true)
		{
			return GetTextureName(characterId, size, HeroAwakeningTypeDef.Awakening);
		}
		else
		{
			return GetTextureName(characterId, size, HeroAwakeningTypeDef.Normal);
		}
	}

	/// <summary>
	/// A missing character returns null. The background size returns chara_bg_tex_path as is,
	/// without the empty or "-1" filtering applied to the other sizes; GetTexturePath still applies
	/// those checks to it.
	/// </summary>
	public static		string		GetTextureName(int chara_id, CharacterData.CHARA_TEX_SIZE size, HeroAwakeningTypeDef awakening)
	{
		CharacterData chara_data = DataTableManager.GetData<CharacterData>(chara_id);
		if(chara_data == null)
		{
			return null;
		}

		//BGの時は覚醒は関係ない
		if (size == CharacterData.CHARA_TEX_SIZE.LL_BG)
		{
			//BGのテクスチャ名
			return chara_data.chara_bg_tex_path;
		}

		string tex_name = "";
		// Normal, or any value at or below it, selects tex_0; any higher awakening type selects
		// tex_1. The size's integer value indexes chara_tex_data, so it must be within that array.
		if((int)awakening <= (int)HeroAwakeningTypeDef.Normal)
		{
			tex_name = chara_data.chara_tex_data[(int)size].tex_0;
		}
		else
		{
			tex_name = chara_data.chara_tex_data[(int)size].tex_1;
		}
		
		if(string.IsNullOrEmpty(tex_name) == true)
		{
			return null;
		}

		if(tex_name.Equals("-1") == true)
		{
			return null;
		}

		return tex_name;
	}
	
	/// <summary>
	/// True when any hero sharing this hero's personal id has an unlock record whose param_0 parses
	/// as an integer at or above Awakening. Unparsable or missing records count as not awakened.
	/// </summary>
	public static		bool		IsAwoken(int hero_id)
	{
		//歩みの提督からデータを引いてくる
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		HeroPersonalData hero_personal_data = BaseDataManager.GetHeroPersonalData(hero_data.personal_id);

		//回す
		foreach(SvHeroData data in hero_personal_data.m_heroes)
		{
			SvUnlockData unlock_data = UserDataManager.GetUnlockData((int)ADVENTURE_SYSTEM_KIND_TYPE.HERO, data.id);
			if(unlock_data == null)
			{
				continue;
			}

			//この作りにしたの僕だけどさ。maybe。
			int awakening = 0;
			// TryParse keeps a non-numeric param_0 from throwing; such a record is simply skipped.
			if(int.TryParse(unlock_data.param_0, out awakening) == true)
			{
				if(awakening >= (int)HeroAwakeningTypeDef.Awakening)
				{
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Relies on enum ordering: Awakening and every value above it count as awakened.
	/// </summary>
	public static		bool		IsAwoken(HeroAwakeningTypeDef type)
	{
		if(type >= HeroAwakeningTypeDef.Awakening)
		{
			return true;
		}

		return false;
	}
	
	//レベルアップ用経験値
	public static		int			GetNextLevelRequierExp(SvUserHeroData user_hero, int level)
	{
		SvHeroRarityData rare_data = BaseDataManager.GetBaseData().heroRarityList[user_hero.rarity];
		// The target level is one above the current level, capped at the rarity's level cap.
		// Example: level 10, cap 40, total for level 11 is 500, exp 420, result 80. At the cap the
		// target stays at the cap, so the result is usually zero or negative.
		int max_level = Mathf.Min(level + 1, rare_data.levelcap);
		int exp_now = GetLevelRequireTotalExp(user_hero.user_hero_id, max_level);
		int exp_dif = exp_now - user_hero.exp;
		return exp_dif;
	}
	
	//レベルアップ用経験値
	public static		int			GetNextLevelRequierExp(int hero_id, int level, int rarity, int now_exp)
	{
		// Same calculation without an owned record: the caller supplies hero id, level, rarity and
		// current exp, and the total is looked up through the hero's growth type.
		SvHeroRarityData rare_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		int max_level = Mathf.Min(level + 1, rare_data.levelcap);
		int exp_now = GetLevelRequireTotalExp(hero_id, max_level);
		int exp_dif = exp_now - now_exp;
		return exp_dif;
	}
	
	//ご所望の最低HP
	public static		int			GetMinHP(int hero_id, int rarity)
	{
		// Level 1 and evolution 0 give init_hp scaled only by the rarity coefficient and the
		// evolution-0 coefficient.
		return GetHP(hero_id, rarity, 1, 0);
	}
	
	//ご所望の最大HP
	public static		int			GetMaxHP(long user_hero_id)
	{
		// Uses the owned hero's current rarity to choose the level cap.
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		return GetMaxHP(user_hero_id, user_hero.rarity);
	}
	
	public static		int			GetMaxHP(long user_hero_id, int rarity)
	{
		SvHeroRarityData hero_rare_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		// The rarity argument only picks the level cap; GetHP(long, int) still applies the owned
		// hero's own rarity and evolve_count.
		return GetHP(user_hero_id, hero_rare_data.levelcap);
	}
	
	public static		int			GetMaxHP(int hero_id, int rarity)
	{
		SvHeroRarityData hero_rare_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		// The evolution count is taken as one step per rarity above the starting rarity. Example:
		// init_rarity 3, rarity 5 gives evo_num 2. A rarity below init_rarity gives a negative
		// evolution index.
		int evo_num = rarity - hero_data.init_rarity;
		return GetHP(hero_id, rarity, hero_rare_data.levelcap, evo_num);
	}
	
	//最高レアリティ化した時のHP
	public static		int			GetMaxHpAtRareMax(int hero_id)
	{
		// Rarity 6 is used as the top rarity, and its level cap and the matching evolution count
		// feed GetHP. Example: init_rarity 4 gives evo_num 2.
		int hero_rarity_max = 6;
		SvHeroRarityData hero_rare_data = BaseDataManager.GetBaseData().heroRarityList[hero_rarity_max];
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = hero_rarity_max - hero_data.init_rarity;
		return GetHP(hero_id, hero_rarity_max, hero_rare_data.levelcap, evo_num);
	}
	
	//最高LVのHP
	public static		int			GetHP(long user_hero_id, int level)
	{
		// Evaluates the owned hero at an arbitrary level while keeping its stored rarity and
		// evolution count.
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		return GetHP(user_hero.hero_id, user_hero.rarity, level, user_hero.evolve_count);
	}
	
	//ご所望の最低ATK
	public static		int			GetMinATK(int hero_id, int rarity)
	{
		// ATK counterpart of GetMinHP: level 1, evolution 0.
		return GetATK(hero_id, rarity, 1, 0);
	}
	
	//ご所望の最大ATK
	public static		int			GetMaxATK(long user_hero_id)
	{
		// Uses the owned hero's current rarity to choose the level cap.
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		return GetMaxATK(user_hero_id, user_hero.rarity);
	}
	
	public static		int			GetMaxATK(long user_hero_id, int rarity)
	{
		SvHeroRarityData hero_rare_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		// As with GetMaxHP(long, int), the rarity argument only chooses the level cap.
		return GetATK(user_hero_id, hero_rare_data.levelcap);
	}
	
	/// <summary>
	/// Same evolution estimate as GetMaxHP(int, int): rarity minus init_rarity.
	/// </summary>
	public static		int			GetMaxATK(int hero_id, int rarity)
	{
		SvHeroRarityData hero_rare_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = rarity - hero_data.init_rarity;
		return GetATK(hero_id, rarity, hero_rare_data.levelcap, evo_num);
	}
	
	public static		int			GetMaxAtkAtRareMax(int hero_id)
	{
		// ATK counterpart of GetMaxHpAtRareMax, with rarity 6 and its level cap.
		int hero_rarity_max = 6;
		SvHeroRarityData hero_rare_data = BaseDataManager.GetBaseData().heroRarityList[hero_rarity_max];
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = hero_rarity_max - hero_data.init_rarity;
		return GetATK(hero_id, hero_rarity_max, hero_rare_data.levelcap, evo_num);
	}
	
	//最高LVのATK
	public static		int			GetATK(long user_hero_id, int level)
	{
		// Evaluates the owned hero's ATK at the given level with its stored rarity and evolution
		// count.
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		return GetATK(user_hero.hero_id, user_hero.rarity, level, user_hero.evolve_count);
	}

	// 最高値を求めるためのメソッド
	public static int GetMaxCannonSkillAtRareMax(int hero_id)
	{
		// Cannon skill at rarity 6 and its level cap. Note the argument order of
		// GetHeroCannonSkillValue: level comes before rarity.
		int heroRarityMax = 6;
		SvHeroRarityData heroRarityListData = BaseDataManager.GetBaseData().heroRarityList[heroRarityMax];
		SvHeroData heroData = BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = heroRarityMax - heroData.init_rarity;
		return GetHeroCannonSkillValue(hero_id, heroRarityListData.levelcap, heroRarityMax, evo_num);
	}

	// 最高値を求めるためのメソッド
	public static int GetMaxCannonIntervalAtRareMax(int hero_id)
	{
		// Cannon interval at rarity 6 and its level cap, with the same level-before-rarity
		// argument order.
		int heroRarityMax = 6;
		SvHeroRarityData heroRarityListData = BaseDataManager.GetBaseData().heroRarityList[heroRarityMax];
		SvHeroData heroData = BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = heroRarityMax - heroData.init_rarity;
		return GetHeroCannonIntervalValue(hero_id, heroRarityListData.levelcap, heroRarityMax, evo_num);
	}
	
	//指定LVまでの必要累計経験値
	public static		int			GetLevelRequireTotalExp(long user_hero_id, int level)
	{
		// Resolves the owned hero's master id before the growth-table lookup.
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		return GetLevelRequireTotalExp(user_hero.hero_id, level);
	}
	
	//指定LVまでの必要累計経験値
	public static		int			GetLevelRequireTotalExp(int hero_id, int level)
	{
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroLevelData level_data = BaseDataManager.GetHeroLevelData(hero_data.growth_type, level);
		// When the growth table has no row for this level, 0 is returned, so callers cannot tell a
		// missing row from a zero requirement.
		if(level_data == null)
		{
			return 0;
		}

		return level_data.req_exp;
	}
	
	//クルーの枠
	public static		int			GetCrewCapacity(long user_hero_id)
	{
		// The stored slot count on the owned hero, not derived from rarity.
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		return user_hero.slot_num;
	}
	
	//クルー枠の利用具合
	public static		int			GetCrewNum(long user_hero_id)
	{
		// Counts the crew array entries in the hero's soldier team, whatever they hold.
		SvSoldierTeamObj sol = UserDataManager.Soldiers[user_hero_id];
		return sol.crew_list.Length;
	}
	
	/// <summary>
	/// Returns the full cannon skill including the specialist percentage, but not the crew's flat
	/// cannon_skill sum. Example: base 120, CANNON_SKILL_UP total 15 gives 120 + floor(18) = 138.
	/// </summary>
	public static		int			GetHeroCannonSkillCalcCrewSpecialist(long user_hero_id)
	{
		//特化クルーの効果を取得
		int crewSpecialistValue = 0;
		Dictionary<int, int> status = GetCrewBonusDictinary(user_hero_id);
		if(status.ContainsKey((int)CREW_SKILL_EFFECT.CANNON_SKILL_UP) == true)
		{
			crewSpecialistValue = status[(int)CREW_SKILL_EFFECT.CANNON_SKILL_UP];
		}

		// Reads the stored cannon_skill on the owned hero, not a value recomputed from level.
		int normalValue = UserDataManager.Heroes[user_hero_id].cannon_skill;

		// 大砲性能が-2以下(-2は表記上対象外だが演算を考えて-2以下にする)
		if (normalValue < 0)
		{//演算しない(-2以下は何もない提督にしかいない
			return normalValue;
		}
		
		// The percentage is applied in float and floored, so fractional gains are dropped: base 90
		// with 15 percent gives 90 + floor(13.5) = 103.
		return normalValue + Mathf.FloorToInt(normalValue * (float)crewSpecialistValue * 0.01f);
	}
	
	// 大砲発射間隔に対する特化の影響
	public static		int			GetHeroCannonIntervalCalcCrewSpecialist(long user_hero_id)
	{
		//特化クルーの効果を取得
		int crewSpecialistValue = 0;
		Dictionary<int, int> status = GetCrewBonusDictinary(user_hero_id);
		if(status.ContainsKey((int)CREW_SKILL_EFFECT.CANNON_INTERVAL_UP) == true)
		{
			crewSpecialistValue = status[(int)CREW_SKILL_EFFECT.CANNON_INTERVAL_UP];
		}
		
		// Interval counterpart of the method above: base interval plus the floored
		// CANNON_INTERVAL_UP percentage. A negative stored interval is returned unchanged.
		int normalValue = UserDataManager.Heroes[user_hero_id].cannon_interval;

		// 大砲性能が-2以下(-2は表記上対象外だが演算を考えて-2以下にする)
		if (normalValue < 0)
		{//演算しない(-2以下は何もない提督にしかいない
			return normalValue;
		}
		
		return normalValue + Mathf.FloorToInt(normalValue * (float)crewSpecialistValue * 0.01f);
	}
	
	// 大砲性能値
	public static		string		GetHeroCannonSkillText(int cannon_skill_val , int crew_skill_val = 0)
	{
		string normalText = Localization.Get("HERO_INFO_CANNON_SKILL");
		string heroValue  = string.Empty;
		// A negative value with a nonzero crew bonus leaves the hero part empty; with no bonus it
		// shows the "none" text. Zero or positive values print as numbers.
		if (cannon_skill_val < 0)
		{
		    if(crew_skill_val == 0 )
			{
				heroValue = Localization.Get("HERO_INFO_CANNON_NONE");
			}
		}
		else
		{
			heroValue = cannon_skill_val.ToString();
		}

		string bonusText  = Localization.Get("HERO_INFO_BONUS_VALUE");
		// The bonus suffix appears only for a positive crew value; zero or negative adds nothing.
		// Both localized templates are filled through string.Format, so they need a {0}
		// placeholder.
		string bonusValue = (0 >= crew_skill_val) ? string.Empty : string.Format(bonusText,crew_skill_val);
		
		return string.Format(normalText,heroValue)+ bonusValue;
	}
	
	// 大砲発射間隔値
	public static		string		GetHeroCannonIntervalText(int cannon_interval, int crew_interval_val = 0)
	{
		// Same layout rules as GetHeroCannonSkillText, using the interval template.
		string normalText		= Localization.Get("HERO_INFO_CANNON_INTERVAL");
		string heroValue		= string.Empty;
		if (cannon_interval < 0)
		{
		    if(crew_interval_val == 0)
			{
				heroValue = Localization.Get("HERO_INFO_CANNON_NONE");
			}
		}
		else
		{
			heroValue = cannon_interval.ToString();
		}

		string bonusText	= Localization.Get("HERO_INFO_BONUS_VALUE");
		string bonusValue	= (0 >= crew_interval_val) ? string.Empty : string.Format(bonusText,crew_interval_val);
		return string.Format(normalText,heroValue)+ bonusValue;
	}
	
	//以下文字列取得で、終わりが Text はローカル即時性が高いやつ。（TEXTTABLE2はパフォーマンス悪し
	public static		string		GetHeroAtkText(int atk)
	{
		// Fills the localized ATK template's placeholder with the value.
		string str = Localization.Get("HERO_STATUS_ATK");
		
		return (string.Format(str, atk));
	}
	
	public static		string		GetHeroHpText(int hp)
	{
		string str = Localization.Get("HERO_STATUS_HP");
		
		return (string.Format(str, hp));
	}

	/// <summary>
	/// Fills the localized level template's placeholder with the level.
	/// </summary>
	public static		string		GetHeroLvText(int level)
	{
		return string.Format(Localization.Get("HERO_STATUS_LV"), level);
	}

	//種別の名前を作るよ
	public static		string		GetUnitTypeName(int hero_id)
	{
		// The unit type id comes from the client table, but the name is read from the server unit
		// type list. The ClHeroData result is not checked for null.
		ClHeroData clHeroData		= DataTableManager.GetData<ClHeroData>(hero_id);

		SvUnitTypeData unit_type	= BaseDataManager.GetBaseData().unitTypeList[clHeroData.unit_type];
		return (unit_type.name);
	}


	//---------------------------------クルー系のUtil----------------------------------
	

	//クルーぼーなす
	public static		int			GetCrewBonusHP(long user_hero_id)
	{
		// Flat HP bonus: the plain sum of each crew member's hp field; an empty crew list gives 0.
		SvSoldierTeamObj hero = UserDataManager.Soldiers[user_hero_id];
		
		int add_hp = 0;
		
		foreach(SvUserCrewData data in hero.crew_list)
		{
			add_hp = add_hp + data.hp;
		}
		
		return add_hp;
	}
	
	
	//特化クルーの影響
	//ぼーなすによる後の最大値取得特化クルーの影響(例HP上限の20ＵＰとか
	public static		int			GetCrewSpecialistHP(long user_hero_id)
	{
		// Total HP_UP percentage across all crew skills, or 0 when no skill carries that effect.
		int status_rate = 0;
		Dictionary<int, int> stauts = GetCrewBonusDictinary(user_hero_id);
		if(stauts.ContainsKey((int)CREW_SKILL_EFFECT.HP_UP) == true)
		{
			status_rate = stauts[(int)CREW_SKILL_EFFECT.HP_UP];
		}

		return status_rate;
	}

	/// <summary>
	/// Returns only the increase, not the new total. Example: base hp 2000, HP_UP 20, crew hp sum
	/// 150 gives floor(2000 * 20 * 0.01) = 400, plus 150, for 550.
	/// </summary>
	public static		int			GetIncrementHpCalculatedCrew(long user_hero_id)
	{
		//基本HP値
		int base_value = UserDataManager.Heroes[user_hero_id].hp;
		
		//特化クルーからの昇率を取得
		int status_rate = GetCrewSpecialistHP(user_hero_id);
		
		//昇り率
		int incremental = Mathf.FloorToInt((float)base_value * (float)status_rate * 0.01f);

		//ぼーなすの加算値
		int bonus_value = GetCrewBonusHP(user_hero_id);

		//最後の増加（＝非計算対象叩き込む
		return incremental + bonus_value;
	}



	//クルーパワー？（力的な奴)
	public static		int			GetCrewBonusATK(long user_hero_id)
	{
		// Flat ATK bonus: the plain sum of each crew member's atk field.
		SvSoldierTeamObj sol = UserDataManager.Soldiers[user_hero_id];

		int add_atk = 0;

		foreach(SvUserCrewData data in sol.crew_list)
		{
			add_atk = add_atk + data.atk;
		}
		
		return add_atk;
	}
	

	//特化クルーの影響
	//ぼーなすによる以下同文。
	//計算が同じだよ。
	public static		int			GetCrewSpecialistATK(long user_hero_id)
	{
		// Total ATK_UP percentage across all crew skills, or 0 when absent.
		int status_rate = 0;
		Dictionary<int, int> stauts = GetCrewBonusDictinary(user_hero_id);
		if(stauts.ContainsKey((int)CREW_SKILL_EFFECT.ATK_UP) == true)
		{
			status_rate = stauts[(int)CREW_SKILL_EFFECT.ATK_UP];
		}
		
		return status_rate;
	}
	
	/// <summary>
	/// Increase only: the floored ATK_UP percentage of the stored atk plus the crew's flat atk sum,
	/// computed as in the HP version.
	/// </summary>
	public static		int			GetIncrementATKCalculatedCrew(long user_hero_id)
	{
		//基本アタック値
		int base_value = UserDataManager.Heroes[user_hero_id].atk;
		
		//特化クルーからの昇率を取得
		int status_rate = GetCrewSpecialistATK(user_hero_id);
		
		//昇り率
		int incremental = Mathf.FloorToInt((float)base_value * (float)status_rate * 0.01f);
		
		//ぼーなすの加算値
		int bonus_value = GetCrewBonusATK(user_hero_id);
		
		//最後の増加（＝非計算対象叩き込む
		return incremental + bonus_value;
	}
	
	//クルーぼーなす
	public static		int			GetCrewBonusCannonSkill(long user_hero_id)
	{
		// Flat cannon skill bonus: the sum of the crew members' cannon_skill fields.
		SvSoldierTeamObj hero = UserDataManager.Soldiers[user_hero_id];
		
		int add_cannon_skill = 0;
		
		foreach(SvUserCrewData data in hero.crew_list)
		{
			add_cannon_skill = add_cannon_skill + data.cannon_skill;
		}
		
		return add_cannon_skill;
	}
	
	
	//特化クルーの影響
	//ぼーなす以下略。同文
	public static		int			GetCrewSpecialistCannonSkill(long user_hero_id)
	{
		// Total CANNON_SKILL_UP percentage; the same value GetHeroCannonSkillCalcCrewSpecialist
		// reads.
		int status_rate = 0;
		Dictionary<int, int> stauts = GetCrewBonusDictinary(user_hero_id);
		if(stauts.ContainsKey((int)CREW_SKILL_EFFECT.CANNON_SKILL_UP) == true)
		{
			status_rate = stauts[(int)CREW_SKILL_EFFECT.CANNON_SKILL_UP];
		}
		
		return status_rate;
	}
	
	public static		int			GetIncrementCannonSkillCalculatedCrew(long user_hero_id)
	{
		// A negative base returns that base itself rather than an increment, so callers get the
		// "no cannon" marker through. Otherwise the result is the floored percentage plus the
		// crew's flat cannon_skill sum.
		int normalValue = UserDataManager.Heroes[user_hero_id].cannon_skill;

		// 大砲性能が-2以下(-2は表記上対象外だが演算を考えて-2以下にする)
		if (normalValue < 0)
		{//演算しない(-2以下は何もない提督にしかいない
			return normalValue;
		}
		
		//特化クルーからの昇率を取得
		int status_rate			= GetCrewSpecialistCannonSkill(user_hero_id);
		
		//昇り率
		int incremental			= Mathf.FloorToInt(normalValue * (float)status_rate * 0.01f);
		
		//ぼーなすの加算値
		int bonus_value			= GetCrewBonusCannonSkill(user_hero_id);
		
		//最後の増加（＝非計算対象叩き込む
		return incremental + bonus_value;
	}


	//クルーぼーなす
	public static		int			GetCrewBonusCannonInterval(long user_hero_id)
	{
		// Flat cannon interval bonus: the sum of the crew members' cannon_interval fields.
		SvSoldierTeamObj hero = UserDataManager.Soldiers[user_hero_id];
		int master_val = 0;
		foreach(SvUserCrewData data in hero.crew_list)
		{
			master_val = master_val + data.cannon_interval;
		}

		return master_val;
	}
	
	
	//特化クルーの影響
	//ぼーなす以下略。同文
	public static		int			GetCrewSpecialistCannonInterval(long user_hero_id)
	{
		// Total CANNON_INTERVAL_UP percentage, or 0 when absent.
		int status_rate = 0;
		Dictionary<int, int> stauts = GetCrewBonusDictinary(user_hero_id);
		if(stauts.ContainsKey((int)CREW_SKILL_EFFECT.CANNON_INTERVAL_UP) == true)
		{
			status_rate = stauts[(int)CREW_SKILL_EFFECT.CANNON_INTERVAL_UP];
		}
		
		return status_rate;
	}
	
	public static		int			GetIncrementCanonIntervalCalculatedCrew(long user_hero_id)
	{
		// Same rules as the cannon skill increment: a negative base passes through unchanged;
		// otherwise floored percentage plus the flat interval sum.
		int normalValue = UserDataManager.Heroes[user_hero_id].cannon_interval;
		// 大砲性能が-2以下(-2は表記上対象外だが演算を考えて-2以下にする)
		if (normalValue < 0)
		{//演算しない(-2以下は何もない提督にしかいない
			return normalValue;
		}
		
		//特化クルーからの昇率を取得
		int status_rate			= GetCrewSpecialistCannonInterval(user_hero_id);
		
		//昇り率
		int incremental			= Mathf.FloorToInt(normalValue * (float)status_rate * 0.01f);
		
		//ぼーなすの加算値
		int bonus_value			= GetCrewBonusCannonInterval(user_hero_id);
		
		//最後の増加（＝非計算対象叩き込む
		return incremental + bonus_value;
	}

	//取得野郎
	public static		List<int>	GetCrewSkillList(long user_hero_id)
	{
		//クルーの情報の取得
		SvSoldierTeamObj hero	= UserDataManager.Soldiers[user_hero_id];
		// Collects distinct nonzero skill ids in order of first appearance, checking skill1,
		// skill2, then skill3 of each crew member. A skill held by several members appears once.
		List<int> result		= new List<int>();
		foreach(SvUserCrewData data in hero.crew_list)
		{
			if((result.Contains(data.skill1_id) == false) && (data.skill1_id != 0) )
			{
				result.Add(data.skill1_id);
			}
			if((result.Contains(data.skill2_id) == false) && (data.skill2_id != 0) )
			{
				result.Add(data.skill2_id);
			}
			if((result.Contains(data.skill3_id) == false) && (data.skill3_id != 0) )
			{
				result.Add(data.skill3_id);
			}
		}
		
		return result;
	}

	//特技を取得する Awaken : permisson awaken skill
	public static		List<ClHeroSkillData>	GetHeroSkillList(int hero_id, bool awoken)
	{
		// No client hero data yields an empty list, never null.
		List<ClHeroSkillData> result = new List<ClHeroSkillData>();
		ClHeroData Chero_data = DataTableManager.GetData<ClHeroData>(hero_id);

		if (Chero_data == null)
		{
			return result;
		}

		//Cores的な
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[Chero_data.key.id];

		SkillOneData skill_data;
		// The server hero row is found through the client record's key id. Zero skill ids mark
		// empty slots and are skipped.
		for(int index = 0; index < hero_data.skill_data.Length; ++index)
		{
			skill_data = hero_data.skill_data[index];
			if(skill_data.skill_id == 0)
			{
				continue;
			}
			// Skills flagged as awakening-only are left out unless the caller says the hero is
			// awoken. Skills with no client table entry are dropped silently.
			if(skill_data.awaken == (int)HERO_SKILL_AWAKEN.AWAKEN)
			{//覚醒フラグが立っていたら
				if(awoken == false)
				{//覚醒前は処理を飛ばす
					continue;
				}
			}
			
			ClHeroSkillData clSkillData = DataTableManager.GetData<ClHeroSkillData>(skill_data.skill_id);
			if (clSkillData != null)
			{
				result.Add(clSkillData);
			}
		}
		
		return result;
	}

	public static		List<string> GetCrewSkillNameList(long user_hero_id)
	{
		//クルーの情報の取得
		SvSoldierTeamObj hero				= UserDataManager.Soldiers[user_hero_id];
		
		// Groups by skill id, summing effect_param once per holder. Example: two crew with the
		// same skill of param 5 give one entry of 10, which is passed with the id to
		// CrewUtil.GetCrewSkillName.
		Dictionary<int, int> result			= new Dictionary<int, int>();
		
		foreach(SvUserCrewData data in hero.crew_list)
		{
			if(data.skill1_id > 0)
			{
				AddSkills(ref result, data.skill1_id);
			}

			if(data.skill2_id > 0)
			{
				AddSkills(ref result, data.skill2_id);
			}

			if(data.skill3_id > 0)
			{
				AddSkills(ref result, data.skill3_id);
			}
		}

		List<string>	sum			= new List<string>();
			
		foreach(int key in result.Keys)
		{
			sum.Add( CrewUtil.GetCrewSkillName(key,result[key]));
		}
		return sum;
	}

	/// <summary>
	/// Keyed by skill id, unlike AddSkillEffect, which keys by effect id. Ids of zero or below are
	/// ignored.
	/// </summary>
	private static		void		AddSkills(ref Dictionary<int, int> dic, int skill_id)
	{
		if(skill_id > 0)
		{
			SvCrewSkillData skill_data = BaseDataManager.GetCrewSkillData(skill_id);
			
			//項目を突っ込む
			if(dic.ContainsKey(skill_id) == true)
			{
				dic[skill_id] = dic[skill_id] + skill_data.effect_param;
			}
			else
			{
				dic.Add(skill_id, skill_data.effect_param);
			}
		}
	}

	/// <summary>
	/// Rebuilt from the crew list on every call; each specialist getter above calls it again.
	/// Example: one HP_UP skill of 10 and another of 5 give HP_UP mapped to 15.
	/// </summary>
	public static		Dictionary<int, int> GetCrewBonusDictinary(long user_hero_id)
	{
		//クルーの情報の取得
		SvSoldierTeamObj hero				= UserDataManager.Soldiers[user_hero_id];
		
		Dictionary<int, int> result			= new Dictionary<int, int>();
		
		foreach(SvUserCrewData data in hero.crew_list)
		{
			AddSkillEffect(ref result, data.skill1_id);
			AddSkillEffect(ref result, data.skill2_id);
			AddSkillEffect(ref result, data.skill3_id);
		}
		
		return result;
	}
	
	/// <summary>
	/// Different skills with the same effect merge into one summed entry, so the dictionary holds
	/// totals per effect, not per skill.
	/// </summary>
	private static		void		AddSkillEffect(ref Dictionary<int, int> dic, int skill_id)
	{
		if(skill_id > 0)
		{
			SvCrewSkillData skill_data = BaseDataManager.GetCrewSkillData(skill_id);
			
			//項目を突っ込む
			if(dic.ContainsKey(skill_data.effect_id) == true)
			{
				dic[skill_data.effect_id] = dic[skill_data.effect_id] + skill_data.effect_param;
			}
			else
			{
				dic.Add(skill_data.effect_id, skill_data.effect_param);
			}
		}
	}

	/// <summary>
	/// CrewUtilにも入ってたっぽいエフェクトIDから加算方法を決定するメソッド
	/// </summary>
	public static		string		GetCrewBonusStr(int skill_effect_id, int value)
	{
		string str = string.Empty;
		
		// NONE returns empty at once. Any effect id without a case leaves the template empty, so
		// string.Format returns an empty string.
		switch((CREW_SKILL_EFFECT)skill_effect_id)
		{
			case CREW_SKILL_EFFECT.NONE:
				return string.Empty;
			case CREW_SKILL_EFFECT.HP_UP:
			{
				str = Localization.Get("CREW_SET_HP_UP");
			} break;
			case CREW_SKILL_EFFECT.ATK_UP:
			{
				str = Localization.Get("CREW_SET_ATK_UP");
			} break;
			case CREW_SKILL_EFFECT.CANNON_SKILL_UP:
			{
				str = Localization.Get("CREW_SET_CANNON_SKILL_UP");
			} break;
			case CREW_SKILL_EFFECT.CANNON_INTERVAL_UP:
			{
				str = Localization.Get("CREW_SET_CANNON_INTERVAL_UP");
			} break;
			case CREW_SKILL_EFFECT.SHIP_ATTACK_UP:
			{
				str = Localization.Get("CREW_SET_SHIP_ATTACK_UP");
			} break;
			case CREW_SKILL_EFFECT.SOLDIER_ATTACK_UP:
			{
				str = Localization.Get("CREW_SET_SOLDIER_ATTACK_UP");
			} break;
			case CREW_SKILL_EFFECT.MONSTER_ATTACK_UP:
			{
				str = Localization.Get("CREW_SET_MONSTER_ATTACK_UP");
			} break;
			case CREW_SKILL_EFFECT.SHIP_DEFENSE_UP:
			{
				str = Localization.Get("CREW_SET_SHIP_DEFENSE_UP");
			} break;
			case CREW_SKILL_EFFECT.SOLDIER_DEFENSE_UP:
			{
				str = Localization.Get("CREW_SET_SOLDIER_DEFENSE_UP");
			} break;
			case CREW_SKILL_EFFECT.MONSTER_DEFENSE_UP:
			{
				str = Localization.Get("CREW_SET_MONSTER_DEFENSE_UP");
			} break;
			case CREW_SKILL_EFFECT.SKILL_INTERVAL_UP:
			{
				str = Localization.Get("CREW_SET_SKILL_INTERVAL_UP");
			} break;
			case CREW_SKILL_EFFECT.MOVE_SPEED_UP:
			{
				str = Localization.Get("CREW_SET_MOVE_SPEED_UP");
			} break;
			case CREW_SKILL_EFFECT.SWIM_SPEED_UP:
			{
				str = Localization.Get("CREW_SET_SWIM_SPEED_UP");
			} break;
			case CREW_SKILL_EFFECT.CRITICAL_UP:
			{
				str = Localization.Get("CREW_SET_CRITICAL_UP");
			} break;
			case CREW_SKILL_EFFECT.EXP_UP:
			{
				str = Localization.Get("CREW_SET_EXP_UP");
			} break;
		}
		
		// The value fills the chosen template's {0} placeholder.
		return string.Format(str, value);
	}
	
	
	/// <summary>
	/// 指定したIDの提督の、指定したボイスを再生させる
	/// </summary>
	/// <param name="hero_id">Hero_id.</param>
	/// <param name="voice_id">Voice_id.</param>
	public static		bool		PlayHeroVoice(int hero_id, HERO_VOICE_ID voice_id)
	{
		// Each missing step returns false before anything plays: a NONE voice, hero id 0, a
		// missing client hero, or a missing character.
		if(voice_id == HERO_VOICE_ID.NONE)
		{
			return false;
		}
		
		if(hero_id == 0)
		{
			return false;
		}

		ClHeroData clHeroData = DataTableManager.GetData<ClHeroData>(hero_id);
		if (clHeroData == null)
		{
			return false;
		}

		CharacterData character_data = DataTableManager.GetData<CharacterData>(clHeroData.character_id);
		if (character_data == null)
		{
			return false;
		}

		// A voice set id of -1 marks a character without voices. Otherwise the voice row is found
		// by the set id and the voice id together.
		if (character_data.id_voice_set == -1)
		{
			return false;
		}
		
		// True is returned only after PlaySE has been called; whether the sound is audible depends
		// on SeManager.
		VoiceData voice_data = DataTableManager.GetData<VoiceData>(character_data.id_voice_set, (int)voice_id);
		if(voice_data == null)
		{
			return false;
		}
		
		SeManager.PlaySE(voice_data.sound_name);
		
		return true;
	}
	
	//分解で入手するXP
	public static		int			GetSellPrice(long user_hero_id)
	{
		// A hero the player does not own yields 0. The price depends only on the owned hero's
		// rarity, not on level or evolution.
		int price = 0;
		
		if(UserDataManager.Heroes.ContainsKey(user_hero_id) == true)
		{
			SvUserHeroData user_hero  = UserDataManager.Heroes[user_hero_id];
			SvUnitSellingData unit_selling = BaseDataManager.GetSvUnitSellingData(user_hero.rarity);
			
			price = unit_selling.hero_price;
		}
		
		return price;
	}

	//☆5以上かどうかを調べるよ
	public static		bool		IsHighRarity(int rarity)
	{
		// True for rarity values 4 and above.
		if(rarity >= 4)
		{
			return true;
		}

		return false;
	}
	
	//NEWマークを表示するか
	public static		bool		IsNew(int hero_id)
	{
		// A hero counts as new while no hero unlock record exists for its id.
		return UserDataManager.GetUnlockData((int)ADVENTURE_SYSTEM_KIND_TYPE.HERO, hero_id) == null;
	}
	
	//提督の兵科アイコンの名前を存在が確認されているアトラスから取る
	public static		string		GetHeroTypeIconName(int hero_id, bool awoken)
	{
		// The base icon name comes from the unit type. A color suffix is added for the four listed
		// colors, and "_s" when awoken: a blue awoken hero with icon "x" becomes "x_b_s". Other
		// colors get no color suffix.
		ClHeroData clHeroData = DataTableManager.GetData<ClHeroData>(hero_id);
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		ClUnitTypeData unitType			= DataTableManager.GetData<ClUnitTypeData>(clHeroData.unit_type);
		string str = unitType.icon_name;
		
		switch((ColorTypeDef)hero_data.color)
		{
			case ColorTypeDef.BLUE:		{str += "_b";}break;
			case ColorTypeDef.GREEN:	{str += "_g";}break;
			case ColorTypeDef.RED:		{str += "_r";}break;
			case ColorTypeDef.WHITE:	{str += "_w";}break;
		}
		
		//覚醒していれば覚醒用の名前にする
		if(awoken == true)
		{
			str += "_s";
		}
		
		return str;
	}
	
	//提督の枠画像の名前を存在が確認されているアトラスから取る
	public static		string		GetHeroIconFrameName(int hero_id, bool awoken)
	{
		// Frame name from the hero's color record, with "_s" appended for the awakened frame.
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>(hero_data.color);
		string str = color_data.hero_icon_frame_name;

		//覚醒していれば覚醒用の名前にする
		if(awoken == true)
		{
			str += "_s";
		}

		return str;
	}
	
	//艦船の枠画像の名前を存在が確認されているアトラスから取る
	public static		string		GetHeroIconShipFrameName(int hero_id)
	{
		// Ship frame name from the color record; awakening is not considered.
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>(hero_data.color);
		string str = color_data.ship_icon_frame_name;

		return str;
	}

	//指名手配キャンペーン関連のスキルを持つ提督かどうか確認して、持ってたら数を返す
	public static void HasWantedPosterCampaignSkillPersonalID(out int personal_id, out int add_wanted_poster_count, int hero_id)
	{
		// Copies sp_pid and sp_add from the hero row into the out parameters without checking
		// them, so the caller decides from those values whether the skill applies.
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

		personal_id = hero_data.sp_pid;
		add_wanted_poster_count = hero_data.sp_add;
	}
}
