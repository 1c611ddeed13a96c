/*
 * Builds and runs one facility mounted on a battle ship (or monster): Load pulls the facility's
 * client, level and server data, applies hard-mode scaling for enemies, creates the normal and
 * broken models, and attaches ShipObjectComponent parts (weapon, resource, trap, ram and skill
 * weapons). Init must follow Load; it shows the normal model, starts every component and measures
 * part offsets from the model's renderer bounds. Each frame Exec forwards to the components only
 * while alive and in BATTLE mode, and Damage lowers HP, passes the loss to the owner ship and
 * calls Dead on destruction. Static helpers list the asset paths a ship's facilities need before
 * loading.
 */
using System.Collections.Generic;
using UnityEngine;


/**
 * 船施設オブジェクト
 */
public class ShipObject : BtlObject
{

    /** 船モデルID定義 */
    private const string BROKEN_MDL = "_shipobj_broken_base_01_";


    /// <summary>
    /// Clip name PlayAnimation looks up on the normal model when damage above zero lands; nothing
    /// plays if the model has no clip of this name.
    /// </summary>
    private const string OBJECT_DAMAGE_ANIM             = "object_damage";
    /// <summary>
    /// Asset path of that shared damage clip, added first by GetAssetPath so the clip is listed for
    /// preloading.
    /// </summary>
    private const string COMMON_DAMGE_ANIM              = "Assets/Download/Models/Animations/object_damage.anim";



    /// <summary>
    /// Ship this facility sits on; Init, Damage, Dead and the grid, colour and rotation helpers
    /// dereference it.
    /// </summary>
    public Ship m_owner;                        //!< 自身の軍船
    /// <summary>
    /// Static per-facility table row; most behaviour flags (no_hp, no_damage, no_tgt, effects, turn
    /// type) are read from it.
    /// </summary>
    public ClShipObjectData m_cl_ship_obj_data;
    /// <summary>
    /// Per-level client row chosen by m_ship_obj_id and m_level; holds the model name and grid
    /// range, and is reloaded by Upgrade.
    /// </summary>
    public ClShipObjectLevelData m_cl_level_data;
    /// <summary>
    /// Per-level server row giving base hp, atk, extra ammo and the passive and support
    /// coefficients; may be null, in which case those values stay at their defaults.
    /// </summary>
    public SvShipObjectLevelData m_sv_level_data;
    public int m_level;
    /// <summary>
    /// Model shown while alive; also the source of position, rotation, node transforms and the
    /// renderer bounds used for part offsets.
    /// </summary>
    public CModelBase m_model_base;
    /// <summary>
    /// Broken-state model, toggled opposite to m_model_base by SwitchModelActive.
    /// </summary>
    public CModelBase m_model_base_b;
    public int m_ship_obj_id;
    /// <summary>
    /// Runtime hp, max_hp and atk, filled from the server level row and then scaled by hard mode
    /// and by passive HP buffs.
    /// </summary>
    public ShipObjectParam m_param;
    /// <summary>
    /// Yaw captured once in Init, after base.Init, as the facility's reference rotation.
    /// </summary>
    public float m_base_rot_y;
    /// <summary>
    /// First child of the normal model's root, turned alone when the turn type is HEAD.
    /// </summary>
    public GameObject   m_model_base_head;
    public bool         m_has_weapon;           //!< 武器が存在するか
    public AttackData   m_broken_attack_data;   //!< 破壊時の攻撃データ

    /// <summary>
    /// Every ShipObjectComponent on this GameObject, gathered once at the end of
    /// LoadShipObjectComponent; later loops over it in Exec, Damage and Dead see only what was
    /// there at that moment.
    /// </summary>
    public ShipObjectComponent[] m_components;

    /** 部位の位置オフセット */
    protected Vector3[] m_part_pos_offset;   //!< 部位の位置オフセット

    /// <summary>
    /// Read from define data in Init; until then it is 0, so the hero factor in CalcAttackParam
    /// stays exactly 1.
    /// </summary>
    private float hero_cannon_atk_coefficient;  //!< 英雄による大砲攻撃力の係数

    /** 基本施設かどうか */
    public virtual bool IsBasicFacility
    {
        // Returns false at this level; it carries no state.
        get
        {
            return false;
        }
    }


    #region 初期化

    /// <summary>
    /// Loads data, model, nodes and components in a fixed order: the model must exist before
    /// LoadNode picks its head child, and components must exist before Init runs them. A level of 0
    /// is treated as 1, and mast_idx and mast_yard_idx both other than -1 mark the facility as a
    /// mast.
    /// </summary>
    public virtual void Load(Ship owner, int ship_obj_id, int pl_idx, int idx, int mast_idx, int mast_yard_idx, int level, int hp = 0, int atk = 0)
    {
        //プレイヤー情報の退避
        BtlPlayer my_player = (owner != null) ? owner.m_my_player : null;
        // With no owner, both players are null and the ship index is -1 when passed to base.Load.
        BtlPlayer en_player = (owner != null) ? owner.m_en_player : null;
        int ship_index = (owner != null) ? owner.m_index : -1;

        // Facilities on a monster are registered as MONSTER objects, so type checks such as IsRam,
        // which tests SHIP_OBJ, do not match them.
        BTL_OBJ_TYPE objtype = BTL_OBJ_TYPE.SHIP_OBJ;
        if ((owner != null) && owner.IsMonster())
        {
            objtype = BTL_OBJ_TYPE.MONSTER;
        }
        base.Load(my_player, en_player, objtype, pl_idx, ship_index, idx);

        m_owner = owner;

        m_ship_obj_id = ship_obj_id;

        // Level 0 would select no level row; it is logged and replaced by 1, the same fallback
        // GetAssetPath uses, so the assets listed and the data loaded agree.
        if (level == 0)
        {
            //レベル0はエラー
            BtlFunc.DEBUG_WARNING(string.Format("施設のレベルが不正です.pl_idx:{0} ship_idx:{1} ship_object_id:{2}", pl_idx, (m_owner != null) ? m_owner.m_index : -1, ship_obj_id));
            m_level = 1;
        }
        else
        {
            m_level = level;
        }

        //データ
        m_cl_ship_obj_data = DataTableManager.GetData<ClShipObjectData>(m_ship_obj_id);
        m_cl_level_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(m_ship_obj_id, m_level);
        m_sv_level_data = BaseDataManager.GetSvShipObjectLevelData(m_ship_obj_id, m_level);

        //パラメータ
        m_param = new ShipObjectParam();
        m_param.Init();
        // Without a server row, hp, max_hp and atk keep whatever ShipObjectParam.Init set, and a
        // warning is logged.
        if (m_sv_level_data != null)
        {
            m_param.hp = m_sv_level_data.hp;
            m_param.max_hp = m_param.hp;
            m_param.atk = m_sv_level_data.atk;
        }
        else
        {
            BtlFunc.DEBUG_WARNING(string.Format("施設のレベルデータが取得できませんでした.pl_idx:{0} ship_idx:{1} ship_object_id:{2}", pl_idx, (m_owner != null) ? m_owner.m_index : -1, ship_obj_id));
        }
        // Runs after the server values are copied so the hard-mode ratios multiply the final base
        // numbers.
        SetHardModeRatio(ref m_param);

        //モデル
        LoadModel();

        //ノード
        LoadNode();

        LoadShipObjectComponent();


        // Both indices must be set; a single -1 leaves the mast data untouched.
        if ((mast_idx != -1) && (mast_yard_idx != -1))
        {
            //マストのとき
            m_obj_mast_data.Init();
            m_obj_mast_data.mast_state = BTL_MAST_STATE.WAIT;
            m_obj_mast_data.mast_idx = mast_idx;
            m_obj_mast_data.yard_idx = mast_yard_idx;
        }

        // Reset first so a facility without broken_atk, or loaded outside a battle, keeps no stale
        // attack data.
        m_broken_attack_data = null;
        if (BtlMain.GetBtlMain() != null &&
            m_cl_ship_obj_data.broken_atk != 0)
        {
            // Loading the broken attack here lets the fly manager prepare its projectiles before
            // Dead fires them through SetBrokenFly.
            m_broken_attack_data = DataTableManager.GetData<AttackData>(m_cl_ship_obj_data.broken_atk);

            //飛翔体マネージャにデータを読み込ませる
            BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(m_broken_attack_data, m_pl_idx);
        }


        //ダメージラベル
        if ((BtlMain.GetBtlMain() != null) && (BtlMain.GetBtlMain().m_sprite_manager != null))
        {
            // Hooks the damage-label manager, which Damage later invokes with the damage amount
            // and label type.
            eventDamaged += BtlMain.GetBtlMain().m_sprite_manager.m_bdlm.OnDamaged;
        }
    }


    /**
     * モデル読込
     */
    protected virtual void LoadModel()
    {
        // Facilities whose level row has no model name get neither a normal nor a broken model,
        // and every model-based getter falls back to this transform.
        if (string.IsNullOrEmpty(m_cl_level_data.mdl))
        {
            //モデルがない時はなし
            return;
        }

        m_model_base = new CModelBase();
        m_model_base.Load(
            GetMdlPath(m_cl_level_data.mdl),
            this.transform);

        m_model_base_b = new CModelBase();
        m_model_base_b.Load(
            GetMdlPath(BROKEN_MDL),
            this.transform);

        // Both models stay hidden until Init calls SwitchModelActive(true), which shows the normal
        // one and keeps the broken one hidden.
        SetActive(false);
    }


    /**
     * ノード読込
     */
    protected virtual void LoadNode() 
    {
        // Only the normal model is searched; with no children, m_model_base_head stays null and
        // HEAD turning does nothing.
        if (m_model_base != null &&
            m_model_base.m_mdl.transform.childCount > 0)
        {
            //水平回転するのがあたまのやつしかしらないので、子供の一番目を頭と考えよう
            m_model_base_head = m_model_base.m_mdl.transform.GetChild(0).gameObject;
        }
    }


    protected virtual void LoadShipObjectComponentWeapon()
    {
        // A weapon_id of zero or less means no main weapon component.
        if (0 < m_cl_ship_obj_data.weapon_id)
        {
            ShipObjectWeapon comp = gameObject.AddComponent< ShipObjectWeapon>();
            comp.SetWeaponID(m_cl_ship_obj_data.weapon_id);
        }
    }

    public override Transform GetNodeTransform(BTL_NODE node)
    {
        // GROUND always comes from the base object; other nodes come from the model when one
        // exists.
        if (node == BTL_NODE.GROUND)
        {
            return base.GetNodeTransform(node);
        }

        if (m_model_base == null)
        {
            return base.GetNodeTransform(node);
        }

        return m_model_base.GetNodeTransform(node);
    }

    /// <summary>
    /// Components are added in order: main weapon, resource, trap, ram, skill weapons, passive
    /// skill weapons; then all are collected, loaded and linked.
    /// </summary>
    protected virtual void LoadShipObjectComponent()
    {
        LoadShipObjectComponentWeapon();

        //リソース
        if (0 <= (int)m_cl_ship_obj_data.resource_id)
        {
            // Resource, trap and ram ids use -1 (any negative) for none, so 0 is a valid id,
            // unlike the weapon ids, which need a value above zero.
            gameObject.AddComponent<ShipObjectResource>();
        }

        //トラップ
        if (0 <= (int)m_cl_ship_obj_data.trap_id)
        {
            gameObject.AddComponent<ShipObjectTrap>();
        }

        //体当たり
        if (0 <= (int)m_cl_ship_obj_data.ram_id)
        {
            gameObject.AddComponent<ShipObjectRam>();
        }

        //追加の武器
        for (int i = 0; i < m_cl_ship_obj_data.skill_weapon_id.Length; ++i)
        {
            if (0 < m_cl_ship_obj_data.skill_weapon_id[i])
            {
                ShipObjectWeaponSkill comp = gameObject.AddComponent<ShipObjectWeaponSkill>();
                comp.SetWeaponID(m_cl_ship_obj_data.skill_weapon_id[i]);
            }
        }

        //追加の武器(パッシブ)
        for (int i = 0; i < m_cl_ship_obj_data.psv_skill_weapon_id.Length; ++i)
        {
            if (0 < m_cl_ship_obj_data.psv_skill_weapon_id[i])
            {
                ShipObjectWeaponSkillPsv comp = gameObject.AddComponent<ShipObjectWeaponSkillPsv>();
                comp.SetWeaponID(m_cl_ship_obj_data.psv_skill_weapon_id[i]);
            }
        }


        // Collected after every AddComponent so that any component already on the GameObject is
        // included too.
        m_components = GetComponents<ShipObjectComponent>();
        foreach (ShipObjectComponent comp in m_components)
        {
            comp.Load();
        }


        // Needs m_components filled and loaded, so it runs last.
        SetPassiveSkillCallback();
    }

    /**
     * パッシブデータのコールバックを登録する
     */
    private void SetPassiveSkillCallback()
    {
        //まずはオリジナル武器をさがす
        foreach (ShipObjectComponent comp in m_components)
        {
            // For every component that is a ShipObjectWeapon, each passive skill weapon's
            // AttackShot is registered as an extra shot; with two weapons and one passive, the
            // passive is registered twice, once per weapon.
            ShipObjectWeapon weapon = comp as ShipObjectWeapon;
            if (weapon != null)
            {
                //オリジナル武器があったら、スキル武器を探す
                foreach (ShipObjectComponent skill in m_components)
				{
                    ShipObjectWeaponSkillPsv skill_psv = skill as ShipObjectWeaponSkillPsv;
					if( skill_psv != null)
					{
						//スキル武器があったら、コールバックを登録
                        weapon.AddPassiveShot(skill_psv.AttackShot);
					}
				}
            }
        }
    }

    /**
     * 初期化
     */
    public virtual void Init(int ship_idx)
    {
        //初期化前に処理を行います。
        base.Init();

        //モデルのアクティブ
        SwitchModelActive(true);

        //インデックスの割り振り
        m_ship_idx = ship_idx;

        //半径の設定
        m_radius = m_cl_ship_obj_data.radius;

        //HPゲージを表示しておく時間
        m_hp_disp_time = m_cl_ship_obj_data.hp_disp_time;

        //基準角度
        m_base_rot_y = GetRotY();

        // Components start after base.Init, the ship index, radius, HP display time and reference
        // yaw are set, so they can read those values.
        foreach (ShipObjectComponent comp in m_components)
        {
            comp.Init(ship_idx);
        }

        //部位オフセットの計算
        m_part_pos_offset = new Vector3[(int)OBJ_PART_TYPE.NUM];

        //英雄による大砲攻撃力の係数
        hero_cannon_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.HERO_CANNON_ATK_COEFFICIENT);

        // Without a model or MeshRenderer, all offsets stay zero and GetPartPos returns
        // GetPosition for every part.
        if ((m_model_base != null) &&
            (m_model_base.m_mdl != null))
        {
            MeshRenderer renderer = m_model_base.m_mdl.GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                m_part_pos_offset[(int)OBJ_PART_TYPE.GROUND] = Vector3.zero;    //地上オブジェクトのため、部位オフセットは０

                // Offset from the model pivot to the world-space bounds centre, for example a
                // centre 2 units above the pivot gives (0, 2, 0).
                m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER] = renderer.bounds.center - GetPosition();
                
                m_part_pos_offset[(int)OBJ_PART_TYPE.HEAD] = m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER];
                // HEAD is the top of the bounds: with that centre and extents.y of 1.5, the head
                // offset is (0, 3.5, 0).
                m_part_pos_offset[(int)OBJ_PART_TYPE.HEAD].y += renderer.bounds.extents.y;
            }
        }

        //武器の有無
        m_has_weapon = HasWeapon();

        //弾を追加
        if (m_sv_level_data != null)
        {
            // Each facility adds its level's ammo to the owner ship's cannons once, at Init.
            AddCannonShot(m_sv_level_data.add_ammo);
        }

        // Cached for other code; read from the owner, so the owner must be set by Load beforehand.
        m_ShipMotion = m_owner.GetComponent<ShipMotionController>();
    }

    public override int GetEffectPlayStockMax()
    {
        return BtlDef.EFF_STOCK_SHIP_OBJ_MAX;
    }
    #endregion

    public ShipMotionController m_ShipMotion { get; protected set; }

    #region 攻撃
    /// <summary>
    /// Power is atk times the shared conversion rate, then scaled by the live hero in slot 0 of the
    /// owner's assigned heroes. Example: if ship_atk_power × add_ship_atk_rate × rate × coefficient
    /// is 0.2, power is multiplied by 1.2. A dead hero or an empty slot 0 leaves power unscaled.
    /// </summary>
    public override void CalcAttackParam()
    {
        //基礎攻撃力
        m_attack_param.power = m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE; 

        //攻撃属性ボーナス倍率
        m_attack_param.bonus = GetAttackBonus();

        //英雄勲章による影響
        //副官からさがす
        if (m_owner != null && m_owner.AssignHeroes != null && m_owner.AssignHeroes.ContainsKey(0))
        {
            CharaHero hero = m_owner.AssignHeroes[0];
            if (hero.IsLive())
            {
                float rate = 1.0f + (hero.m_param.ship_atk_power * hero.m_passive_param.add_ship_atk_rate * BtlDef.SIM_PARAM_CHANGE_RATE * hero_cannon_atk_coefficient);
                m_attack_param.power *= rate;
            }
        }
    }
    #endregion

    /**
     * アクティブ切替
     */
    public void SetActive(bool flag)
    {
        // Hides or shows both models together; used by LoadModel to hide everything before Init.
        if (null != m_model_base)
        {
            m_model_base.SetActive(flag);
        }

        if (null != m_model_base_b)
        {
            m_model_base_b.SetActive(flag);
        }
    }

    /// <summary>
    /// The normal and broken models are always set opposite: true shows normal and hides broken,
    /// false does the reverse.
    /// </summary>
    public void SwitchModelActive(bool is_active)
    {
        SetNormalModelActive(is_active);
        SetBrokenModelActive(!is_active);
    }

    public virtual void SetNormalModelActive(bool is_active)
    {
        if (null != m_model_base)
        {
            m_model_base.SetActive(is_active);
        }
    }

    public virtual void SetBrokenModelActive(bool is_active)
    {
        if (null != m_model_base_b)
        {
            m_model_base_b.SetActive(is_active);
        }
    }

    // 生存確認.
    /// <summary>
    /// 生存しているか
    /// </summary>
    /// <returns></returns>
    public override bool IsLive()
    {
        // Alive means hp strictly above zero; Damage clamps hp at 0, so a destroyed facility reads
        // as not live.
        if (m_param.hp > 0)
        {
            return true;
        }
        return false;
    }

    #region offset取得

    /**
     * 座標取得 
     **/
    public override Vector3 GetPosition()
    {
        // The model's transform is used over this transform, so position follows a model that is
        // moved or rotated inside the facility.
        if ((m_model_base != null) &&
            (m_model_base.m_mdl != null))
        {
            return m_model_base.m_mdl.transform.position;
        }

        return transform.position;
    }

    /**
     * 回転情報取得
     */
    public override Quaternion GetRotation()
    {
        if ((m_model_base != null) &&
            (m_model_base.m_mdl != null))
        {
            return m_model_base.m_mdl.transform.rotation;
        }

        return this.transform.rotation;
    }

    /**
     * 半径取得
     */
    public override float GetRadius()
    {
        return m_radius;
    }

    /**
     * 対象オブジェクトの任意位置を取得
     */
    public override Vector3 GetPartPos(OBJ_PART_TYPE OBJ_PART_TYPE)
    {
        // Offsets come from Init; calling this before Init reads a null array.
        return this.GetPosition() + m_part_pos_offset[(int)OBJ_PART_TYPE];
    }
    #endregion

    #region 実行

    /**
     * ベースの実行処理
     */
    public void ExecBase()
    {
        // Exposes the base per-frame step on its own, separate from the component work in Exec.
        base.Exec();
    }

    /**
     * 毎フレーム処理
     */
    public override void Exec()
    {
        // The base step runs even when dead or outside battle so base-level timers and effects
        // keep updating.
        BtlFunc.PROFILE_START("SHIP OBJECT BASE", BtlFunc.PROFILE_LV_CLASS);

        //生存、未生存に関わらず実行
        ExecBase();

        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

        // 生存していない場合、演出中の場合は処理終了.
        if (IsLive() == false || BtlMain.GetBtlMain().m_mode == BATTLE_MODE.PRODUCT)
        {
            return;
        }

        // Components act only in BATTLE mode; any other mode stops after the base step.
        if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE)
        {
            //ここ以下の処理がバトル中だけ行う為の処理。

            return;
        }

        BtlFunc.PROFILE_START("SHIP OBJECT ADD", BtlFunc.PROFILE_LV_CLASS);

        // Each component runs every frame while the facility is alive in battle.
        foreach (ShipObjectComponent comp in m_components)
        {
            comp.Exec();
        }

        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
    }
    #endregion

    #region 汎用処理

    /**
     * ダメージ処理
     */
    public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y)
    {
        // Dead facilities, non-battle modes and frames with a pending stop wait ignore hits
        // entirely, with no sound or side effects.
        if (IsLive() == false)
        {
            return;
        }

        if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE)
        {
            return;
        }
        if (BtlMain.GetBtlMain().m_stop_wait_frame > 0)
        {
            return;
        }

        // The string "NONE" marks an attack without a hit sound.
        if (attack_data.hit_se != "NONE")
        {
            SeManager.PlaySE(attack_data.hit_se);
        }

        // Facilities flagged no_hp skip all HP loss, damage effects and labels, but still receive
        // status change, shake, push and counter handling below.
        if (m_cl_ship_obj_data.no_hp == 0)
        {
            int hp_old = m_param.hp;
            // GetMaxHP returns float, so this is a float percentage; an hp of 300 out of 1000
            // gives 30.
            float remain_hp_rate_old = hp_old / this.GetMaxHP() * 100;
            bool is_critical;
            int damage_point = BtlFunc.CalcDamagePoint(out is_critical, atk_object, this, hit_data);

            //ダメージ合計算出
            BtlMain.GetBtlMain().m_game_param.AddAttackDamage(atk_object, damage_point);

            // HP is computed by SetHPDamage from old hp, max hp and the damage; the value can be
            // negative here, which the clamp below handles.
            m_param.hp = SetHPDamage(hp_old, m_param.max_hp, damage_point);

            // 耐久残量値をHPから算出.
            float remain_hp_rate = m_param.hp / this.GetMaxHP() * 100;
            // The half-broken effect plays only on the hit that moves HP from above 50% to 50% or
            // below. Example: max 1000, hp 600 to 400 gives 60 then 40, so it plays; a later hit
            // from 400 to 200 does not.
            if (remain_hp_rate_old > 50.0f &&
                remain_hp_rate <= 50.0f &&
                m_cl_ship_obj_data.half_broken_eff != 0)
            {
                SetEffectPlay(m_cl_ship_obj_data.half_broken_eff, GetRotY(), atk_object.IsNoTimeStop(), false);
            }

            // Clamped after the half-broken check and before DamageOnShip, so the owner ship never
            // loses more than the facility had left. Example: old 100 with 300 damage leaves 0, so
            // the ship loses 100.
            if (m_param.hp < 0)
            {
                m_param.hp = 0;
            }

            DamageOnShip(hp_old, m_param.hp, damage_point);

            // The killer is stored on the owner after Dead runs, so Dead itself cannot read it
            // from the owner.
            if (m_param.hp <= 0)
            {
                Dead(atk_object);

                m_owner.m_last_atk_object = atk_object;
            }

            //エフェクト
            SetDamageEffect(atk_object, hit_data, damage_point, is_critical, huki_rot_y);

            //ヒットSE
            SeManager.PlaySE(m_cl_ship_obj_data.hit_se);

            //スプライトを表示
            if (BtlFunc.IsEnemy(m_pl_idx) == true)
            {
                this.SetDispSprite(BtlFunc.GetHPGaugeType(m_pl_idx, false));
            }

            // Components react to hits even on the hit that destroyed the facility, after Dead has
            // already called ObjectDestroy on them.
            foreach (ShipObjectComponent comp in m_components)
            {
                comp.Damage(atk_object, atk_type, attack_data, hit_data, attack_param, huki_rot_y);
            }

            if (eventDamaged != null)
            {
                // The label type takes the attacker type's damage cut and the critical flag, and
                // the label is raised at the table's dmg_y height.
                float dmg_cut = BtlFunc.CalcDamageCut(atk_object.m_obj_type, m_passive_param);
                DAMAGE_LABEL_TYPE dlm_type = GetDamageLabelType(atk_object, this, GetPlayerType(), damage_point, 1.0f, dmg_cut, is_critical);
                eventDamaged(this, (float)damage_point, dlm_type, m_cl_ship_obj_data.dmg_y);     //!< 自分への与ダメージ
            }
        }

        // ステータス異常対応疑似バフ
        if (this.IsLive() &&
            hit_data.status_change != 0)
        {
            SetStatusChange(hit_data.status_change, atk_object);
        }

        // Time-stop-free attackers flag the skill manager on every hit, including no_hp
        // facilities.
        if (atk_object.IsNoTimeStop())
        {
            BtlMain.GetBtlMain().m_skill_manager.SetNoTimeStopHit();
        }


        // Positive yure shakes the owner ship around this facility's position, and positive osi
        // pushes it along the hit direction.
        if (hit_data.yure > 0.0f)
        {
            m_owner.SetVeloShakePosPow(GetPosition(), hit_data.yure);
        }

        if (hit_data.osi > 0.0f)
        {
            m_owner.SetOsiPow(huki_rot_y, hit_data.osi);
        }

        // Attacks marked not_awake leave the owner's boarding AI and defence counter as they were.
        if (attack_data.not_awake == 0)
        {
            m_owner.SetBoardingAIStopOff();
            m_owner.SetDefenseCounter(atk_object, atk_type);
        }
    }

    /// <summary>
    /// Damage above zero plays the table damage effect and the damage clip; a critical then plays
    /// only the critical effect, while a non-critical plays each non-zero effect id from the hit
    /// data, turned to the hit direction.
    /// </summary>
    private void SetDamageEffect(BtlObject atk_object, AttackHitData hit_data, int damage, bool is_critical, float huki_rot_y)
    {
        //適切なエフェクトを生成
        if (damage > 0)
        {
            //ダメージエフェクト

            if (m_cl_ship_obj_data.damage_eff != 0)
            {
                SetEffectPlay(m_cl_ship_obj_data.damage_eff, GetRotY(), atk_object.IsNoTimeStop(), false);
            }

            PlayAnimation(OBJECT_DAMAGE_ANIM);
        }

        if (is_critical)
        {
            //クリティカルの時
            if (m_cl_ship_obj_data.critical_eff != 0)
            {
                SetEffectPlay(m_cl_ship_obj_data.critical_eff, GetRotY(), atk_object.IsNoTimeStop(), false);
            }
        }
        else
        {
            //Ver2.6より、遠距離攻撃が着弾するたびにエフェクトが出る件の修正
            for( int damage_eff_obj_idx = 0; damage_eff_obj_idx < hit_data.damage_eff_obj.Length; ++damage_eff_obj_idx )
            {
                if (hit_data.damage_eff_obj[damage_eff_obj_idx] != 0)
                {
                    //攻撃データ側の被弾エフェクト:地上配置船影:を参照する。
                    SetEffectPlay(hit_data.damage_eff_obj[damage_eff_obj_idx], huki_rot_y, atk_object.IsNoTimeStop(), false);
                }
            }
        }
    }

    /**
     * アニメーション再生
     */
    public virtual void PlayAnimation(string animation_name)
    {
        // "none" is a sentinel for no animation.
        if (animation_name == "none")
        {
            return;
        }

        if ((m_model_base != null) &&
            (m_model_base.m_mdl != null) &&
            (m_model_base.m_mdl.animation != null) &&
            (m_model_base.m_mdl.animation.GetClip(animation_name) != null))
        {
            // Rewinding to 0 makes a clip that is already playing start over on each hit.
            m_model_base.m_mdl.animation[animation_name].time = 0.0f;
            m_model_base.m_mdl.animation.Play(animation_name);
        }
    }
    
    /**
     * 破壊
     */
    public virtual void Dead(BtlObject atk_object)
    {
        // The broken model is shown first, then the path grid cell under the facility is updated
        // with solidity false.
        SwitchModelActive(false);
        UpdatePathGrid();

        // The half-broken effect is stopped so it does not keep playing over the broken effect.
        if (m_cl_ship_obj_data.half_broken_eff != 0)
        {
            EndEffectPlay(m_cl_ship_obj_data.half_broken_eff);
        }

        //破壊時エフェクト
        if (m_cl_ship_obj_data.broken_eff != 0)
        {
            SetEffectPlay(m_cl_ship_obj_data.broken_eff, GetRotY(), IsNoTimeStop(), false);
        }

        SeManager.PlaySE(m_cl_ship_obj_data.dead_se);


        // The facility's status change goes through player 0's global status change, whichever
        // side owns the facility.
        if (m_cl_ship_obj_data.status_change != 0)
        {
            BtlMain.GetBtlMain().m_player[0].SetGlobalStatusChange(m_cl_ship_obj_data.status_change, atk_object);
        }


        // Recovery applies only when an enemy-owned facility breaks: AMMO refills the PLAYER
        // mother ship's cannons by the table value, and HP does nothing.
        if (m_cl_ship_obj_data.recover_data != RECOVER_DATA.NONE)
        {
            if (BtlFunc.IsEnemy(m_owner.m_pl_idx))
            {
                RecoverData rec_data = DataTableManager.GetData<RecoverData>((int)m_cl_ship_obj_data.recover_data);
                switch (rec_data.rc_type)
                {
                case RECOVER_TYPE.AMMO:
                    BtlMain.GetBtlMain().GetMotherShip(PLAYER_TYPE.PLAYER).GetShipCannonManager().RecoverCannon((int)rec_data.val);
                    break;
                case RECOVER_TYPE.HP:
                    break;
                }//end switch
                BtlUI.Instance.OnShipObjBroken(this);
            }
        }


        //破壊エフェクト
        SetBrokenFly(m_cl_ship_obj_data.broken_atk, m_broken_attack_data, this.GetPosition(), GetRotY());

        // Components are told to tear down before target and condition marks are cleared from the
        // sprite manager.
        foreach (ShipObjectComponent comp in m_components)
        {
            comp.ObjectDestroy();
        }

        //施設に生成されている、敵選択系Spriteを削除してあげる
        BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(this.gameObject);


        // Running status-change effects are stopped before the buff/debuff UI marks are removed.
        StopStatusChangeEffect();

        // バフデバフUIの削除依頼.
        BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark(this.gameObject);
    }

    /**
     * 一番のところから自分を包含するシップクラスを見つける
     */
    public Ship getShipObject()
    {
        // In test mode there is no battle data, so null is returned.
        if (TestDefine.TEST_MODE)
        {
            return null;
        }

        return BtlMain.GetBtlMain().m_player[m_pl_idx].m_ship[m_ship_idx];
    }

    /// <summary>
    /// Marks the grid area under the facility as passable on the enclosing ship, using the width
    /// and height from GetGridRangeWidth and GetGridRangeHeight.
    /// </summary>
    public void UpdatePathGrid()
    {
        Ship ship = getShipObject();

        int width = GetGridRangeWidth();
        int height = GetGridRangeHeight();

        ship.UpdatePathGridSolidity(this.GetPosition(), width, height, false);
    }

    /** 文字ディスプレイ情報 生成 */
    public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id)
    {
        // The HP sprite is offset straight up by the table's hp_pos_y and stays visible for
        // m_hp_disp_time.
        sprite_stock.offset_pos = Vector3.zero;
        sprite_stock.offset_pos.y += m_cl_ship_obj_data.hp_pos_y;

        sprite_stock.disp_timer = m_hp_disp_time;
    }

    public override float GetHP()
    {
        return m_param.hp;
    }

    public override float GetMaxHP()
    {
        return m_param.max_hp;
    }

    /// <summary>
    /// A 0 to 1 fraction, not a percentage: 250 of 1000 gives 0.25.
    /// </summary>
    public float GetRemainHPRate()
    {
        return GetHP() / GetMaxHP();
    }

    public override int GetID()
    {
        return 0;
    }

    public override Vector3 GetTargetCursorPos()
    {
        // Only an upward offset; it is not added to the facility's position here.
        Vector3 offset = Vector3.zero;
        offset.y += this.m_cl_ship_obj_data.tgt_cursor_pos_y;

        return offset;
    }

    #region 施設の視覚処理
    /**
     * Lvアップに合わせて施設の見た目を変更する
     */
    public void Upgrade()
    {
        // Without a normal model the method returns before raising the level, so m_level and
        // m_cl_level_data stay as they were.
        if (m_model_base == null)
        {
            return;
        }

        //モデルの変更
        if (m_model_base.m_mdl != null)
        {
            MonoBehaviour.Destroy(m_model_base.m_mdl.gameObject);
            m_model_base.Load(BtlDef.SHIPOBJ_MDL_PATH + "barrel00_test.prefab", this.transform);
            m_model_base.m_mdl.transform.localPosition = Vector3.zero;
        }

        //レベル加算
        ++m_level;
        //設定更新
        m_cl_level_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(m_ship_obj_id, m_level);
    }

    /// <summary>
    /// Only plain weapons show their range; skill and passive skill weapons are skipped.
    /// </summary>
    public void ShowAttackRange() 
    {
        foreach (ShipObjectComponent comp in m_components)
        {
            if (comp is ShipObjectWeapon)
            {
                ShipObjectWeapon weapon = comp as ShipObjectWeapon;
                if ( weapon is ShipObjectWeaponSkill)
                {
                    //追加攻撃は射角を表示しない
                    continue;
                }
                if (weapon is ShipObjectWeaponSkillPsv)
                {
                    //追加攻撃は射角を表示しない
                    continue;
                }

                weapon.ShowAttackRange();
            }
        }
    }

    /// <summary>
    /// Returns the weapon with the longest GetAttackRange, or null if there is none. The first
    /// weapon always replaces the float.MinValue start; on an exact tie, the one farther (by
    /// squared distance) from the opposing player's initial position wins.
    /// </summary>
    public ShipObjectWeapon GetMaxAttackRangeWeapon()
    {
        ShipObjectWeapon max_rng_weapon = null;
        float max_rng = float.MinValue;

        foreach (ShipObjectComponent comp in m_components)
        {
            if (comp is ShipObjectWeapon)
            {
                ShipObjectWeapon weapon = comp as ShipObjectWeapon;

                float rng = weapon.GetAttackRange();
                if (max_rng < rng)
                {
                    max_rng = rng;
                    max_rng_weapon = weapon;
                }
                else if(max_rng == rng)
                {
                    //射程が同距離だったら、相手側の初期位置から遠い方を優先させる
                    PLAYER_TYPE opp_type = BtlFunc.GetOppositePlayerType(m_pl_idx);
                    Vector3 target_pos = BtlMain.GetBtlMain().GetBtlPlayer(opp_type).InitPos();

                    // Squared magnitudes are enough, since only which distance is larger matters.
                    float dist_min = (target_pos - max_rng_weapon.transform.position).sqrMagnitude;
                    float dist_chk = (target_pos - weapon.transform.position).sqrMagnitude;

                    if (dist_min < dist_chk)
                    {
                        max_rng_weapon = weapon;
                    }
                }
            }
        }

        return max_rng_weapon;
    }
    #endregion

    /**
     * 攻撃対象が存在するか
     */
    public bool ExistTarget()
    {
        // True as soon as any component reports a target, checked in component order.
        foreach (ShipObjectComponent comp in m_components)
        {
            if (comp.ExistTarget())
            {
                return true;
            }
        }

        return false;
    }

    public BtlObject FindTarget()
    {
        // The first non-null target in component order wins, so an earlier component's target
        // hides later ones.
        foreach( ShipObjectComponent comp in m_components)
        {
            BtlObject target = comp.FindTarget();
            if( target != null )
            {
                return target;
            }
        }

        return null;
    }

    /**
     * 船の追加武器専用の、射程内にいるターゲットを取得する。
     */
    public BtlObject FindTargetSkill()
    {
        // Only ShipObjectWeaponSkill components are asked; null entries and all other component
        // kinds are skipped.
        foreach (ShipObjectComponent comp in m_components)
        {
            if (comp == null)
            {
                continue;
            }

            //船の追加武器を持っている場合に射程内検知に引っかかったターゲットが居たら取得する
            ShipObjectWeaponSkill skill = comp as ShipObjectWeaponSkill;
            if(skill == null)
            {
                continue;
            }

            BtlObject target = skill.FindTarget();
            if (target != null)
            {
                return target;
            }
        }

        return null;
    }

    /**
     * 攻撃処理
     */
    public override bool CheckAndSetDamageData(AttackData attack_data, AttackHitData hit_data, int attack_uniq)
    {
        // A non-zero no_damage rejects every attack before the base checks run, so such facilities
        // never take damage data.
        if (m_cl_ship_obj_data.no_damage != 0)
        {
            return false;
        }

        bool result = base.CheckAndSetDamageData(attack_data, hit_data, attack_uniq);
        return result;
    }

    /** 攻撃対象になれるか */
    public override bool IsAttackActionOK()
    {
        //常に攻撃対象.
        return true;
    }
    
    /** 反撃対象となるかどうか */
    public override bool IsCounterOK()
    {
        //城壁系は反撃対象にしない.
        if (m_cl_ship_obj_data.no_tgt == 1)
        {
            // Only the value 1 of no_tgt excludes the facility from counters; GetNoTgtFlag uses
            // the same test.
            return false;
        }
        return true;
    }
    #endregion

    /** 武器の有無 */
    public bool HasWeapon()
    {
        // Ram components count as weapons here; this result is cached in m_has_weapon during Init.
        foreach (ShipObjectComponent comp in m_components)
        {
            if (comp is ShipObjectWeapon)
            {
                return true;
            }

            if (comp is ShipObjectRam)
            {
                return true;
            }

            //追加武器では船の効果範囲表示が行われない
        }

        return false;
    }

    /** 回復対象になれるか */
    public override bool IsHealTarget()
    {
        // Any HP below max makes the facility a heal target; at full HP, or above max after
        // scaling, it is not.
        int hp_lost = m_param.max_hp - m_param.hp;
        if (hp_lost> 0)
        {
            return true;
        }

        //回復できる余地がない
        return false;
    }

    /*破壊時*/
    private void SetBrokenFly(int attack_id, AttackData attack_data, Vector3 pos, float rot_y)
    {
        // No broken attack means nothing is fired; a broken attack whose fly array is null raises
        // a debug break.
        if (attack_data == null)
        {
            return;
        }

        if (attack_data.fly == null)
        {
            BtlFunc.DEBUG_BREAK();
        }
        else
        {
            // Up to ATTACK_FLY_ONE_MAX projectiles are spawned, skipping zero entries, all from
            // the facility's position and yaw.
            for (int fly_idx = 0; fly_idx < BtlDef.ATTACK_FLY_ONE_MAX; ++fly_idx)
            {
                if (attack_data.fly[fly_idx] != 0)
                {
                    BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx, this, attack_id, attack_data.fly[fly_idx], pos, rot_y);
                }
            }
        }
    }

    #region 施設の読込まれるモデル取得系。

    /**
     * モデルPATH取得
     */
    public static string GetMdlPath(string mdl_name)
    {
        //pathを取得
        string path = string.Format("{0}{1}.prefab", BtlDef.SHIPOBJ_MDL_PATH, mdl_name);
        // Example: a model name m gives SHIPOBJ_MDL_PATH followed by m and ".prefab".
        return path;
    }

    /**
    * アセット情報取得
    */
    public static List<string> GetAssetPath(SvShipAllData ship_all_data, bool load_fly_mdl = true)
    {
        // The list is not de-duplicated; shared models or projectiles appear once per facility
        // that uses them.
        List<string> asset_list = new List<string>(8);

        //!< 船のレベル指定.
        int ship_level = ship_all_data.level;
        // Same level-0-as-1 fallback as Load, so preloading matches the rows Load will read.
        if (ship_level == 0)
        {
            ship_level = 1;
        }

        //共通ダメージアニメ
        asset_list.Add(COMMON_DAMGE_ANIM);
        //共通マテリアル
        asset_list.Add(BtlDef.SHIPOBJ_COMMON_MAT);

        // The ship's level row supplies its base facilities and cannons; placed facilities come
        // from objdata at their own levels.
        ClShipLevelData levDbase = DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, ship_level);

        //ベース施設
        foreach (int obj_id in levDbase.base_obj)
        {
            if (0 < obj_id)
            {
                asset_list = GetShipObjectMdlPath(asset_list, obj_id, ship_level, load_fly_mdl);
            }
        }

        // Placed facilities are optional; a null objdata adds only the ship's base facilities.
        if (ship_all_data.objdata != null)
        {
            foreach (SvShipObjectOne obj in ship_all_data.objdata)
            {
                int obj_id = obj.obj_id;
                int obj_level = obj.level;

                if (0 < obj_id)
                {
                    asset_list = GetShipObjectMdlPath(asset_list, obj_id, obj_level, load_fly_mdl);
                }
            }
        }

        // Cannon projectile paths are added only when fly models are requested.
        if (load_fly_mdl)
        {
            foreach (int cannon_id in levDbase.cannon)
            {
                if (0 < cannon_id)
                {
                    ClShipCannonData cl_cannon_data = DataTableManager.GetData<ClShipCannonData>(cannon_id);
                    asset_list.AddRange( FlyObject.GetFlyMdlPath(cl_cannon_data.attack_id)  );
                }
            }
        }

        //破壊モデル
        asset_list.Add(GetMdlPath(BROKEN_MDL));     //!< 破壊されたやつは１種のみ.


        return asset_list;
    }

    /**
    * アセット情報取得
    * ゲーム内レベル分を取得する(最大3レベル以降のデータもとる)大量なので注意.
    */
    public static List<string> GetAssetPathAllLevel(SvShipAllData ship_all_data, bool load_fly_mdl)
    {
        // Walks every ship level from the current one up to SHIP_LEVEL_MAX, stopping at the first
        // level with no row, so it lists assets for later upgrades as well.
        List<string> asset_list = new List<string>(8);

        int ship_level = ship_all_data.level;
        if (ship_level == 0)
        {
            ship_level = 1;
        }

        for (int lev = ship_level; lev <= SimDef.SHIP_LEVEL_MAX; lev++)
        {
            ClShipLevelData levDbase = DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, lev);
            if (levDbase == null)
            {
                break;
            }
            //ベース施設
            foreach (int obj_id in levDbase.base_obj)
            {
                if (0 < obj_id)
                {
                    asset_list = GetShipObjectMdlPath(asset_list, obj_id, lev, load_fly_mdl);
                }
            }
            if (ship_all_data.objdata != null)
            {
                foreach (SvShipObjectOne obj in ship_all_data.objdata)
                {
                    int obj_id = obj.obj_id;
                    int obj_level = obj.level;
                    if (0 < obj_id)
                    {
                        // For each placed facility, levels run from its current level up to, but
                        // not including, the length of its server level array.
                        for (int objLev = obj_level, objLevMax = BaseDataManager.GetSvShipObjectData(obj_id).level.Length; objLev < objLevMax; objLev++)
                        {
                            asset_list = GetShipObjectMdlPath(asset_list, obj_id, objLev, load_fly_mdl);
                        }
                    }
                }
            }
            if (load_fly_mdl)
            {
                foreach (int cannon_id in levDbase.cannon)
                {
                    if (0 < cannon_id)
                    {
                        ClShipCannonData cl_cannon_data = DataTableManager.GetData<ClShipCannonData>(cannon_id);
                        asset_list.AddRange(FlyObject.GetFlyMdlPath(cl_cannon_data.attack_id));
                    }
                }
            }
        }

        //破壊モデル
        asset_list.Add(GetMdlPath(BROKEN_MDL));     //!< 破壊されたやつは１種のみ.


        return asset_list;
    }

    /**
     * 海上施設
     */
    public static List<string> GetShipObjectMdlPath(List<string> path_list, int obj_id, int level, bool load_fly_mdl)
    {
        //レベル取得
        ClShipObjectLevelData cl_obj_lv_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id, level);

        //モデルPATH取得
        string mdl_name;
        // Missing level rows or empty model names add no model path; the projectile lookups below
        // still run.
        if (cl_obj_lv_data != null)
        {
            mdl_name = cl_obj_lv_data.mdl;

            if (!string.IsNullOrEmpty(mdl_name))
            {
                path_list.Add(GetMdlPath(mdl_name));
            }
        }

        ClShipObjectData data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        if (data != null)
        {
            // Projectile paths are gathered for the main weapon, trap, ram, skill weapons, passive
            // weapons and the broken attack.
            if (load_fly_mdl)
            {
                //武器の飛翔体モデルのパスを取得.
                if (data.weapon_id > 0)
                {
                    ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>(data.weapon_id);
                    if (weapon_data.attack != 0)
                    {
                        path_list.AddRange(FlyObject.GetFlyMdlPath(weapon_data.attack));
                    }
                }

                //トラップの飛翔体モデルのパスを取得.
                if (data.trap_id != SHIP_OBJ_TRAP_ID.NONE)
                {
                    ShipObjectTrapData trap_data = DataTableManager.GetData<ShipObjectTrapData>((int)data.trap_id);
                    if (trap_data.attack_id != 0)
                    {
                        path_list.AddRange(FlyObject.GetFlyMdlPath(trap_data.attack_id));
                    }
                }

                //体当たりの飛翔体モデルのパスを取得.
                if (data.ram_id != SHIP_OBJ_RAM_ID.NONE)
                {
                    ShipObjectRamData ram_data = DataTableManager.GetData<ShipObjectRamData>((int)data.ram_id);
                    if (ram_data.attack != 0)
                    {
                        path_list.AddRange(FlyObject.GetFlyMdlPath(ram_data.attack));
                    }
                }

                //スキル武器の飛翔体モデルのパスを取得.
                for (int i = 0; i < data.skill_weapon_id.Length; ++i)
                {
                    if (data.skill_weapon_id[i] > 0)
                    {
                        ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>(data.skill_weapon_id[i]);
                        if (weapon_data.attack != 0)
                        {
                            path_list.AddRange(FlyObject.GetFlyMdlPath(weapon_data.attack));
                        }
                    }
                }

                //パッシブ武器の飛翔体モデルのパスを取得.
                for (int i = 0; i < data.psv_skill_weapon_id.Length; ++i)
                {
                    if (data.psv_skill_weapon_id[i] > 0)
                    {
                        ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>(data.psv_skill_weapon_id[i]);
                        if (weapon_data.attack != 0)
                        {
                            path_list.AddRange(FlyObject.GetFlyMdlPath(weapon_data.attack));
                        }
                    }
                }

                //破壊時の飛翔体モデルのパスを取得.
                path_list.AddRange(FlyObject.GetFlyMdlPath(data.broken_atk));
            }
        }


        // Returns the same list it was given, so callers may keep or reassign it.
        return path_list;
    }

    /**
     * テクスチャ名からテクスチャPATHを取得
     */
    public static string GetShipObjctTexturePath(int obj_id, int obj_level)
    {
        //オブジェクトのMAXレベルを取得
        int max_obj_level = BaseDataManager.GetSvShipObjectData(obj_id).level.Length;  //!< 添え字で、配列数。

        // The level is kept inside 1..max: 0 becomes 1, and 7 with five levels becomes 5.
        int clamp_obj_level = Mathf.Clamp(obj_level, 1, max_obj_level);

        //レベル取得
        ClShipObjectLevelData cl_obj_lv_data
            = DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id, clamp_obj_level);

        //テクスチャPATH
        string tex_path = BtlDef.SHIP_OBJECT_TEX_PATH + cl_obj_lv_data.texture_name + ".png";

        return tex_path;
    }

    #endregion

    /**
     * 船に衝突処理を与えられるか
     */
    public static bool IsRam(int obj_id)
    {
        ClShipObjectData cl_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        if (cl_data != null)
        {
            // Any ram_id of 0 or above counts as a ram, matching the check that adds the
            // ShipObjectRam component.
            return (((int)cl_data.ram_id) > -1);
        }

        return false;
    }
    public static bool IsRam(BtlObject atk_obj)
    {
        // Only SHIP_OBJ objects are examined, so monster facilities and other object types return
        // false.
        if (atk_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ)
        {
            ShipObject atk_obj_so = (ShipObject)atk_obj;

            return (((int)atk_obj_so.m_cl_ship_obj_data.ram_id) > -1);
        }

        return false;
    }
    #region バトルTgtTypeの設定関連

    public override BTL_TGT_TYPE GetBtlTgtType()
    {
        // A forced target type overrides the default of ANY.
        if (m_force_tgt_type != BTL_TGT_TYPE.NONE)
        {
            return m_force_tgt_type;
        }
        return BTL_TGT_TYPE.ANY;
    }
    #endregion

    public bool IsNotAiStop()
    {
        //船がAI停止で、かつAI優先度が低い状態以外。
        //このIF文が停止時に入ると、船AIは止まる。

        if (m_my_player.m_ai_stop == false &&
            m_st_change_time[(int)STATUS_CHANGE.AI_LOW] <= 0.0f)
        {
            // True only when the player's AI is not stopped and the AI_LOW status timer has run
            // out.
            return true;
        }

        return false;
    }

    /**
     * 主砲検知用のアタックを実施
     */
    public void SetSkillAttack(int ship_skill_attack_idx, bool is_no_time_stop)
    {
		// An index of -1 means no skill attack.
		if (ship_skill_attack_idx == -1)
		{
			return;
		}

        // The index must lie within skill_weapon_id; a value outside it throws.
        int weapon_id = m_cl_ship_obj_data.skill_weapon_id[ship_skill_attack_idx];

        if (0 < weapon_id)  // ０個目の攻撃データは武器フォルダには入っていない.
        {
            if (is_no_time_stop)
            {
                BtlMain.GetBtlMain().m_skill_manager.AddNoStopTimeObject(this, NO_TIME_STOP_TYPE.ALL);
            }

            // Every skill weapon with the matching id fires once, so duplicate ids trigger several
            // components.
            foreach (ShipObjectComponent comp in m_components)
            {
                ShipObjectWeaponSkill weapon_skill = comp as ShipObjectWeaponSkill;
                if (weapon_skill != null)
                {
                    if (weapon_skill.m_weapon_id == weapon_id)
                    {
                        weapon_skill.SetSkillAttackOneshot(true);
                    }
                }
            }
        }
        else
        {
            //０は入ることなど想定していない。データ異常
            BtlFunc.DEBUG_WARNING("船スキルIDが設定されているのにWEAPON_IDがありません。cl_ship_object_data.xlsを見直してください。");
            BtlFunc.DEBUG_BREAK();
        }
    }

    /**
     * 物体設置の不具合修正要件：１
     * スキルアタックの武器データ取得
     */
    public bool CheckWeaponSkill(int ship_skill_attack_idx)
    {
        // Checks only the id in the table, not whether a matching component exists; the index must
        // be within the array.
        int weapon_id = m_cl_ship_obj_data.skill_weapon_id[ship_skill_attack_idx];

        // ０個目の攻撃データは武器フォルダには入っていない.
        if (0 < weapon_id)
            return true;
        return false;
    }

    /**
    * 物体設置の不具合修正要件：２
    * スキルアタックの武器データ取得
     * ship_skill_attack_idxと設置データは１対１で必ずワークデータとして居るので、
     * その武器データ自体は必ず、見つかると言う前提の元処理。
     * 見つからない場合アプリが終了する。終了にさせたくない場合は上記の
     * CheckWeaponSkillにて確認の上処理を進めること。
    */
    public ShipObjectWeaponSkill GetShipObjectWeaponSkill(int ship_skill_attack_idx)
    {
        // Returns the first skill component with the matching id, or null, with a warning and
        // debug break when the table id is not positive.
        int weapon_id = m_cl_ship_obj_data.skill_weapon_id[ship_skill_attack_idx];
        if (0 < weapon_id)  // ０個目の攻撃データは武器フォルダには入っていない.
        {

            foreach (ShipObjectComponent comp in m_components)
            {
                ShipObjectWeaponSkill weapon_skill = comp as ShipObjectWeaponSkill;
                if (weapon_skill != null)
                {
                    if (weapon_skill.m_weapon_id == weapon_id)
                    {
                        return weapon_skill;
                    }
                }
            }
        }
        else
        {
            //０は入ることなど想定していない。データ異常
            BtlFunc.DEBUG_WARNING("船スキルIDが設定されているのにWEAPON_IDがありません。cl_ship_object_data.xlsを見直してください。");
            BtlFunc.DEBUG_BREAK();
        }

        return null;
    }

    #region パッシブスキル
    /**
     * パッシブスキルのエフェクトを適用する
     * 施設　→　自分、味方に衝突するオブジェクト、もしくは自分のみ
     */
    public void SetPassiveEffect()
    {
        // Each passive entry with a type or a status change is applied to the targets found for
        // its passive_tgt, searched from this facility.
        foreach (SkillPassiveOneData opd in m_cl_ship_obj_data.passive_data)
        {
            if (opd.passive_type == PASSIVE_TYPE.NONE && opd.passive_status_change == STATUS_CHANGE.NONE)
            {
                continue; //効果なし
            }

            // Example: passive_value 10 with pasivCoeff 1.5 gives 15; without server data the
            // coefficient is 1.
            float passive_val = opd.passive_value * ((m_sv_level_data != null) ? m_sv_level_data.pasivCoeff : 1.0f);
            //パッシブスキルの効果係数を適用
            
            BtlObject[] target_object = BtlTargetSearch.SearchPassiveSkillBtlObject(opd.passive_tgt, this);
			
			// Null entries from the search are skipped.
			for(int i = 0; i < target_object.Length; ++i)
            {
                if( target_object[i] == null)
                {
                    continue;
                }
				
				// A typed passive is written to the target, shown by the status-change sprite and
				// announced by the defeat-info text; a status change is applied separately with
				// this facility as source.
				if (opd.passive_type != PASSIVE_TYPE.NONE)
				{
					//パッシブ情報書き込み
					target_object[i].SetPassiveEffect(opd.passive_type, passive_val);

                    //スプライト機能呼び出し
                    BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set(target_object[i], opd.passive_type, passive_val);

                    //テキスト機構呼び出し
                    BtlUI.Instance.defeatInfo.RequestStatusChangeText(target_object[i], opd.passive_type, passive_val);
                }

				if (opd.passive_status_change != STATUS_CHANGE.NONE)
				{
					//状態異常
					target_object[i].SetStatusChange(opd.passive_status_change, this);
				}
			}
        }
    }

    /**
     * パッシブスキルバフ後のHP値を再計算する
     */
    public override void ApplyPassiveEffect_HP()
    {
        // Current HP is scaled and rounded up, and max HP is set to the result. Example: hp 999 at
        // rate 1.1 gives 1098.9, so both become 1099.
        float add_hp_rate = m_passive_param.add_hp_rate;
        float hp_f = m_param.hp;
        hp_f *= add_hp_rate;
        
        m_param.hp = Mathf.CeilToInt(hp_f);
        m_param.max_hp = m_param.hp;	//最大HP更新
    }

    #endregion

    #region 前方矩形


    public int GetGridRangeWidth()
    {
        // Fort ships use the fixed fort grid size; other ships read it from the level row.
        if (m_owner.GetShipType() == BTL_SHIP_TYPE.FORT)
        {
            return BtlDef.FORT_OBJ_GRID_WIDTH;
        }

        //基本データから取得
        return m_cl_level_data.grid_range_w;
    }

    public int GetGridRangeHeight()
    {
        if (m_owner.GetShipType() == BTL_SHIP_TYPE.FORT)
        {
            return BtlDef.FORT_OBJ_GRID_HEIGHT;
        }

        //基本データから取得
        return m_cl_level_data.grid_range_h;
    }

    #endregion

    /**
     * 船の大砲に残弾を追加
     */
    private void AddCannonShot(int add_ammo)
    {
        if (m_owner != null)
        {
            // Missing owner or cannon manager simply adds no ammo.
            ShipCannonManager sp_cannon = m_owner.GetShipCannonManager();
            if (sp_cannon != null)
            {
                sp_cannon.RecoverCannon(add_ammo);
            }
        }
    }

    public BtlObject GetTargetObject()
    {
        BtlObject target = null;
        
        // Only the first weapon component counts: its m_attack_target is returned even when null,
        // and later weapons are not checked.
        foreach (ShipObjectComponent comp in m_components)
        {
            if (comp is ShipObjectWeapon)
            {
                ShipObjectWeapon weapon = comp as ShipObjectWeapon;
                if (weapon != null)
                {
                    target = weapon.m_attack_target;
                    break;
                }
            }
        }

        return target;
    }

    #region 追加UI（セリフなど）で攻撃対象者として選択されるための必要な情報の取得のための実装

    /**
     * 標的マーカーによるターゲットロックオン感知をして良いかを返す。（そんなターゲット感知をさせないかどうかをI/Fで返す）
     */
    public override bool GetNoTgtFlag()
    {
        // Only the value 1 turns off target-marker lock-on.
        if (m_cl_ship_obj_data.no_tgt == 1)
        {
            return true;
        }

        return false;
    }
    /**
     * バトルの検索オブジェクトで、指定条件の船施設か。を返す。
     */
    public override bool CheckTgtType(BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
    {
        // Flying facilities never match SHOT attacks. Heal types match any other facility still
        // missing HP; NONE and SHIP_OBJECT match all facilities; WEAPON, MAST and RESOURCE match
        // by facility type.
        SHIP_OBJ_TYPE ship_obj_type = m_cl_ship_obj_data.ship_obj_type;

        SHIP_OBJ_FACILITY ship_obj_facility = m_cl_ship_obj_data.ship_obj_facility;

        BTL_MOVE_TYPE mvType = m_cl_ship_obj_data.move_type;

        //飛行船施設の場合。通常射撃ではマーク対象にならない。
        if (mvType == BTL_MOVE_TYPE.FLY &&
            atk_type == ATK_TYPE.SHOT)
        {
            // Checked before every target type, so even HEAL and NONE return false for a flying
            // facility under a SHOT attack.
            return false;
        }

        if (tgt_type == BTL_TGT_TYPE.HEAL || tgt_type == BTL_TGT_TYPE.HEAL_SHIP)
        {//回復

            //検査対象者と、自分が同一　の場合は対象外とする。の部分は、もともと
            //カスタマイズ船は検索不純物であるカウント対象だったのを　検索不純物外に変えたので、
            //その影響で、カスタマイズ船が回復対象に含まれるようになり同じ理由ではじかれるようにしている。
            
            if (search_obj != this)
            {//回復対象に自分は含めない。
                // Heal searches exclude the searching object itself, and a facility at full HP is
                // skipped.
                if (this.IsHealTarget())
                {
                    return true;        //!< this == 回復対象として返す。
                }
            }
        }
        else
        {//回復以外
            if (tgt_type == BTL_TGT_TYPE.NONE || tgt_type == BTL_TGT_TYPE.SHIP_OBJECT)
            {//ターゲットなし and 船施設全員
                return true;        //!< this == 船施設は全部。
            }
            else
            {
                if (tgt_type == BTL_TGT_TYPE.WEAPON)
                {//武器
                    if (ship_obj_type == SHIP_OBJ_TYPE.WEAPON)
                    {
                        return true;    //!< 武器攻撃データなら武器施設だけ。
                    }
                }
                else if (tgt_type == BTL_TGT_TYPE.MAST)
                {//マスト
                    if (ship_obj_facility == SHIP_OBJ_FACILITY.MAST_MAIN)
                    {//メインマスト
                        return true;    //!< メインマスト亜種も含めて全部。
                    }

                    if (ship_obj_facility == SHIP_OBJ_FACILITY.MAST_SUB)
                    {//サブマスト
                        return true;    //!< サブマスト亜種も含めて全部。
                    }
                }
                else if (tgt_type == BTL_TGT_TYPE.RESOURCE)
                {//リソース
                    if (ship_obj_type == SHIP_OBJ_TYPE.RESOURCE)
                    {//資源施設
                        return true;    //!< 資源亜種も含めて全部。
                    }
                }
                else if( tgt_type == BTL_TGT_TYPE.FLY)
                {//飛翔体
                }
            }
        }

        //もしタグの船施設なら船施設に含めても良い。マークオンを船施設でやっているから、表示物と一致しないとまずくなるので。

		const string Str = "BTL_SHIP_TYPE_";
		// Fallback: the target type matches when its name string equals "BTL_SHIP_TYPE_" followed
		// by the owner ship's type string.
		BTL_SHIP_TYPE ship_type = m_owner.GetShipType();
		string ship_type_str = Str + BtlFunc.GetBtlShipTypeString(ship_type);

		if( BtlFunc.GetBtlTgtTypeString(tgt_type) == ship_type_str)
		{
			return true;
		}

        return false;
    }

    #endregion


    #region 承認試験関係処理

    /**
     * ダメージによるHP変動時処理
     */
    public virtual void DamageOnShip(int old_hp , int new_hp, int damage)
    {
        // HP transfer to the owner ship is skipped for no_hp facilities and for owners that are
        // not attack targets.
        if (m_cl_ship_obj_data.no_hp != 0)
        {
            return;
        }

        if (m_owner.IsAtkTarget() != true)
        {
            //自分が標的ではない場合ダメージは与えない
            return;
        }

        // Uses the actual HP drop rather than the raw damage, so overkill on the last hit does not
        // reach the ship.
        int dealed_hp = old_hp - new_hp;

        // The ship is looked up by player and ship index rather than through m_owner.
        BtlMain.GetBtlMain().GetShip(m_pl_idx, m_ship_idx).ChangeHP(-dealed_hp);
    }

    #endregion

    #region 共通化

    /**
     * 攻撃種別を取得
     */
    public override ATK_TYPE GetAttackType()
    {
        return m_cl_ship_obj_data.atk_type;
    }

    /**
     * 大砲の向き合わせ（回転のさせかた場合分け）
     */
    public void ChangeMuzzleDirection( float rot_y )
    {
        // The 90 degrees taken off here is added back in GetMuzzleDirection, so
        // ChangeMuzzleDirection(120) sets a yaw of 30, which then reads back as 120.
        rot_y -= 90.0f;

        // ALL turns this whole facility, HEAD turns only the head child if there is one, and
        // SHIP_BODY turns the entire owner ship.
        switch (m_cl_ship_obj_data.ship_obj_turn_type)
        {
        case SHIP_OBJ_TURN_TYPE.ALL:
            transform.rotation = Quaternion.Euler(0.0f, rot_y, 0.0f);
            break;

        case SHIP_OBJ_TURN_TYPE.HEAD:
            if( m_model_base_head != null)
            {
                m_model_base_head.transform.rotation = Quaternion.Euler(0.0f, rot_y, 0.0f);
            }
            break;

        case SHIP_OBJ_TURN_TYPE.SHIP_BODY:
            m_owner.transform.rotation = Quaternion.Euler(0.0f, rot_y, 0.0f);
            break;
        }
    }

    /**
     * 各大砲の射線（回転のさせかた場合分け）
     */
    public float GetMuzzleDirection()
    {
        // Any other turn type, or HEAD without a head, reads as yaw 0 and returns 90.
        float rot_y = 0.0f;

        switch (m_cl_ship_obj_data.ship_obj_turn_type)
        {
            case SHIP_OBJ_TURN_TYPE.ALL:
                rot_y = transform.rotation.eulerAngles.y;
                break;

            case SHIP_OBJ_TURN_TYPE.HEAD:
                if (m_model_base_head != null)
                {
                    rot_y = m_model_base_head.transform.rotation.eulerAngles.y;
                }
                break;

            case SHIP_OBJ_TURN_TYPE.SHIP_BODY:
                rot_y = m_owner.transform.rotation.eulerAngles.y;
                break;
        }

        //+90.0fは謎だが、この方角から弾が射線方向へ飛んで行ってる。
        //元から90を足した方向に飛んでるだけだから、このまま射線とする。
        
        rot_y += 90.0f;

        return rot_y;
    }

    public override float GetSkillRotY()
    {
        return GetMuzzleDirection();
    }


    public override float GetPercentPower()
    {
        // Same base as CalcAttackParam's power, but scaled by PERCENT_DAMAGE_RATE and without
        // bonus or hero factors.
        return (m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE) * BtlDef.PERCENT_DAMAGE_RATE;
    }

    /**
     * カラータイプを取得
     */
    public override ColorTypeDef GetColorType()
    {
        return (ColorTypeDef)m_owner.GetColorType();
    }

    /**
     * 撤退してきた敵の影響を受けた時に行われる処理。
     */
    public void SetEnemyGiveup()
    {
        // Only food and gold resource ships show the damage effect; other ships do nothing.
        if (m_owner.GetShipType() == BTL_SHIP_TYPE.RESOURCE_FOOD ||
            m_owner.GetShipType() == BTL_SHIP_TYPE.RESOURCE_GOLD) 
        {
			//ダメージエフェクト

            if (m_cl_ship_obj_data.damage_eff != 0)
            {
                SetEffectPlay(m_cl_ship_obj_data.damage_eff, GetRotY(), false, false);
            }
        }
    }

    /**
     * 状態異常発生時の係数づくり
     */
    public override float GetStatusChangeCoef()
    {
        // Without a server level row, status changes use a neutral coefficient of 1.
        if (m_sv_level_data == null)
        {
            return 1.0f;
        }
        return m_sv_level_data.spportCoeff;
    }
    #endregion


    #region ハードモードにより上方修正する

    /**
     * ハードモードによる能力上方修正
     */
    private void SetHardModeRatio(ref ShipObjectParam param)
    {
        // Outside a battle, or for non-enemy facilities, or with no hard-mode map data, the
        // parameters are left as they are.
        BtlMain btl_main = BtlMain.GetBtlMain();
        if (btl_main == null)
        {
            return;
        }

        if (BtlFunc.GetPlayerType(this.m_pl_idx) != PLAYER_TYPE.ENEMY)
        {
            //敵以外はスルー
            return;
        }

        SvMapData svdata = btl_main.GetHardModeRatioMapData();   //!< 上方補正倍率が入った、マップデータを取得
        if( svdata == null)
        {
            //マップデータがない時はスルー
            return;
        }
        // Casting to int truncates: hp 999 at ratio 1.5 gives 1498, and max_hp is then set to the
        // scaled hp.
        param.hp	= (int)(param.hp    * svdata.ship_hp_ratio);    //体力
        param.max_hp= param.hp;
        param.atk	= (int)(param.atk   * svdata.ship_atk_ratio);   //攻撃力

        //※出し痛対象防止のため、piercing_atkは底上げしない。
        
        //その他はその他管轄側で。
    }

    #endregion
}
