/*
 * Works out the experience, slot gain and gold cost of a training compose from the base hero,
 * material heroes and material items, using rarity rows and define values from BaseDataManager.
 * Also declares the wrapper types that hold each list entry's selection state and click handlers,
 * kept apart from the UI icon that may be bound to them. A hero material's experience comes from
 * GetExp. Gold is charged per material through GetMaterialCost and then scaled by the base hero's
 * level. Only PARTS_ATTACK and MEDAL_ENEMYSAL items count toward experience and cost.
 */
using UnityEngine;

namespace Compose
{
    public class ComposeIconBase
    {
        /// <summary>
        /// Set per list mode by ComposeHeroList.SetMode; a null handler means a click or long push
        /// on this entry does nothing.
        /// </summary>
        public System.Action<ComposeIconBase> eventClicked;
        public System.Action<ComposeIconBase> eventLongPush;
    }

    public class ComposeHeroIcon : ComposeIconBase
    {
        /// <summary>
        /// Flags passed to the bound icon's Extend_UnableSelect so it can show why the entry can't
        /// be picked.
        /// </summary>
        public HeroIconExtend_UnableSelect.Situation situation;

        public SvUserHeroData UserData;
        /// <summary>
        /// Selection marker and count are stored here, not on the icon, so they survive when a
        /// scrolled-out icon is reused for another entry.
        /// </summary>
        public HeroIcon.Marker SelectMode;
        public int SelectedNum;

        /// <summary>
        /// Null while the entry is off screen; the scroll callbacks bind and unbind it.
        /// </summary>
        public HeroIcon icon;
    }

    public class ComposeItemIcon : ComposeIconBase
    {
        public ItemIconExtend_UnableSelect.Situation situation;

        public SvItemData SvData;

        public ItemIcon icon;
    }


    /// <summary>
    /// Exp and gold formulas for training; every call reads its coefficients fresh from
    /// BaseDataManager.
    /// </summary>
    public static class ComposeUtil
    {
        //////////////
        // 経験値計算
        //////////////
        public static int GetTrainingTotalExp(SvUserHeroData[] mat_heros = null, SvItemTrainingData[] mat_items = null)
        {
            // Either array may be null, which simply adds nothing.
            int totalExp = 0;

            // 素材キャラからの経験値
            if (mat_heros != null)
            {
                foreach (SvUserHeroData material in mat_heros)
                {
                    totalExp += GetExp(material);
                }
            }

            // 素材アイテムからの経験値
            if (mat_items != null)
            {
                foreach (SvItemTrainingData material in mat_items)
                {
                    // Any other item category adds no experience and is skipped.
                    if (material.item_category != (int)NetworkDefine.Category.PARTS_ATTACK
                     && material.item_category != (int)NetworkDefine.Category.MEDAL_ENEMYSAL) continue;

                    // An item's experience is its effect_val as stored, with no coefficient
                    // applied.
                    totalExp += material.effect_val;
                }
            }
            return (int)Mathf.Floor(totalExp);
        }

        /// <summary>
        /// Adds the basic exp to the material's own exp times the total-exp coefficient, then
        /// scales by its rarity's material_coefficient and truncates. Example: base 100, exp 500,
        /// coefficient 0.1, rarity coefficient 1.5 gives (100 + 50) × 1.5 = 225.
        /// </summary>
        private static int GetExp(SvUserHeroData material)
        {
            SvHeroRarityData rarity = BaseDataManager.GetBaseData().heroRarityList[material.rarity];
            int baseExp = (int)BaseDataManager.GetDefineData(DefineDataType.MATERIAL_BASIC_EXP);
            float totalExpCoef = BaseDataManager.GetDefineData(DefineDataType.MATERIAL_TOTALEXP_COEFFICIENT);

            return (int)((baseExp + ((material.exp * totalExpCoef))) * rarity.material_coefficient);
        }

        /// <summary>
        /// Counts material heroes that share the base hero's personal_id, plus one per
        /// MEDAL_ENEMYSAL item. The total is capped so slot_num plus the gain never passes
        /// max_slot_num. Both arrays must be non-null, since foreach over null throws. Example:
        /// slot_num 2, max 4 and three matches give 2.
        /// </summary>
        public static int GetTrainingCrewAdd(SvUserHeroData base_hero, SvUserHeroData[] mat_heroes, SvItemTrainingData[] mat_items)
        {
            int result = 0;
            SvHeroData svBaseHero = BaseDataManager.GetBaseData().heroList[base_hero.hero_id];
            int baseHero = svBaseHero.personal_id;
            foreach (SvUserHeroData material in mat_heroes)
            {
                if (baseHero == BaseDataManager.GetBaseData().heroList[material.hero_id].personal_id)
                {
                    result++;
                }
            }

            foreach (SvItemTrainingData material in mat_items)
            {
                if (material.item_category == (int)NetworkDefine.Category.MEDAL_ENEMYSAL)
                {
                    result++;
                }
            }

            // The slot cap is read from the rarity row at rarity minus evolve_count, not at the
            // hero's current rarity.
            int rarity = base_hero.rarity - base_hero.evolve_count;
            var rarityData = BaseDataManager.GetBaseData().heroRarityList[rarity];
            if (base_hero.slot_num + result > rarityData.max_slot_num)
            {
                result = rarityData.max_slot_num - base_hero.slot_num;
            }
            return result;
        }

        //////////////
        // 消費G計算
        //////////////
        //合成消費金額計算
        public static int GetTrainingTotalCost(SvUserHeroData base_hero, SvUserHeroData[] mat_heroes, SvItemTrainingData[] mat_items = null)
        {
            // Training is free while the training tutorial is running.
            if(TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training))
            {// 育成用チュートリアル中
                return 0;
            }

            if(base_hero == null)
            {
                return 0;
            }

            int sum = 0;
            // mat_heroes must not be null here, unlike mat_items.
            foreach(SvUserHeroData material in mat_heroes)
            {
                sum += GetMaterialCost(material.level);
            }
            if(mat_items != null)
            {
                foreach (SvItemTrainingData material in mat_items)
                {
                    if (material.item_category != (int)NetworkDefine.Category.PARTS_ATTACK
                     && material.item_category != (int)NetworkDefine.Category.MEDAL_ENEMYSAL) continue;

                    // Each qualifying item is charged like a level 1 material.
                    sum += GetMaterialCost(1);
                }
            }
            // The base level is read from UserDataManager by user_hero_id, so base_hero must be a
            // hero the user owns.
            float baseLevel = UserDataManager.Heroes[base_hero.user_hero_id].level;
            float cost_constant = BaseDataManager.GetDefineData(DefineDataType.BASIC_COST_COEFFICIENT);
            // Example: sum 123, level 10, coefficient 0.05 gives 123 × 1.5 = 184.5, and flooring
            // the tenths gives 180.
            float cost = Mathf.Floor((sum * (1 +  baseLevel * cost_constant)) / 10) * 10;   //1の位は0にする
            return (int)cost;
        }

        private static int GetMaterialCost(int level)
        {
            // The constant is rounded up before use. Example: 10.2 becomes 11, and with
            // coefficient 5 at level 3 the cost is 11 + 15 = 26.
            float cost_constant = Mathf.Ceil(BaseDataManager.GetDefineData(DefineDataType.MATERIAL_BASIC_COST_CONSTANT));
            float cost_coefficient = BaseDataManager.GetDefineData(DefineDataType.MATERIAL_COST_COEFFICIENT);
            return (int)(cost_constant + (cost_coefficient * level));
        }
    }
}
