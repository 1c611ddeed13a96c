/*
 * Runs a hero-type battle character on top of CharaBase. Load builds its model, weapon models,
 * skill controller, skill AI and material switcher from hero table data, and the battle loop then
 * calls ExecActionOneCycle every step. Attacks pass through paired request/current fields:
 * SetNormalAttackMotion or the skill motion sets a request, ChangeMotionBefore clears the current
 * values, and ChangeMotionAfterAttack promotes the request, after which the attack-data, attack-ID
 * and hit methods choose between skill, passive and normal attacks. Skills can chain into sub
 * skills, which are walked recursively with a depth cap for hits, projectile loading and asset
 * lists. Static helpers build asset paths without an instance, and crew data adds rate and flat
 * bonuses to the hero's parameters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharaHero : CharaBase
{
    /// <summary>
    /// Factor applied in every GetScale result on top of the hero and motion scales.
    /// </summary>
    private const float MODEL_SCALING = 0.75f;

    /// <summary>
    /// Effect-play IDs passed to SetEffectPlay, EndEffectPlay and IsEffectPlay; the player-side and
    /// enemy-side skill activation effects use separate IDs.
    /// </summary>
    private const int EFFECT_PLAY_SKILL_ACTIVATE_PL = 90;
    private const int EFFECT_PLAY_SKILL_ACTIVATE_EN = 91;
    private const int EFFECT_PLAY_SWIM_RIPPLE = 92;
    private const int EFFECT_PLAY_UNIT_RARITY_STAR = 277;

    public const float VOICE_WAIT_TIME = 5.0f;

    /// <summary>
    /// Built in Load before SetLoadFly runs, because SetLoadFly and most skill methods read its
    /// m_soldier_skill_data; slot 0 is treated as the active skill throughout this class.
    /// </summary>
    public CharaSkillController m_skill_controller = null;
    public CharaSkillAI m_skill_ai = null;
    public ClHeroData m_cl_hero_data = null;
    public SvHeroData m_sv_hero_data = null;
    public SvUserHeroData m_user_hero_data = null;
    /// <summary>
    /// Two slots indexed by (int)BUKI_TYPE; a slot stays null when the hero data names the weapon
    /// model "none".
    /// </summary>
    public GameObject[] m_buki_mdl = null;
    public Texture2D m_chara_tex = null;
    public int m_hero_id = 0;
    public bool m_awaken = false;
    public BtlEffect m_skill_effect = null;
    /// <summary>
    /// Passive-skill attack ID and skill slot of the attack being played (now) and of the one
    /// queued for the next attack motion (req); 0 and -1 mean none.
    /// </summary>
    public int m_psv_attack_id_now = 0;
    public int m_psv_attack_id_req = 0;
    public int m_skill_idx_req = 0;              //スキルインデックス
    public int m_skill_idx_now = 0;              //スキルインデックス

    public CharaMaterialSwitcher m_mat_switcher = null;
    /// <summary>
    /// Shared by every hero instance: the last player-side hero that started the skill activation
    /// effect, so a new activation can cut the previous one short.
    /// </summary>
    private static CharaHero s_skill_eff_chara = null;
    public float m_voice_wait_timer = 0;
    public long m_user_hero_id = 0;

    /// <summary>
    /// Target picked by SkillAttackRange for the active skill; ChangeMotionAfterAttack uses it and
    /// then clears it.
    /// </summary>
    public BtlObject m_tgt_object_skill = null;

    /// <summary>
    /// Order matters here: hero and server data must be set before base.Load builds the model, and
    /// the skill controller must exist before SetLoadFly reads its skill slots. hero_id must be
    /// present in the server hero list, since m_sv_hero_data is dereferenced without a null check.
    /// </summary>
    public void Load(BtlPlayer my_player,
                     BtlPlayer en_player,
                     int hero_id,
                     int pl_idx,
                     int ship_idx,
                     int idx,
                     int team_hero_idx,
                     long user_hero_id,
                     SvUserHeroData user_hero_data)
    {
        m_hero_id = hero_id;
        m_user_hero_id = user_hero_id;
        m_cl_hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
        m_sv_hero_data = GetSvHeroData(hero_id);
        m_user_hero_data = user_hero_data;
        // user_hero_data must be non-null, because IsAwokenHero reads its awakening type directly.
        m_awaken = IsAwokenHero(user_hero_data);

        m_chara_tex = ResourceLoader.Load(GetTexPath(m_cl_hero_data, m_awaken)) as Texture2D;
        base.Load(my_player, en_player, hero_id,
                  m_cl_hero_data.unit_type, m_cl_hero_data.unit_type,
                  pl_idx, ship_idx, idx);

        // Scale is applied after base.Load because only then does the model object exist.
        m_model_base.m_mdl.transform.localScale = Vector3.one * GetScale();
        m_buki_mdl = new GameObject[2];

        // Node 2 holds the right-hand weapon and node 3 the left-hand one; a missing node only
        // raises a debug warning and break, so loading continues and the weapon is parented to a
        // null transform.
        if (m_model_base.m_node_trans[2] == null)
        {
            BtlFunc.DEBUG_WARNING("武器ノード(右手)がありません。 HERO_ID : " + hero_id);
            BtlFunc.DEBUG_BREAK();
        }
        if (m_model_base.m_node_trans[3] == null)
        {
            BtlFunc.DEBUG_WARNING("武器ノード(左手)がありません。 HERO_ID : " + hero_id);
            BtlFunc.DEBUG_BREAK();
        }

        // "none" in the table means no right-hand weapon; otherwise the prefab is instantiated and
        // zeroed onto the hand node so it follows the hand's animation.
        if (m_cl_hero_data.buki_r_mdl_id != "none")
        {
            string buki_mdl_path = GetBukiMdlPath(m_cl_hero_data, BUKI_TYPE.RIGHT);
            GameObject buki_mdl_base = ResourceLoader.Load(buki_mdl_path) as GameObject;
            m_buki_mdl[(int)BUKI_TYPE.RIGHT] = SceneManager.Instantiate(buki_mdl_base) as GameObject;
            m_buki_mdl[(int)BUKI_TYPE.RIGHT].transform.parent = m_model_base.m_node_trans[2];
            m_buki_mdl[(int)BUKI_TYPE.RIGHT].transform.localPosition = Vector3.zero;
            m_buki_mdl[(int)BUKI_TYPE.RIGHT].transform.localScale = Vector3.one;
            m_buki_mdl[(int)BUKI_TYPE.RIGHT].transform.localRotation = Quaternion.identity;
        }

        if (m_cl_hero_data.buki_l_mdl_id != "none")
        {
            string buki_mdl_path = GetBukiMdlPath(m_cl_hero_data, BUKI_TYPE.LEFT);
            GameObject buki_mdl_base = ResourceLoader.Load(buki_mdl_path) as GameObject;
            m_buki_mdl[(int)BUKI_TYPE.LEFT] = SceneManager.Instantiate(buki_mdl_base) as GameObject;
            m_buki_mdl[(int)BUKI_TYPE.LEFT].transform.parent = m_model_base.m_node_trans[3];
            m_buki_mdl[(int)BUKI_TYPE.LEFT].transform.localPosition = Vector3.zero;
            m_buki_mdl[(int)BUKI_TYPE.LEFT].transform.localScale = Vector3.one;
            m_buki_mdl[(int)BUKI_TYPE.LEFT].transform.localRotation = Quaternion.identity;
        }

        // The controller receives both active and trait skill data from the server record; the AI
        // is created here but configured only in Init and SetParam.
        m_skill_controller = new CharaSkillController();
        m_skill_controller.Load(this, m_sv_hero_data.skill_data, m_sv_hero_data.tokusei_data);
        m_skill_ai = new CharaSkillAI();

        m_name = HeroUtil.GetName((int)m_sv_hero_data.id);

        // Preloads projectile objects for the active skill and every passive attack, which needs
        // the controller loaded above.
        SetLoadFly();
        SetMotionSet(m_cl_unit_type_data, m_model_base.m_mdl);

        // The switcher is added as a component on the model and must be loaded with the awakening
        // flag before SetMaterial applies materials to the model hierarchy.
        m_mat_switcher = m_model_base.m_mdl.AddComponent<CharaMaterialSwitcher>();
        m_mat_switcher.Load(m_cl_hero_data, m_awaken);
        m_mat_switcher.SetMaterial(m_model_base.m_mdl.transform);
    }

    /// <summary>
    /// Looks the ID up in the base data's hero dictionary and returns null instead of throwing when
    /// the ID is missing.
    /// </summary>
    public static SvHeroData GetSvHeroData(int unit_id)
    {
        Dictionary<int, SvHeroData> hero_list = BaseDataManager.GetBaseData().heroList;
        if (hero_list.ContainsKey(unit_id))
        {
            return hero_list[unit_id];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Resets per-battle state; the skill indices go to -1 (no skill) and the passive attack IDs to
    /// 0 (no passive attack), which is what ChangeMotionAfterAttack and SetSkillVoice test for.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_skill_controller.Init();
        m_skill_ai.Init(this);
        m_psv_attack_id_now = 0;
        m_psv_attack_id_req = 0;
        m_skill_idx_req = -1;
        m_skill_idx_now = -1;
        m_voice_wait_timer = 0;
    }

    /// <summary>
    /// Uses the server record's initial and maximum HP as the level-1 and level-100 ends of the
    /// curve.
    /// </summary>
    public override int GetDebugHpParam(int lv)
    {
        return GetDebugHpParam(lv, m_sv_hero_data.init_hp, m_sv_hero_data.max_hp);
    }

    /// <summary>
    /// Interpolates linearly across levels 1 to 100: each level adds (max_hp - init_hp) / 99,
    /// truncated to int after multiplying. Example: init 100, max 1090 gives 10 per level, so level
    /// 50 returns 100 + 490 = 590. Levels at or below 0 count as level 1, and levels above 100
    /// continue past max_hp.
    /// </summary>
    public static int GetDebugHpParam(int lv, int init_hp, int max_hp)
    {
        int cur = init_hp;
        int diff = max_hp - init_hp;
        int max = 100;
        float part = diff / (float)(max - 1);

        if (lv <= 0)
        {
            lv = 1;
        }
        cur += (int)(part * (lv - 1));

        return cur;
    }

    /// <summary>
    /// Same curve as the HP version, using the server record's initial and maximum attack.
    /// </summary>
    public override int GetDebugAtkParam(int lv)
    {
        return GetDebugAtkParam(lv, m_sv_hero_data.init_atk, m_sv_hero_data.max_atk);
    }

    /// <summary>
    /// Linear level curve identical to the HP helper: init_atk at level 1, max_atk at level 100,
    /// (max_atk - init_atk) / 99 added per level and truncated, with lv &lt;= 0 treated as 1.
    /// </summary>
    public static int GetDebugAtkParam(int lv, int init_atk, int max_atk)
    {
        int cur = init_atk;
        int diff = max_atk - init_atk;
        int max = 100;
        float part = diff / (float)(max - 1);

        if (lv <= 0)
        {
            lv = 1;
        }
        cur += (int)(part * (lv - 1));

        return cur;
    }

    public override void SetParam(BtlUnitOneData unit_one_data, float remain_hp_rate)
    {
        base.SetParam(unit_one_data, remain_hp_rate);

        // The unit's AI type is clamped between NONE and MAX inclusive before it is cast, so an
        // out-of-range table value still maps to a defined enum member.
        SKILL_AI_TYPE ai_type = (SKILL_AI_TYPE)BtlFunc.Clampi(m_unit_data.ai_type
                                                            , (int)SKILL_AI_TYPE.NONE
                                                            , (int)SKILL_AI_TYPE.MAX);
        m_skill_ai.SetAIType(ai_type);
    }

    /// <summary>
    /// Looks up this hero's saved state from a previous expedition battle by user hero ID, in the
    /// player or enemy dictionary depending on side; returns null when the dictionary is missing or
    /// has no entry.
    /// </summary>
    public SvExpeditionSaveHero GetSvExpeditionSaveHero()
    {
        SvExpeditionSaveHero expedition_save_hero = null;
        BtlStartData start_data = BtlMain.GetBtlMain().m_start_data;
        if (BtlFunc.IsPlayer(m_pl_idx) == true)
        {
            if (start_data.expedition_my_hero != null &&
                start_data.expedition_my_hero.ContainsKey(m_user_hero_id) == true)
            {
                expedition_save_hero = start_data.expedition_my_hero[m_user_hero_id];
            }
        }
        else
        {
            if (start_data.expedition_enemy_hero != null &&
                start_data.expedition_enemy_hero.ContainsKey(m_user_hero_id) == true)
            {
                expedition_save_hero = start_data.expedition_enemy_hero[m_user_hero_id];
            }
        }

        return expedition_save_hero;
    }

    public override void ApplyPassiveEffect_HP()
    {
        // 遠征引継ぎ
        base.ApplyPassiveEffect_HP();
        // Runs after the base passive HP step so the carried-over ratio scales the already
        // adjusted HP.
        SvExpeditionSaveHero expedition_save_hero = GetSvExpeditionSaveHero();
        if (expedition_save_hero != null)
        {
            // A saved HP of zero or less kills the hero at once instead of starting it with zero
            // HP.
            if (expedition_save_hero.hp <= 0)
            {
                ForceDead();
            }
            else
            {
                // Saved HP is a fixed-point ratio in units of BtlDef.FX1000_1, so a saved value
                // equal to that constant keeps HP unchanged; the multiplication comes before the
                // integer division so small ratios are not rounded to zero first. The skill gauge
                // and wait are restored the same way, divided by BtlDef.FLOAT_1000.
                m_param.hp = m_param.hp * expedition_save_hero.hp / BtlDef.FX1000_1;
                m_skill_controller.SetSkillTimer(expedition_save_hero.skill / BtlDef.FLOAT_1000,
                                                 expedition_save_hero.skill_wait / BtlDef.FLOAT_1000,
                                                 false);
            }
        }
    }

    /// <summary>
    /// Switches between AI type TYPE_1 and NONE; with NONE, SetParam's table-driven AI type is
    /// replaced.
    /// </summary>
    public void SetAutoMode(bool flag)
    {
        if (flag)
        {
            m_skill_ai.SetAIType(SKILL_AI_TYPE.TYPE_1);
        }
        else
        {
            m_skill_ai.SetAIType(SKILL_AI_TYPE.NONE);
        }
    }

    public override void Setup(CharaBaseSetupData setup_data)
    {
        base.Setup(setup_data);
        // Starts the rarity star effect after base setup, only for high-rarity units.
        SetHighRarity();
    }

    public override void ExecActionOneCycle()
    {
        base.ExecActionOneCycle();

        BtlFunc.PROFILE_START("CHARA SKILL", BtlFunc.PROFILE_LV_CLASS);
        // AI and skill controller advance only while the AI is not stopped, but a pending skill
        // motion request and the skill button state are still checked every step.
        if (IsNotAiStop() == true)
        {
            m_skill_ai.Exec();
            m_skill_controller.Exec();
        }
        BTL_MOTION motion_skill = BTL_MOTION.NONE;
        if (m_skill_controller.IsRequestMotion(ref motion_skill) == true)
        {
            // Any motion the skill controller requested is forced in, with false as the second
            // flag.
            SetForceMotion(motion_skill, false);
        }

        m_skill_controller.CheckAndSetSkillButton();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

        // The voice cooldown ticks down every step regardless of the AI state.
        ExecVoiceWait();
    }

    /// <summary>
    /// Besides the base death handling, disables the skill cursor, plays the death voice, and then
    /// either marks the hero dead in the ship selector UI (player side) or records the defeated
    /// hero and its level in the game parameters (enemy side).
    /// </summary>
    public override void SetDead(float dead_timer)
    {
        base.SetDead(dead_timer);

        //死亡したらスキルカーソルを無効
        m_skill_controller.DisableSkillCursor();
        HeroUtil.PlayHeroVoice(m_hero_id, HERO_VOICE_ID.BATTLE_DEAD);

        BtlMain btl_main = BtlMain.GetBtlMain();
        if (BtlFunc.IsPlayer(m_pl_idx) == true)
        {
            BtlUI.Instance.shipSelector.SetHeroDead(m_my_ship_idx, m_team_idx);
        }
        else
        {
            //敵を倒した
            btl_main.m_game_param.AddDefeatHero(m_hero_id, m_unit_data.lv);
        }
    }

    /// <summary>
    /// Disables the skill cursor once the battle ends, whether won or lost.
    /// </summary>
    public override void SetGameClear(bool win)
    {
        base.SetGameClear(win);

        //勝敗時にスキルカーソルを無効
        m_skill_controller.DisableSkillCursor();
    }

    /// <summary>
    /// Every motion change clears the current passive attack and skill index, so the attack queries
    /// fall back to normal attack data until ChangeMotionAfterAttack sets them again.
    /// </summary>
    public override BTL_MOTION ChangeMotionBefore(BTL_MOTION motion_id)
    {
        m_psv_attack_id_now = 0;
        m_skill_idx_now = -1;
        return base.ChangeMotionBefore(motion_id);
    }

    /// <summary>
    /// After the base switch, reapplies the scale because GetScale includes the new motion's scale,
    /// starts the active skill on its first skill motion, and shows or hides the weapons according
    /// to the motion.
    /// </summary>
    public override void ChangeMotionAfter(BTL_MOTION motion_id)
    {
        base.ChangeMotionAfter(motion_id);
        //アタッチされた子オブジェクトのスケールが設定出来ないので
        //ここで全体のスケールを再設定します。
        m_model_base.m_mdl.transform.localScale = Vector3.one * GetScale();

        //初スキルのみ
        if (m_skill_controller.IsResetSkill(motion_id) == true)
        {
            // Order of the skill start: reset the controller's skill state, register the skill
            // with the skill manager (player only), trigger the linked ship skill attack, then the
            // activation effect and camera.
            m_skill_controller.ResetSkill();
            StartSkill();
            m_skill_controller.SetShipSkillAttack();

            //スキルエフェクト
            SetSkillEffect();

            //スキルカメラ
            StartSkillCamera();
        }

        // A weapon_off value of 0 shows the weapons; any other value hides them. SetActive is
        // called only when the state differs.
        bool weapon_on_off = ((m_motion_data.weapon_off == 0) ? true : false);
        for (int i = 0; i < m_buki_mdl.Length; i++)
        {
            if (m_buki_mdl[i] != null)
            {
                if (m_buki_mdl[i].activeSelf != weapon_on_off)
                {
                    m_buki_mdl[i].SetActive(weapon_on_off);
                }
            }
        }
    }

    /// <summary>
    /// Player-side heroes share one activation effect: a still-running effect on the previous hero
    /// is ended over 0.1 before this hero becomes the static holder. Enemy-side effects are started
    /// without this tracking.
    /// </summary>
    private void SetSkillEffect()
    {
        if (BtlFunc.IsPlayer(m_pl_idx) == true)
        {
            if (s_skill_eff_chara != null)
            {
                //2体同時に出る事はないので打ち消す
                if (s_skill_eff_chara.IsEffectPlay(EFFECT_PLAY_SKILL_ACTIVATE_PL) == true)
                {
                    s_skill_eff_chara.EndEffectPlayImmediate(EFFECT_PLAY_SKILL_ACTIVATE_PL, 0.1f);
                }
            }
            s_skill_eff_chara = this;

            SetEffectPlay(EFFECT_PLAY_SKILL_ACTIVATE_PL, GetRotY(), true);
        }
        else
        {
            SetEffectPlay(EFFECT_PLAY_SKILL_ACTIVATE_EN, GetRotY(), false);
        }
    }

    /// <summary>
    /// Only non-enemy heroes hand the skill to the battle's skill manager.
    /// </summary>
    private void StartSkill()
    {
        if (BtlFunc.IsEnemy(m_pl_idx) == true)
        {
            return;
        }

        BtlMain.GetBtlMain().m_skill_manager.PlaySkill(this);
    }

    /// <summary>
    /// Only non-enemy heroes get the skill camera, which is driven by a coroutine because it may
    /// have to wait for a projectile.
    /// </summary>
    private void StartSkillCamera()
    {
        if (BtlFunc.IsEnemy(m_pl_idx) == true)
        {
            return;
        }

        StopCoroutine(_StartSkillCamera());
        StartCoroutine(_StartSkillCamera());
    }

    /// <summary>
    /// Decides what the skill camera follows and how many frames it waits, then hands both to the
    /// battle camera. Ship-linked skills use the ship weapon; otherwise the hero's own attack is
    /// used. When nothing is found, the target stays null and the wait stays 0.
    /// </summary>
    private IEnumerator _StartSkillCamera()
    {
        Transform camera_target = null;
        int wait_frame = 0;

        // Always uses slot 0, the active skill.
        ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[0];
        if (skill_data.ship_skill_attack_idx != -1)
        {
            Ship ship = BtlMain.GetBtlMain().GetShip(m_pl_idx, m_my_ship_idx);
            ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill(skill_data.ship_skill_attack_idx);
            if (weapon_skill != null)
            {
                // For a flying ship attack, yields once per frame while the weapon still reports
                // it is ready, so the projectile exists before its index is read.
                if (weapon_skill.m_fly_atk == true)
                {
                    //炎弾が発射されるまで待つ
                    while (weapon_skill.IsAttackReadyOK() == true)
                    {
                        yield return null;
                    }
                    // A negative first projectile index leaves the camera without a target.
                    int fly_idx = weapon_skill.m_first_fly_idx;
                    if (fly_idx >= 0)
                    {
                        FlyManager fly_manager = BtlMain.GetBtlMain().m_fly_manager;
                        FlyObject fly_obj = fly_manager.m_fly_obj[fly_idx];
                        camera_target = fly_obj.transform;
                        wait_frame = fly_obj.m_fly_data.wait;
                    }
                }
                else
                {
                    AttackData attack_data = weapon_skill.m_atk_data;
                    // For a non-flying attack, the wait is the start frame of the first non-zero
                    // hit ID whose hit data exists. Example: hit IDs {0, 12, 30} skip the 0 and
                    // use hit 12's start_f.
                    for (int j = 0; j < BtlDef.ATTACK_HIT_ONE_MAX; j++)
                    {
                        int hit_id = attack_data.hit[j];
                        if (hit_id == 0)
                        {
                            continue;
                        }

                        AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(hit_id);
                        if (hit_data != null)
                        {
                            wait_frame = hit_data.start_f;
                            break;
                        }
                    }
                }
            }
        }
        else if (skill_data.attack_id != 0)
        {
            // The hero's own first projectile, when present, becomes the camera target and its fly
            // data sets the wait; otherwise the wait comes from the first valid hit, as in the
            // ship branch.
            if (m_first_fly_idx >= 0)
            {
                FlyManager fly_manager = BtlMain.GetBtlMain().m_fly_manager;
                FlyObject fly_obj = fly_manager.m_fly_obj[m_first_fly_idx];
                camera_target = fly_obj.transform;
                wait_frame = fly_obj.m_fly_data.wait;
            }
            else
            {
                int attack_id = skill_data.attack_id;
                AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
                for (int j = 0; j < BtlDef.ATTACK_HIT_ONE_MAX; j++)
                {
                    int hit_id = attack_data.hit[j];
                    if (hit_id == 0)
                    {
                        continue;
                    }

                    AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(hit_id);
                    if (hit_data != null)
                    {
                        wait_frame = hit_data.start_f;
                        break;
                    }
                }
            }
        }
        BtlMain btl_main = BtlMain.GetBtlMain();
        // The hero's own transform is passed as the origin, camera_target as the focus.
        btl_main.m_btl_camera.SetCameraForSkill(skill_data.camera_type, wait_frame, transform, camera_target);

        yield break;
    }

    /// <summary>
    /// Turns queued requests into the current attack when an attack motion begins. A skill motion
    /// always uses slot 0 against m_tgt_object_skill; a queued passive attack uses its requested
    /// slot against the normal target and shows the passive skill name; otherwise a normal attack
    /// motion uses the unit's attack data.
    /// </summary>
    public override void ChangeMotionAfterAttack()
    {
        if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL)
        {
            //スキルのアタック
            m_psv_attack_id_now = 0;
            m_psv_attack_id_req = 0;
            // Forcing the request to slot 0 makes the next line select the active skill, which
            // ExeCalcAttackHit later reads through m_skill_idx_now.
            m_skill_idx_req = 0;

            int sub_skill_count = 0;
            bool active = true;

            m_skill_idx_now = m_skill_idx_req;
            ClHeroSkillData unit_skill_data = m_skill_controller.m_soldier_skill_data[m_skill_idx_now];
            if (unit_skill_data != null)
            {
                ChangeMotionAfterAttackSkill(m_tgt_object_skill,
                                             unit_skill_data, sub_skill_count, active);
            }
            // Cleared so a later skill motion does not reuse a stale target without
            // SkillAttackRange picking one again.
            m_tgt_object_skill = null;
        }
        else
        {
            //パッシブスキルの通常攻撃
            if (m_psv_attack_id_req != 0 && m_skill_idx_req != -1)
            {
                m_psv_attack_id_now = m_psv_attack_id_req;
                m_psv_attack_id_req = 0;
                int sub_skill_count = 0;

                m_skill_idx_now = m_skill_idx_req;
                bool active = false;

                ClHeroSkillData unit_skill_data = m_skill_controller.m_soldier_skill_data[m_skill_idx_now];
                if (unit_skill_data != null)
                {
                    // The name comes from the base data's hero skill list, indexed by the skill's
                    // key ID, and is shown in the defeat-info UI for this side.
                    string skill_name = BaseDataManager.GetBaseData().heroSkillList[unit_skill_data.key.id].name;
                    BtlUI.Instance.defeatInfo.SetPassiveSkillText(m_pl_idx,
                                                                      m_name,
                                                                      skill_name);

                    ChangeMotionAfterAttackSkill(m_tgt_object,
                                                 unit_skill_data, sub_skill_count, active);
                }
            }
            else if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
            {
                //通常の攻撃
                AttackData attack_data = GetNowMotionAttackData();
                int attack_data_id = GetNowMotionAttackID();
                ChangeMotionAfterAttackData(attack_data_id, attack_data, m_tgt_object);
            }
        }
        // Plays the skill voice for whichever slot became current; for a plain attack
        // m_skill_idx_now is still -1 from ChangeMotionBefore, so nothing plays. The request slot
        // is then cleared so it fires once.
        SetSkillVoice(m_skill_idx_now);
        m_skill_idx_req = -1;
    }

    /// <summary>
    /// Skips index -1 and empty slots, and plays nothing for a skill whose voice ID is NONE.
    /// </summary>
    private void SetSkillVoice(int skill_idx)
    {
        if (skill_idx == -1)
        {
            return;
        }

        ClHeroSkillData unit_skill_data = m_skill_controller.m_soldier_skill_data[skill_idx];
        if (unit_skill_data != null)
        {
            //スキル発動時のボイス再生
            if (unit_skill_data.hero_voice_id != HERO_VOICE_ID.NONE)
            {
                HeroUtil.PlayHeroVoice(m_hero_id, unit_skill_data.hero_voice_id);
            }
        }
    }

    /// <summary>
    /// Active use reads attack_id and passive use reads psv_atk_id; 0 from either means the skill
    /// has no attack of that kind.
    /// </summary>
    private static int GetSkillAttackID(ClHeroSkillData skill_data, bool active)
    {
        if (active == true)
        {
            return skill_data.attack_id;
        }
        return skill_data.psv_atk_id;

    }

    /// <summary>
    /// Applies the skill's attack data, then follows the sub_skill_id chain with the same target
    /// and active flag. The root runs with count 0 and each sub skill increments it, so at most
    /// five sub skills follow the root; a sixth link only logs a warning. A skill whose attack ID
    /// is 0 stops the chain there.
    /// </summary>
    private void ChangeMotionAfterAttackSkill(BtlObject tgt_object,
                                              ClHeroSkillData skill_data,
                                              int sub_skill_count,
                                              bool active)
    {
        int skill_attack_id = GetSkillAttackID(skill_data, active);
        if (skill_attack_id != 0)
        {
            AttackData attack_data = DataTableManager.GetData<AttackData>(skill_attack_id);
            ChangeMotionAfterAttackData(skill_attack_id, attack_data, tgt_object);

            //子スキルの再生処理が必要?
            if (skill_data.sub_skill_id != 0)
            {
                if (sub_skill_count < 5)
                {
                    sub_skill_count++;
                    ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_data.sub_skill_id);
                    ChangeMotionAfterAttackSkill(tgt_object,
                                                 sub_skill_data, sub_skill_count, active);
                }
                else
                {
                    BtlFunc.DEBUG_WARNING("サブスキルの数が最大を超えています。");
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Non-flying units start the swim ripple effect when they touch the ocean, with its flag taken
    /// from IsNoTimeStop.
    /// </summary>
    public override void HitOcean()
    {
        base.HitOcean();

        if (m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY)
        {
            SetEffectPlay(EFFECT_PLAY_SWIM_RIPPLE, 0,
                          IsNoTimeStop());
        }
    }

    /// <summary>
    /// The swim ripple is ended when a non-flying unit jumps out of the water.
    /// </summary>
    public override void Jump()
    {
        base.Jump();

        if (m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY)
        {
            EndEffectPlay(EFFECT_PLAY_SWIM_RIPPLE);
        }
    }

    /// <summary>
    /// Chooses attack data in priority order: skill motion gives the controller's prepared skill
    /// attack data, an active passive attack ID is looked up in the table, a normal attack motion
    /// gives the unit's attack data, and anything else gives null. GetNowMotionAttackID follows the
    /// same order.
    /// </summary>
    public override AttackData GetNowMotionAttackData()
    {
        if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL)
        {
            return m_skill_controller.m_skill_attack_data[0];
        }
        else if (m_psv_attack_id_now != 0)
        {
            return DataTableManager.GetData<AttackData>(m_psv_attack_id_now);
        }
        else if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
        {
            return m_attack_data;
        }
        return null;
    }

    /// <summary>
    /// Skill motions let the skill controller adjust the projectile direction; other motions use
    /// the base calculation.
    /// </summary>
    public override void CalcFlyAttackRotY(ref float rot_y)
    {
        if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL)
        {
            m_skill_controller.CalcFlyAttackRotY(ref rot_y);
        }
        else
        {
            base.CalcFlyAttackRotY(ref rot_y);
        }
    }

    /// <summary>
    /// With a target during a skill motion, the hero faces the target on the XZ plane, the
    /// controller adjusts that angle, and the result becomes the hero's Y rotation; otherwise the
    /// base behavior applies.
    /// </summary>
    public override void SetFlyAttackRotY(BtlObject tgt_object)
    {
        if (tgt_object != null &&
            m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL)
        {
            float rot_y = BtlFunc.CalcTargetDeg(GetPosition(), tgt_object.GetPosition());
            m_skill_controller.CalcFlyAttackRotY(ref rot_y);
            transform.rotation = Quaternion.Euler(0, rot_y, 0);
        }
        else
        {
            base.SetFlyAttackRotY(tgt_object);
        }
    }

    /// <summary>
    /// Skill motions report slot 0's attack ID, passive attacks their current ID, normal attacks
    /// the unit type's attack ID, and anything else 0.
    /// </summary>
    public override int GetNowMotionAttackID()
    {
        if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL)
        {
            return m_skill_controller.m_soldier_skill_data[0].attack_id;
        }
        else if (m_psv_attack_id_now != 0)
        {
            return m_psv_attack_id_now;
        }
        else if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
        {
            return m_cl_unit_type_data.attack_id;
        }
        return 0;
    }

    /// <summary>
    /// Skill and passive hits both start from the slot in m_skill_idx_now, which
    /// ChangeMotionAfterAttack must have set, and differ only in which attack ID each skill in the
    /// chain contributes.
    /// </summary>
    public override void ExeCalcAttackHit()
    {
        if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL)
        {
            int sub_skill_count = 0;
            bool active = true;
            SubSkillAttackHit(m_skill_controller.m_soldier_skill_data[m_skill_idx_now],
                              sub_skill_count, active);
        }
        else if (m_psv_attack_id_now != 0)
        {
            int sub_skill_count = 0;
            bool active = false;
            SubSkillAttackHit(m_skill_controller.m_soldier_skill_data[m_skill_idx_now],
                              sub_skill_count, active);
        }
        else if (m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
        {
            base.ExeCalcAttackHit();
        }
    }

    /// <summary>
    /// Calculates hits for the skill and then, recursively, its sub skills. The unique value passed
    /// on is m_attack_uniq minus depth minus 1, so each level of the chain gets its own value.
    /// Example: with m_attack_uniq 40, the root uses 39 and its first sub skill uses 38. The cap of
    /// five sub skills matches ChangeMotionAfterAttackSkill.
    /// </summary>
    private void SubSkillAttackHit(ClHeroSkillData skill_data,
                                   int sub_skill_count,
                                   bool active)
    {
        if (skill_data == null)
        {
            return;
        }

        int skill_attack_id = GetSkillAttackID(skill_data, active);
        if (skill_attack_id != 0)
        {
            AttackData attack_data = DataTableManager.GetData<AttackData>(skill_attack_id);
            // A skill with no attack ID still passes its chain on to its sub skill below, unlike
            // ChangeMotionAfterAttackSkill.
            CalcAttackHit(m_tgt_object, attack_data,
                          (m_attack_uniq - sub_skill_count - 1), m_motion_timer);
        }

        //子スキルの再生処理が必要?
        if (skill_data.sub_skill_id != 0)
        {
            if (sub_skill_count < 5)
            {
                ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_data.sub_skill_id);
                sub_skill_count++;
                SubSkillAttackHit(sub_skill_data, sub_skill_count, active);
            }
            else
            {
                BtlFunc.DEBUG_WARNING("サブスキルの数が最大を超えています。");
                return;
            }
        }
    }

    /// <summary>
    /// Registers projectile loading for the active skill's attack chain, then for the passive
    /// attack chain of every slot with a passive attack ID, so the fly manager has what it needs
    /// for either kind of attack.
    /// </summary>
    public override void SetLoadFly()
    {
        base.SetLoadFly();
        {
            int sub_skill_count = 0;
            bool active = true;
            SetLoadFlySkill(m_skill_controller.m_soldier_skill_data[0],
                            sub_skill_count, active);
        }

        for (int i = 0; i < m_skill_controller.m_soldier_skill_data.Length; i++)
        {
            ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[i];
            if (skill_data == null)
            {
                continue;
            }
            if (skill_data.psv_atk_id == 0)
            {
                continue;
            }

            int sub_skill_count = 0;
            bool active = false;
            SetLoadFlySkill(skill_data, sub_skill_count, active);
        }
    }

    /// <summary>
    /// Registers the skill's attack with the fly manager for this side, then follows sub skills
    /// with the same five-level cap. A null skill or an attack ID of 0 ends the walk.
    /// </summary>
    private void SetLoadFlySkill(ClHeroSkillData skill_data,
                                 int sub_skill_count,
                                 bool active)
    {
        if (skill_data == null) { return; }
        int skill_attack_id = GetSkillAttackID(skill_data, active);
        if (skill_attack_id == 0) { return; }
        AttackData attack_data = DataTableManager.GetData<AttackData>(skill_attack_id);
        BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(attack_data, m_pl_idx);

        //子スキルの再生処理が必要?
        if (skill_data.sub_skill_id != 0)
        {
            if (sub_skill_count < 5)
            {
                ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_data.sub_skill_id);
                sub_skill_count++;
                SetLoadFlySkill(sub_skill_data, sub_skill_count, active);
            }
            else
            {
                BtlFunc.DEBUG_WARNING("サブスキルの数が最大を超えています。");
                return;
            }
        }
    }

    public override string GetMdlName(int pl_idx)
    {
        return GetMdlName(m_cl_hero_data, GetMyAD(), pl_idx, m_awaken);
    }

    /// <summary>
    /// Only the table's model name is used; the AD type, side index and awakening flag do not
    /// change the result.
    /// </summary>
    public static string GetMdlName(ClHeroData cl_hero_data, AD_TYPE ad_type, int pl_idx, bool awaken)
    {
        return cl_hero_data.mdl_name;
    }

    public override bool IsHPDisp()
    {
        return true;
    }

    /// <summary>
    /// The HP gauge sprite type comes from the side index with the second flag set to true.
    /// </summary>
    public override void DamageHPDisp()
    {
        SetDispSprite(BtlFunc.GetHPGaugeType(m_pl_idx, true));
    }

    public override bool IsHero()
    {
        return true;
    }

    /// <summary>
    /// Returns the active skill's display name from the base data's hero skill list, or an empty
    /// string when slot 0 is empty.
    /// </summary>
    public string GetSkillName()
    {
        ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[0];
        if (skill_data == null)
        {
            return string.Empty;
        }

        string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
        return skill_name;
    }

    /// <summary>
    /// Same lookup as GetSkillName, returning the explanation text.
    /// </summary>
    public string GetSkillExplanation()
    {
        ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[0];
        if (skill_data == null)
        {
            return string.Empty;
        }
        
        return BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].explanation;
    }

    /// <summary>
    /// Computes where the camera should look while a skill is being aimed: the hero's position
    /// pushed along the skill direction by a distance tied to the skill range, capped at 50. Range
    /// types other than the listed line types add no offset.
    /// </summary>
    public Vector3 GetSkillReadyCameraPos()
    {
        ClHeroSkillData skill_data = m_skill_controller.GetActiveSkill();
        SKILL_ATTACK_RANGE_TYPE range_type = skill_data.skill_range_type;
        float circle_size = 0;
        switch (range_type)
        {
            case SKILL_ATTACK_RANGE_TYPE.LINE_HIT:
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ:
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE:
                {
                    int attack_id = skill_data.attack_id;
                    BtlObject target_object = null;
                    // For a ship-linked skill, the ship weapon's current attack target is used;
                    // otherwise the target chosen by SkillAttackRange.
                    if (skill_data.ship_skill_attack_idx != -1)
                    {
                        Ship ship = BtlMain.GetBtlMain().GetShip(m_pl_idx, m_my_ship_idx);
                        ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill(skill_data.ship_skill_attack_idx);
                        if (weapon_skill != null)
                        {
                            target_object = weapon_skill.m_attack_target;
                        }
                    }
                    else if (attack_id != 0)
                    {
                        target_object = m_tgt_object_skill;
                    }

                    Vector3 start_pos = GetPosition();
                    float rot_y = GetRotY();

                    AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
                    AttackFlyData fly_data;
                    BtlObject.IsFlyAttack(out fly_data, attack_data);

                    Vector3 center_pos = BtlObject.GetSkillAttackRangeCenterPos(target_object, range_type,
                                                                                attack_data, start_pos, rot_y);
                    Vector3 line_end_pos = CalcRangeLineEndPos(target_object, fly_data, center_pos, rot_y);
                    Vector3 direction_vec = line_end_pos - center_pos;
                    // The distance is from the range centre to the end of the range line, both
                    // worked out from the attack data and the hero's current facing.
                    circle_size = direction_vec.magnitude;
                }
                break;
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ:
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD:
                // Graded line ranges use a fixed 100, which the clamp below lowers to 50.
                circle_size = 100.0f;
                break;

            default:
                break;
        }

        Vector3 start_body_pos = GetPosition();
        if (circle_size > 0)
        {
            // Example: a line range measuring 80 is clamped to 50, and the XZ offset for that
            // distance along GetSkillRotY is added, with its z component going to x and its x
            // component going to z.
            circle_size = Mathf.Clamp(circle_size, 0, 50.0f);
            Vector3 pos_offset = BtlFunc.CalcOffsetXZ(GetSkillRotY(), circle_size);
            start_body_pos.x += pos_offset.z;
            start_body_pos.z += pos_offset.x;
        }

        return start_body_pos;
    }

    /// <summary>
    /// The AD type comes from the running battle, so this path can only be built once BtlMain
    /// exists.
    /// </summary>
    public static string GetMdlPath(ClHeroData cl_hero_data, int pl_idx, bool awaken)
    {
        AD_TYPE ad_type = BtlMain.GetBtlMain().GetADType(pl_idx);
        string mdl_name = GetMdlName(cl_hero_data, ad_type, pl_idx, awaken);
        string mdl_path = BtlDef.CHARA_MDL_PATH + mdl_name + ".prefab";
        return mdl_path;
    }

    /// <summary>
    /// Builds the weapon prefab path from the right or left model ID; any type other than RIGHT is
    /// treated as left.
    /// </summary>
    public static string GetBukiMdlPath(ClHeroData cl_hero_data, BUKI_TYPE buki_type)
    {
        string mdl_path = string.Empty;
        if (buki_type == BUKI_TYPE.RIGHT)
        {
            mdl_path = BtlDef.CHARA_MDL_PATH + cl_hero_data.buki_r_mdl_id + ".prefab";
        }
        else
        {
            mdl_path = BtlDef.CHARA_MDL_PATH + cl_hero_data.buki_l_mdl_id + ".prefab";
        }
        return mdl_path;
    }

    /// <summary>
    /// The texture variant follows the awakening flag, at size M.
    /// </summary>
    public static string GetTexPath(ClHeroData cl_hero_data, bool awaken)
    {
        HeroAwakeningTypeDef ad_type = awaken ? HeroAwakeningTypeDef.AWAKE : HeroAwakeningTypeDef.NORMAL;
        string tex_path = HeroUtil.GetTexturePath(cl_hero_data.character_id,CharacterData.CHARA_TEX_SIZE.M_SIZE,ad_type);
        return tex_path;
    }

    public static string GetMotionSetPath(ClUnitTypeData cl_unit_type_data)
    {
        string motion_set_path = BtlDef.MOTION_SET_PATH + cl_unit_type_data.motion_set + ".prefab";
        return motion_set_path;
    }

    /// <summary>
    /// Copies animation clips onto the model: a temporary motion-set instance is created, every
    /// motion from WAIT up to MAX has its clip taken by the motion data's name and added to the
    /// model's Animation, and the temporary instance is then destroyed. A missing clip triggers a
    /// debug break and is skipped.
    /// </summary>
    public static void SetMotionSet(ClUnitTypeData cl_unit_type_data, GameObject mdl_obj)
    {
        string motion_set_path = GetMotionSetPath(cl_unit_type_data);
        GameObject motion_set_obj_base = ResourceLoader.Load(motion_set_path) as GameObject;
        GameObject motion_set_obj = SceneManager.Instantiate(motion_set_obj_base) as GameObject;
        Animation mdl_anim = motion_set_obj.GetComponentInChildren<Animation>();

        for (int i = (int)BTL_MOTION.WAIT; i < (int)BTL_MOTION.MAX; i++)
        {
            BtlMotionData motion_data = DataTableManager.GetData<BtlMotionData>(i);
            AnimationClip clip = mdl_anim.GetClip(motion_data.name);
            if (clip != null)
            {
                mdl_obj.animation.AddClip(clip, motion_data.name);
            }
            else
            {
                BtlFunc.DEBUG_BREAK();
            }
        }

        // In test mode the temporary instance is destroyed at once; otherwise Unity's Destroy
        // removes it later in the frame.
        if (TestDefine.TEST_MODE)
        {
            DestroyImmediate(motion_set_obj);
        }
        else
        {
            Destroy(motion_set_obj);
        }

    }

    /// <summary>
    /// Collects every asset path this hero may need before an instance exists: model, texture,
    /// materials, motion set, projectiles for the normal attack, the active skill and its sub
    /// skills, every passive attack and its sub skills, and any weapon models. Paths are not
    /// de-duplicated, so a shared projectile can appear more than once.
    /// </summary>
    public static List<string> GetAssetPathAll(ClHeroData cl_hero_data, ClUnitTypeData cl_unit_type_data, int pl_idx, bool awaken)
    {
        List<string> path_all = new List<string>();

        path_all.Add(GetMdlPath(cl_hero_data, pl_idx, awaken));
        path_all.Add(GetTexPath(cl_hero_data, awaken));
        path_all.AddRange(CharaMaterialSwitcher.GetMaterialPathAll(cl_hero_data));
        path_all.Add(GetMotionSetPath(cl_unit_type_data));
        path_all.AddRange(FlyObject.GetFlyMdlPath(cl_unit_type_data.attack_id));

        // The hero must exist in the server hero list, and its skill_data[0] is treated as the
        // active skill, matching slot 0 at runtime.
        SvHeroData sv_hero_data = BaseDataManager.GetBaseData().heroList[cl_hero_data.key.id];
        {
            //アクティブスキルの処理
            int active_skill_id = sv_hero_data.skill_data[0].skill_id;
            ClHeroSkillData active_skill_data = DataTableManager.GetData<ClHeroSkillData>(active_skill_id);
            path_all.AddRange(FlyObject.GetFlyMdlPath(active_skill_data.attack_id));
            if (active_skill_data.sub_skill_id != 0)
            {
                int use_count = 0;
                bool active = true;
                ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>(active_skill_data.sub_skill_id);
                // The sub-skill walk starts its count at 0 on the first sub skill, so this chain
                // may follow one level deeper than the runtime walks, which count the root as 0.
                path_all.AddRange(GetAssetPathSubSkill(sub_skill_data, use_count, active));
            }
        }

        // The passive loop starts at slot 0, so the active slot is included when it also has a
        // passive attack.
        for (int index_skill = 0; index_skill < sv_hero_data.skill_data.Length; index_skill++)
        {
            int skill_id = sv_hero_data.skill_data[index_skill].skill_id;
            ClHeroSkillData skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_id);
            if (skill_data == null)
            {
                continue;
            }
            if (skill_data.psv_atk_id == 0)
            {
                continue;
            }

            path_all.AddRange(FlyObject.GetFlyMdlPath(skill_data.psv_atk_id));
            if (skill_data.sub_skill_id != 0)
            {
                //サブスキルの処理
                int use_count = 0;
                bool active = false;
                ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_data.sub_skill_id);
                path_all.AddRange(GetAssetPathSubSkill(sub_skill_data, use_count, active));
            }
        }

        if (cl_hero_data.buki_r_mdl_id != "none")
        {
            path_all.Add(GetBukiMdlPath(cl_hero_data, BUKI_TYPE.RIGHT));
        }

        if (cl_hero_data.buki_l_mdl_id != "none")
        {
            path_all.Add(GetBukiMdlPath(cl_hero_data, BUKI_TYPE.LEFT));
        }

        return path_all;
    }

    /// <summary>
    /// Gathers projectile paths for one skill's attack and then for its sub skills with the same
    /// active flag, stopping with a warning after five further levels.
    /// </summary>
    public static List<string> GetAssetPathSubSkill(ClHeroSkillData skill_data, int sub_skill_count, bool active)
    {
        List<string> path_all = new List<string>();
        int skill_attack_id = GetSkillAttackID(skill_data, active);
        path_all.AddRange(FlyObject.GetFlyMdlPath(skill_attack_id));

        if (skill_data.sub_skill_id != 0)
        {
            if (sub_skill_count < 5)
            {
                sub_skill_count++;
                ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_data.sub_skill_id);
                path_all.AddRange(GetAssetPathSubSkill(sub_skill_data, sub_skill_count, active));
            }
            else
            {
                BtlFunc.DEBUG_WARNING("サブスキルの数が最大を超えています。");
                return path_all;
            }
        }

        return path_all;
    }

    /// <summary>
    /// Shows or recomputes the active skill's attack range. Ship-linked skills delegate to the ship
    /// weapon; otherwise a target is searched within the unit's attack range and kept in
    /// m_tgt_object_skill for the attack and the ready camera. In either case the hero is added to
    /// the skill camera objects.
    /// </summary>
    public void SkillAttackRange(bool recalc)
    {
        ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[0];
        if (skill_data == null)
        {
            return;
        }

        int attack_id = skill_data.attack_id;
        if (skill_data.ship_skill_attack_idx != -1)
        {
            Ship ship = BtlMain.GetBtlMain().GetShip(m_pl_idx, m_my_ship_idx);
            ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill(skill_data.ship_skill_attack_idx);
            if (weapon_skill != null)
            {
                weapon_skill.ShowSkillAttackRange(skill_data, recalc);
            }
        }
        else if (attack_id != 0)
        {
            TargetGetData search_data = GetTargetGetData();
            search_data.search_range_out = m_sv_unit_type_data.attack_range;
            m_tgt_object_skill = CalcSkillAttackRange(skill_data, attack_id, m_tgt_object,
                                                      search_data, recalc);
            // Only the first calculation (recalc false) turns the hero toward the found target;
            // recalculations leave the facing as is.
            if (recalc == false && m_tgt_object_skill != null)
            {
                float unit_dis = BtlFunc.CalcTargetAngleXZ(m_tgt_object_skill.GetPosition(), GetPosition());
                transform.rotation = Quaternion.Euler(0, unit_dis, 0);
            }
        }

        BtlMain btl_main = BtlMain.GetBtlMain();
        btl_main.m_skill_manager.AddSkillCameraObject(gameObject);
    }

    public override void SetDefeatText(BtlObject atk_object)
    {
        BtlUI.Instance.defeatInfo.SetDefeatTextChara(atk_object, this);
    }

    /// <summary>
    /// Adds crew bonuses to the hero in three passes: percentage rates summed over every crew skill
    /// and applied once, non-stat passive effects, then each crew member's flat stats. Rates are
    /// applied to the hero's own values before the flat crew stats are added, so flat stats are not
    /// multiplied. Example: max_hp 1000 with summed HP rate 0.1 adds 100 to both max_hp and hp,
    /// then a crew member with hp 50 adds 50 more.
    /// </summary>
    public void SetHeroParamAddCrewParam()
    {
        Ship ship = m_my_player.m_ship[m_my_ship_idx];
        SvShipAllData ship_all_data = ship.m_ship_all_data;
        SvSoldierTeamObj soldier_team = ship_all_data.soldiers[m_team_idx];

        // 倍率計算
        float rate_hp = 0.0f;
        float rate_atk = 0.0f;
        float rate_sp = 0.0f;
        float rate_to = 0.0f;
        // Each crew member has three skill slots, and every slot is checked against each of the
        // four stat effects; rates add up rather than multiply.
        for (int i = 0; i < soldier_team.crew_list.Length; i++)
        {
            if (soldier_team.crew_list[i] == null) { continue; }
            SvUserCrewData crew = soldier_team.crew_list[i];
            rate_hp += GetCrewSpecialistRate(crew.skill1_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.HP);
            rate_hp += GetCrewSpecialistRate(crew.skill2_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.HP);
            rate_hp += GetCrewSpecialistRate(crew.skill3_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.HP);

            rate_atk += GetCrewSpecialistRate(crew.skill1_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.ATK);
            rate_atk += GetCrewSpecialistRate(crew.skill2_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.ATK);
            rate_atk += GetCrewSpecialistRate(crew.skill3_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.ATK);

            rate_sp += GetCrewSpecialistRate(crew.skill1_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_SKILL);
            rate_sp += GetCrewSpecialistRate(crew.skill2_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_SKILL);
            rate_sp += GetCrewSpecialistRate(crew.skill3_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_SKILL);


            rate_to += GetCrewSpecialistRate(crew.skill1_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_INTERVAL);
            rate_to += GetCrewSpecialistRate(crew.skill2_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_INTERVAL);
            rate_to += GetCrewSpecialistRate(crew.skill3_id, (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_INTERVAL);
        }
        int hp = (int)(m_param.max_hp * rate_hp);
        int atk = (int)(m_param.atk * rate_atk);
        // Truncation to int drops fractions, so a rate whose result is below 1 adds nothing.
        int sp = (int)((float)m_param.ship_atk_power * rate_sp);
        int to = (int)((float)m_param.ship_atk_speed * rate_to);

        // ハンターパラメータに乗算値計算分を加える
        m_param.max_hp += hp;
        m_param.hp     += hp;
        m_param.atk    += atk;
        m_param.ship_atk_power += sp;
        m_param.ship_atk_speed += to;

        // クルー専門性の影響を与える値(倍率加算算出値から算出する攻撃力上昇値等を除く)をハンターパラメータに加える前のこのタイミングで計算する。
        for (int i = 0; i < soldier_team.crew_list.Length; i++)
        {
            if (soldier_team.crew_list[i] == null) { continue; }
            SvUserCrewData crew = soldier_team.crew_list[i];

            if (crew.skill1_id != 0) { SetCrewSpecialist(crew.skill1_id); }
            if (crew.skill2_id != 0) { SetCrewSpecialist(crew.skill2_id); }
            if (crew.skill3_id != 0) { SetCrewSpecialist(crew.skill3_id); }
        }

        // クルーのステータスを算出
        for (int i = 0; i < soldier_team.crew_list.Length; i++)
        {
            if (soldier_team.crew_list[i] == null) { continue; }
            SvUserCrewData crew = soldier_team.crew_list[i];

            // ハンターパラメータに加算
            m_param.max_hp         += crew.hp;
            m_param.hp             += crew.hp;
            m_param.atk            += crew.atk;
            m_param.ship_atk_power += crew.cannon_skill;
            m_param.ship_atk_speed += crew.cannon_interval;
        }
    }

    /// <summary>
    /// Returns the skill's effect_param scaled by BtlDef.FX100_PER when its effect ID matches the
    /// requested one, otherwise 0; an unknown skill ID also gives 0.
    /// </summary>
    private float GetCrewSpecialistRate(int crew_skill_id, int effect_id)
    {
        SvCrewSkillData sv_crew_skill_data = BaseDataManager.GetCrewSkillData(crew_skill_id);
        if (sv_crew_skill_data == null) { return 0; }

        // 割り当てる値
        float res = 0.0f;

        // 効果idの一致で割り当て
        if (effect_id == sv_crew_skill_data.effect_id)
        {
            res = sv_crew_skill_data.effect_param * BtlDef.FX100_PER;
        }
        return res;
    }

    /// <summary>
    /// Applies one crew skill's non-stat effect to the passive parameters. HP, ATK and the two
    /// cannon effects are skipped because the rate pass already handled them. Damage-rate, speed,
    /// critical and resist effects add the scaled parameter, while damage-cut effects subtract it
    /// with a floor of 0; for example a cut of 0.3 reduced by 0.5 becomes 0. An unknown effect ID
    /// raises a warning and a debug break.
    /// </summary>
    private void SetCrewSpecialist(int crew_skill_id)
    {
        SvCrewSkillData sv_crew_skill_data = BaseDataManager.GetCrewSkillData(crew_skill_id);
        if (sv_crew_skill_data == null) { return; }

        switch (sv_crew_skill_data.effect_id)
        {
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.NONE: { break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.HP: { break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.ATK: { break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_SKILL: { break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.CANNON_INTERVAL: { break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.DMG_RATE_SHIP: { m_passive_param.damage_ship_rate += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.DMG_RATE_CHARA: { m_passive_param.damage_chara_rate += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.DMG_RATE_MONSTER: { m_passive_param.damage_monster_rate += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.DMG_CUT_SHIP: { m_passive_param.damage_cut_ship = BtlFunc.Maxf(0.0f, m_passive_param.damage_cut_ship - sv_crew_skill_data.effect_param * BtlDef.FX100_PER); break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.DMG_CUT_CHARA: { m_passive_param.damage_cut_chara = BtlFunc.Maxf(0.0f, m_passive_param.damage_cut_chara - sv_crew_skill_data.effect_param * BtlDef.FX100_PER); break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.DMG_CUT_MONSTER: { m_passive_param.damage_cut_monster = BtlFunc.Maxf(0.0f, m_passive_param.damage_cut_monster - sv_crew_skill_data.effect_param * BtlDef.FX100_PER); break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.SKILL_RELOAD: { m_passive_param.skill_reload_rate += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.MOVE_SPEED: { m_passive_param.move_speed_rate += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.SWIM_SPEED: { m_passive_param.swim_speed_rate += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.CRITICAL: { m_passive_param.critical += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.HEAL_TIME: { break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.PARALYSIS_RESIST: { m_passive_param.paralysis_resist += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.POISON_RESIST: { m_passive_param.poison_resist += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            case (int)BtlDef.CREW_SPECIALIST_EFFECT.DEBUFF_RESIST: { m_passive_param.debuff_resist += sv_crew_skill_data.effect_param * BtlDef.FX100_PER; break; }
            default:
                BtlFunc.DEBUG_WARNING("子分スキルIDの新たな実装がされています。");
                BtlFunc.DEBUG_BREAK();
                break;
        }
    }

    /// <summary>
    /// Weapon models are added alongside the base skill camera objects so they are handled with the
    /// hero's body in the skill camera view.
    /// </summary>
    public override void SetSkillCameraObject()
    {
        base.SetSkillCameraObject();
        BtlMain btl_main = BtlMain.GetBtlMain();
        for (int i = 0; i < m_buki_mdl.Length; i++)
        {
            if (m_buki_mdl[i] != null)
            {
                btl_main.m_skill_manager.AddSkillCameraObject(m_buki_mdl[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Stop frames come from the active skill in slot 0; 0 when the slot is empty.
    /// </summary>
    public int GetActiveSkillStopClearFrame()
    {
        ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[0];
        if (skill_data != null)
        {
            return skill_data.stop_clear_frame;
        }
        return 0;
    }

    public int GetActiveSkillStopClearDamageFrame()
    {
        ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[0];
        if (skill_data != null)
        {
            return skill_data.stop_clear_damage_frame;
        }
        return 0;
    }

    /// <summary>
    /// A skill may start only while the AI runs and the current motion's priority is below normal
    /// damage. A ship-linked skill also requires this hero to be its ship's leader (its side and
    /// ship indices equal the ship's) and the ship to be alive.
    /// </summary>
    public bool IsSkillConditionOK()
    {
        if (IsNotAiStop() == false)
        {
            return false;
        }

        if (m_motion_data.prio >= BTL_MOTION_PRIO.DAMAGE_NORMAL)
        {
            return false;
        }

        ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[0];
        //船スキルを呼出し中だったらスキル発動の必要は無し。
        if (skill_data != null && skill_data.ship_skill_attack_idx != -1)
        {
            //リーダーではない
            if (m_pl_idx != m_ship_pl_idx || m_my_ship_idx != m_ship_idx)
            {
                return false;
            }

            if (CheckShipDead(m_pl_idx, m_my_ship_idx) == true)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Asks the controller for a passive skill slot to use as this normal attack. If there is one,
    /// its motion is queued and its passive attack ID is requested for ChangeMotionAfterAttack; a
    /// missing motion only warns, and the ID is still requested. With no passive slot, the plain
    /// ATTACK_01 motion is queued.
    /// </summary>
    public override void SetNormalAttackMotion()
    {
        m_skill_idx_req = m_skill_controller.CalcPassiveSkillNormalAttackIDIdx();
        if (m_skill_idx_req != -1)
        {
            ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[m_skill_idx_req];
            if (skill_data.psv_atk_motion != BTL_MOTION.NONE)
            {
                SetNextMotion(skill_data.psv_atk_motion, true);
            }
            else
            {
                BtlFunc.DEBUG_WARNING("パッシブスキルに攻撃モーションが設定されていません。SKILL_ID : " + skill_data.key.id);
                BtlFunc.DEBUG_BREAK();
            }
            m_psv_attack_id_req = skill_data.psv_atk_id;
        }
        else
        {
            SetNextMotion(BTL_MOTION.ATTACK_01, true);
        }
    }

    /// <summary>
    /// Counts down by the frame time while positive; the last step can leave it slightly below
    /// zero.
    /// </summary>
    public void ExecVoiceWait()
    {
        if (m_voice_wait_timer > 0)
        {
            m_voice_wait_timer -= BtlFunc.GetFrameTime(false);
        }
    }

    /// <summary>
    /// Product of the hero's scale, the current motion's scale and 0.75; without motion data the
    /// motion factor is dropped. Example: hero scale 1.2 and motion scale 1.0 give 0.9.
    /// </summary>
    public override float GetScale()
    {
        if (m_motion_data != null)
        {
            return m_cl_hero_data.scale * m_motion_data.scale * MODEL_SCALING;
        }
        return (m_cl_hero_data.scale * MODEL_SCALING);
    }

    public static bool IsAwokenHero(SvUserHeroData user_hero_data)
    {
        return HeroUtil.IsAwoken((HeroAwakeningTypeDef)user_hero_data.awakening_type);
    }

    /// <summary>
    /// Rarity comes from the unit data set in SetParam, so this is valid only after parameters are
    /// set.
    /// </summary>
    public bool IsHighRarity()
    {
        return HeroUtil.IsHighRarity(m_unit_data.rarity);
    }

    public void SetHighRarity()
    {
        if (IsHighRarity() == true)
        {
            SetEffectPlay(EFFECT_PLAY_UNIT_RARITY_STAR, 0, IsNoTimeStop());
        }
    }

    /// <summary>
    /// The server hero record's color value is cast directly to ColorTypeDef.
    /// </summary>
    public override ColorTypeDef GetColorType()
    {
        return (ColorTypeDef)m_sv_hero_data.color;
    }
}
