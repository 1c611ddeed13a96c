/// <summary>
/// クルー関連のユーティリティ群
/// </summary>
public static class CrewUtil
{
    /// <summary>
    /// Color tag put before skill names by ColloringSkillName, which closes it with "[-]".
    /// </summary>
    const string SKILL_COLOR_CODE = "[006aff]";
    /// <summary>
    /// クルーの育成タイプに応じた最大レベルを取得する
    /// </summary>
    public static int GetCrewMaxLevel(int growth_type = 1)
    {
        // The maximum level is the number of entries in this growth type's level table. When there
        // is no table, the result is 0.
        var dic = BaseDataManager.GetCrewLevelDataList(growth_type);
        int max_level = 0;
        if (dic != null)
        {
            max_level = dic.Values.Count;
        }
        return max_level;
    }

    /// <summary>
    /// クルーボーナス文字列を取得
    /// </summary>
    /// <returns>The crew bonus array.</returns>
    /// <param name="user_crew_id">User crew identifier.</param>
    public static string GetCrewBonusStr(long user_crew_id)
    {
        // Returns an empty string for an unknown crew id. Otherwise the entries are added in a
        // fixed order: HP, attack, cannon skill, cannon interval, then skills 1 to 3.
        string bonus = string.Empty;

        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            SvUserCrewData crew = UserDataManager.Crews[user_crew_id];
            // Only positive stat bonuses are shown. Zero is skipped.
            if (crew.hp > 0)
            {
                // HP is always the first entry, so no line break is needed before it.
                string hp_str = GetHpPlusString(crew.hp);
                bonus += hp_str;
            }
            if (crew.atk > 0)
            {
                string atk_str = GetAtkPlusString(crew.atk);
                // Indention adds a newline only after text is already present, so there is never a
                // leading newline. With only an attack bonus, the result is the attack line alone.
                Indention(ref bonus);
                bonus += atk_str;
            }
            if (crew.cannon_skill > 0)
            {
                string cs_str = GetCannonSkillPlusString(crew.cannon_skill);
                Indention(ref bonus);
                bonus += cs_str;
            }
            if (crew.cannon_interval > 0)
            {
                string ci_str = GetCannonIntervalPlusString(crew.cannon_interval);
                Indention(ref bonus);
                bonus += ci_str;
            }
            if (crew.skill1_id != 0)
            {
                // GetCrewSkillName returns an empty string when the skill data is missing. In that
                // case the newline added just above is still kept.
                string skill1_name = GetCrewSkillName(crew.skill1_id, true);
                Indention(ref bonus);
                bonus += skill1_name;
            }
            if (crew.skill2_id != 0)
            {
                string skill2_name = GetCrewSkillName(crew.skill2_id, true);
                Indention(ref bonus);
                bonus += skill2_name;
            }
            if (crew.skill3_id != 0)
            {
                string skill3_name = GetCrewSkillName(crew.skill3_id, true);
                Indention(ref bonus);
                bonus += skill3_name;
            }
        }
        return bonus;
    }

	static void Indention(ref string text){
		// A separator is added only between entries, never before the first one.
		if (text != string.Empty) {
			text += "\n";
		}
	}

    /// <summary>
    /// 体力の描画文字列を取得
    /// </summary>
    /// <returns>The hp plus string.</returns>
    /// <param name="hp">Hp.</param>
    public static string GetHpPlusString(int hp)
    {
        // The CREW_SET_PLUS_VALUE text is used as a format string with the value as argument {0},
        // and is appended after the stat label.
        string hp_str = Localization.Get("CREW_SET_HP");
        string plus_value = Localization.Get("CREW_SET_PLUS_VALUE");
        return hp_str + string.Format(plus_value, hp);
    }

    /// <summary>
    /// 攻撃力の描画文字列を取得
    /// </summary>
    /// <returns>The atk plus string.</returns>
    /// <param name="hp">Atk.</param>
    public static string GetAtkPlusString(int hp)
    {
        // The parameter named hp receives the attack value. It is formatted the same way as HP.
        string hp_str = Localization.Get("CREW_SET_ATK");
        string plus_value = Localization.Get("CREW_SET_PLUS_VALUE");
        return hp_str + string.Format(plus_value, hp);
    }

    /// <summary>
    /// 砲撃スキルの描画文字列を取得
    /// </summary>
    /// <returns>The cannon skill plus string.</returns>
    /// <param name="cannon_skill">Cannon skill.</param>
    public static string GetCannonSkillPlusString(int cannon_skill)
    {
        string hp_str = Localization.Get("CREW_SET_CANNON_SKILL");
        string plus_value = Localization.Get("CREW_SET_PLUS_VALUE");
        // Same pattern as the HP string, using the cannon skill label.
        return hp_str + string.Format(plus_value, cannon_skill);
    }

    /// <summary>
    /// 砲撃間隔の描画文字列を取得
    /// </summary>
    /// <returns>The cannon interval plus string.</returns>
    /// <param name="cannon_interval">Cannon interval.</param>
    public static string GetCannonIntervalPlusString(int cannon_interval)
    {
        string hp_str = Localization.Get("CREW_SET_CANNON_INTERVAL");
        string plus_value = Localization.Get("CREW_SET_PLUS_VALUE");
        // Same pattern as the HP string, using the cannon interval label.
        return hp_str + string.Format(plus_value, cannon_interval);
    }



    /// <summary>
    /// 体力強化率を取得
    /// </summary>
    /// <returns></returns>
    public static int GetHpPlus(SvUserCrewData user_crew_data, int level)
    {
        // Each of these four getters passes one base stat of the crew to PlusParam.
        return PlusParam(user_crew_data.base_hp, level);
    }

    /// <summary>
    /// 攻撃強化率を取得
    /// </summary>
    /// <returns></returns>
    public static int GetAtkPlus(SvUserCrewData user_crew_data, int level)
    {
        return PlusParam(user_crew_data.base_atk, level);
    }

    /// <summary>
    /// 砲撃スキル強化率を取得
    /// </summary>
    /// <returns></returns>
    public static int GetCannonSkillPlus(SvUserCrewData user_crew_data, int level)
    {
        return PlusParam(user_crew_data.base_cannon_skill, level);
    }

    /// <summary>
    /// 砲撃強化率を取得
    /// </summary>
    /// <returns></returns>
    public static int GetCannonIntervalPlus(SvUserCrewData user_crew_data, int level)
    {
        return PlusParam(user_crew_data.base_cannon_interval, level);
    }

    static int PlusParam(int val, int level)
    {
        // Both values are read from define data on every call.
        float plus_param_coefficient = BaseDataManager.GetDefineData(DefineDataType.CREW_PLUS_PARAM_COEFFICIENT);
        float crew_max_level = BaseDataManager.GetDefineData(DefineDataType.CREW_MAX_LEVEL);

        // Linear interpolation from val at level 1 to val × coefficient at CREW_MAX_LEVEL,
        // truncated to int. Example: val 100, coefficient 1.5, max 51, level 26 gives 100 + (50 /
        // 50) × 25 = 125.
        return (int)((float)val + (((val * plus_param_coefficient - val) / (crew_max_level - 1)) * (level - 1)));
    }

    /// <summary>
    /// アップグレードに必要な燃料を取得
    /// </summary>
    /// <returns>必要な燃料</returns>
    /// <param name="crew_id">クルーID</param>
    /// <param name="next_level">次のアップグレードレベル</param>
    /// <param name="rarity">現在のレアリティ</param>
    public static int GetUpgradeCost(int crew_id, int next_level, int rarity)
    {
        // The base crew is looked up by crew_id in the base data crew list.
        SvCrewData base_crew = BaseDataManager.GetBaseData().crewList[crew_id];

        // A level above CREW_MAX_LEVEL returns -1. Every failure path here returns -1, so callers
        // should treat a negative result as no upgrade possible.
        if( next_level > (int)BaseDataManager.GetDefineData( DefineDataType.CREW_MAX_LEVEL ) ){
            return -1;
        }
        if (base_crew == null)
        {
            return -1;
        }

        // The cost uses the level table entry of the level being reached, not the current level.
        SvCrewLevelData crew_level = BaseDataManager.GetCrewLevelData(base_crew.growth_type, next_level);
        SvCrewRarityData crew_rarity = BaseDataManager.GetSvCrewRarityData(base_crew.crew_type_id, rarity);

        if (crew_level == null || crew_rarity == null)
        {
            return -1;
        }

        // Example: req_food_lv 200 with level_up_coefficient 1.5 gives 300. Fractions are
        // truncated.
        return (int)(crew_level.req_food_lv * crew_rarity.level_up_coefficient);
    }

    /// <summary>
    /// アップグレードに必要な燃料を取得
    /// </summary>
    /// <returns>必要な燃料</returns>
    /// <param name="user_crew_data">User crew data.</param>
    public static int GetUpgradeCost(SvUserCrewData user_crew_data)
    {
        // The next level is the current level plus one.
        return GetUpgradeCost(user_crew_data.crew_id, user_crew_data.level + 1, user_crew_data.rarity);
    }

    /// <summary>
    /// アップグレードに必用な燃料を取得
    /// </summary>
    /// <returns>必要な燃料</returns>
    /// <param name="user_crew_id">User crew identifier.</param>
    public static int GetUpgradeCost(long user_crew_id)
    {
        // An unknown user crew id returns -1, the same value as the other failures.
        if (!UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            return -1;
        }

        return GetUpgradeCost(UserDataManager.Crews[user_crew_id]);
    }

    /// <summary>
    /// 解放に必要な食材を取得
    /// </summary>
    /// <returns>必要な食材</returns>
    /// <param name="crew_id">クルーID</param>
    /// <param name="now_level">現在のクルーレベル</param>
    /// <param name="rarity">現在のレアリティ</param>
    public static int GetReleaseCost(int crew_id, int now_level, int rarity)
    {
        SvCrewData base_crew = BaseDataManager.GetBaseData().crewList[crew_id];

        if (base_crew == null)
        {
            return -1;
        }

        // Unlike GetUpgradeCost, the release cost uses the current level's table entry.
        SvCrewLevelData crew_level = BaseDataManager.GetCrewLevelData(base_crew.growth_type, now_level);
        SvCrewRarityData crew_rarity = BaseDataManager.GetSvCrewRarityData(base_crew.crew_type_id, rarity);

        if (crew_level == null || crew_rarity == null)
        {
            return -1;
        }

        // Example: req_food_fire 80 with fire_coefficient 2.5 gives 200. Fractions are truncated.
        int release_cost = (int)(crew_level.req_food_fire * crew_rarity.fire_coefficient);

        return release_cost;
    }

    /// <summary>
    /// 解放に必要な食材を取得
    /// </summary>
    /// <returns>必要な食材</returns>
    /// <param name="user_crew_data">User crew data.</param>
    public static int GetReleaseCost(SvUserCrewData user_crew_data)
    {
        return GetReleaseCost(user_crew_data.crew_id, user_crew_data.level, user_crew_data.rarity);
    }

    /// <summary>
    /// 解放に必要な食材を取得
    /// </summary>
    /// <returns>必要な食材</returns>
    /// <param name="user_crew_id">User crew identifier.</param>
    public static int GetReleaseCost(long user_crew_id)
    {
        if (!UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            return -1;
        }

        return GetReleaseCost(UserDataManager.Crews[user_crew_id]);
    }

    /// <summary>
    /// スキルの名前(効果値込み)を取得する
    /// </summary>
    public static string GetCrewSkillName(int skill_id, bool coloring)
    {
        var CslData = BaseDataManager.GetCrewSkillData(skill_id);
        if (CslData != null)
        {
            // The explanation text is used as a format string with effect_param as {0}. The result
            // is "name[effect]".
            string name = DataTableManager.GetText(CslData.skill_text_id);
            string explain_text = DataTableManager.GetText(CslData.explain_text_id);
            string effect = string.Format(explain_text, CslData.effect_param);


            string view_skill_name = name + "[" + effect + "]";
            if (coloring)
            {
                ColloringSkillName(ref view_skill_name);
            }
            return view_skill_name;
        }
        return string.Empty;
    }

    /// <summary>
    /// スキルの名前(効果値込み)に色を付ける
    /// </summary>
    public static void ColloringSkillName(ref string skill_name)
    {
        // Puts the color tag in front of the name and "[-]" after it.
        skill_name = SKILL_COLOR_CODE + skill_name + "[-]";
    }

    /// <summary>
    /// スキルの名前(効果値込み)を取得する、効果値が任意であるバージョン
    /// LineUpSetUnit.cs と同じロジックで表示したい場合に使用する
    /// </summary>
    public static string GetCrewSkillName(int skill_id, int value)
    {
        var CslData = BaseDataManager.GetCrewSkillData(skill_id);
        if (CslData != null)
        {

            string name = DataTableManager.GetText(CslData.skill_text_id);
            string explain_text = DataTableManager.GetText(CslData.explain_text_id);
            // The caller's value replaces effect_param. This overload never adds color.
            string effect = string.Format(explain_text, value);

            return name + "[" + effect + "]";
        }
        return string.Empty;
    }

    /// <summary>
    /// クルーの売却額を配列で取得
    /// </summary>
    public static int GetSellPrice(long[] user_crew_ids)
    {
        // Sums the price of each id. Unknown ids add 0, and an empty array gives 0.
        int ret = 0;
        foreach (var val in user_crew_ids)
        {
            ret += GetSellPrice(val);
        }
        return ret;
    }

    /// <summary>
    /// クルーの売却額を取得
    /// </summary>
    public static int GetSellPrice(long user_crew_id)
    {
        int ret = 0;
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            var user_crew_info = UserDataManager.Crews[user_crew_id];
            // The price depends only on the crew's rarity.
            var rairity_info = BaseDataManager.GetSvUnitSellingData(user_crew_info.rarity);
            ret = rairity_info.crew_price;
        }
        return ret;
    }

    /// <summary>
    /// セットしていないクルーの人数を取得
    /// </summary>
    public static int GetUnsetCrewCount()
    {
        int count = 0;
        foreach (var val in UserDataManager.Crews.Values)
        {
            // A crew counts as unset when its user_hero_id is not a key in the user's heroes.
            if (!UserDataManager.Heroes.ContainsKey(val.user_hero_id))
            {
                count++;
            }
        }
        return count;
    }
}
