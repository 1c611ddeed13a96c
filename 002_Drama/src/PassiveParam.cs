/*
 * Holds the summed passive effects of one battle object. Init sets every multiplier to 1 and every
 * chance to 0, then Add folds effects in one at a time. Init must run first: a new instance starts
 * with all fields at 0, and rates would then build up from 0 instead of 1.
 */
using UnityEngine;

/// <summary>
/// Passive rates of a battle object. Rates and damage cuts are multipliers (1 = none); critical and
/// resists are chances (0 = none).
/// </summary>
[System.Serializable]
public class PassiveParam
{
	public float add_hp_rate;
	public float add_atk_rate;
	public float damage_chara_rate;
	public float damage_ship_rate;
	public float damage_monster_rate;
	public float damage_cut_chara;
	public float damage_cut_ship;
	public float damage_cut_monster;
	public float damage_cut_mother_cannon;
	public float damage_cut_ram;
	public float critical;
	public float skill_reload_rate;
	public float move_speed_rate;
	public float swim_speed_rate;
	public float add_ship_atk_rate;
	public float add_ship_atk_spd_rate;
	public float attack_speed_rate;
	public float attack_range_rate;
	public float paralysis_resist;
	public float poison_resist;
	public float debuff_resist;

	/// <summary>
	/// Also resets an instance for reuse, dropping everything added before.
	/// </summary>
	public void Init()
	{
		add_hp_rate = 1f; add_atk_rate = 1f;
		damage_chara_rate = 1f; damage_ship_rate = 1f; damage_monster_rate = 1f;
		damage_cut_chara = 1f; damage_cut_ship = 1f; damage_cut_monster = 1f; damage_cut_mother_cannon = 1f; damage_cut_ram = 1f;
		critical = 0f;
		skill_reload_rate = 1f; move_speed_rate = 1f; swim_speed_rate = 1f;
		add_ship_atk_rate = 1f; add_ship_atk_spd_rate = 1f;
		attack_speed_rate = 1f; attack_range_rate = 1f;
		paralysis_resist = 0f; poison_resist = 0f; debuff_resist = 0f;
	}

	/// <summary>
	/// Adds one passive effect: rates and chances add the value, damage cuts take it off (never
	/// below 0).
	/// </summary>
	public void Add(PASSIVE_TYPE type, float value)
	{
		// A type without a case here, such as PASSIVE_TYPE.NONE, leaves every field unchanged.
		switch (type)
		{
		// Rates add with no bound either way: after Init, adding 0.2 and then 0.3 to ADD_ATK_RATE
		// gives 1.5, and a further -1.5 would give 0.
		case PASSIVE_TYPE.ADD_HP_RATE: add_hp_rate += value; break;
		case PASSIVE_TYPE.ADD_ATK_RATE: add_atk_rate += value; break;
		case PASSIVE_TYPE.DAMAGE_CHARA_RATE: damage_chara_rate += value; break;
		case PASSIVE_TYPE.DAMAGE_SHIP_RATE: damage_ship_rate += value; break;
		case PASSIVE_TYPE.DAMAGE_MONSTER_RATE: damage_monster_rate += value; break;
		// Cuts shrink the multiplier and stop at 0: from 1, taking 0.3 leaves 0.7, and a further
		// 0.8 gives Max(0, -0.1) = 0, not a negative value.
		case PASSIVE_TYPE.DAMAGE_CUT_CHARA: damage_cut_chara = Mathf.Max(0f, damage_cut_chara - value); break;
		case PASSIVE_TYPE.DAMAGE_CUT_SHIP: damage_cut_ship = Mathf.Max(0f, damage_cut_ship - value); break;
		case PASSIVE_TYPE.DAMAGE_CUT_MONSTER: damage_cut_monster = Mathf.Max(0f, damage_cut_monster - value); break;
		case PASSIVE_TYPE.DAMAGE_CUT_MOTHER_CANNON: damage_cut_mother_cannon = Mathf.Max(0f, damage_cut_mother_cannon - value); break;
		case PASSIVE_TYPE.DAMAGE_CUT_RAM: damage_cut_ram = Mathf.Max(0f, damage_cut_ram - value); break;
		// Chances start at 0 after Init, so two effects of 0.05 give a critical of 0.1.
		case PASSIVE_TYPE.CRITICAL: critical += value; break;
		case PASSIVE_TYPE.SKILL_RELOAD_RATE: skill_reload_rate += value; break;
		case PASSIVE_TYPE.MOVE_SPEED_RATE: move_speed_rate += value; break;
		case PASSIVE_TYPE.SWIM_SPEED_RATE: swim_speed_rate += value; break;
		case PASSIVE_TYPE.ADD_SHIP_ATK_RATE: add_ship_atk_rate += value; break;
		case PASSIVE_TYPE.ADD_SHIP_ATK_SPD_RATE: add_ship_atk_spd_rate += value; break;
		case PASSIVE_TYPE.ATTACK_SPEED_RATE: attack_speed_rate += value; break;
		case PASSIVE_TYPE.ATTACK_RANGE_RATE: attack_range_rate += value; break;
		// Resists, like critical, are not capped at 1 here.
		case PASSIVE_TYPE.PARALYSIS_RESIST: paralysis_resist += value; break;
		case PASSIVE_TYPE.POISON_RESIST: poison_resist += value; break;
		case PASSIVE_TYPE.DEBUFF_RESIST: debuff_resist += value; break;
		}
	}
}
