/*
 * Makes a fort, a ship subclass that stays fixed in place, has no sinking animation, and uses a
 * box hit collider sized to the grid plus a tap collider taken from a collision model. Load stops
 * the model's animation after the base load. Exec runs objects and cannons while the fort lives
 * outside the PRODUCT mode, and runs sinking plus objects otherwise. Effects run on every call
 * where the fort is active and not sunk, even before it spawns.
 */
using UnityEngine;

public class Fort : Ship
{
    public override void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data)
    {
        base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);
        // Stops the model's animation after base loading, so the fort does not play it.
        m_model_ship.m_mdl.animation.Stop();
    }
    /// <summary>
    /// 船の実行処理
    /// </summary>
    public override void Exec()
    {
        // 無効になっていたら処理しない
        if (!this.gameObject.activeSelf) return;

        // 沈黙中は処理しない.
        if (IsSinked()) return;

        if (IsSpawned())
        {
            // In the PRODUCT mode, or once dead, the cannons stop and only the sinking step and
            // the objects run.
            if (IsLive() && BtlMain.GetBtlMain().m_mode != BATTLE_MODE.PRODUCT)
            {
                BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);
                // 船が持っているオブジェクトを実行
                foreach (var obj in GetShipObject())
                {
                    if (obj == null) continue;
                    obj.Exec();
                }
                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

                BtlFunc.PROFILE_START("SHIP CANNON", BtlFunc.PROFILE_LV_CLASS);

                // 船が持っている大砲の実行
                m_ship_cannon_manager.Exec();
                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
            }
            else
            {
                // 沈没処理
                BtlFunc.PROFILE_START("SHIP SINKING", BtlFunc.PROFILE_LV_CLASS);
                ExecSinking();
                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

                BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);
                foreach (var obj in GetShipObject())
                {
                    if (obj == null) continue;
                    obj.Exec();
                }
                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
            }
        }
        //エフェクト関連
        m_eff_play_controller.Exec();
    }
    /// <summary>
    /// 攻撃対象かどうか
    /// </summary>
    public override bool IsAtkTarget()
    {
        // Only a fort whose ship type is FORT counts as an attack target.
        return (GetShipType() == BTL_SHIP_TYPE.FORT);
    }

    public override bool IsFort()
    {
        return true;
    }

    /// <summary>
    /// RigidBodyを追加
    /// </summary>
    protected override void AddRigidbody()
    {
        base.AddRigidbody();
        // All position and rotation axes are frozen, so collisions and forces never move the fort.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation |
         RigidbodyConstraints.FreezePositionY |
         RigidbodyConstraints.FreezePositionZ |
         RigidbodyConstraints.FreezePositionX;
    }
    /// <summary>
    /// 船にタップを判定するｺﾗｲﾀﾞｰを追加
    /// </summary>
    protected override void AddTapCollider()
    {
        // モデルをロード
        CModelBase _mdl_status = new CModelBase();
        // Loads the collision model as a child of the fort.
        _mdl_status.Load(ShipBase.GetMdlPath(m_cl_level_data.col_mdl, m_cl_ship_data.ship_type), this.gameObject.transform);

        GameObject _obj = _mdl_status.m_mdl;

        // Expects the model to contain a MeshCollider; the first direct child of its object that
        // also has one becomes the tap target.
        MeshCollider _mc = _obj.GetComponentInChildren<MeshCollider>();
       
        foreach (Transform child in _mc.transform)
        {
          
            MeshCollider child_mc = child.GetComponent<MeshCollider>();
       
            if (child_mc)
            {
                //砲台設定
                m_tap_collider = child_mc.gameObject.AddComponent<FortTapCollider>();
                m_tap_collider.SetOwner(this);
                
                //コライダー作成
                m_tap_collider.CreateCollider(this.GetCenterPos());

                //レイヤーを設定
                m_tap_collider.gameObject.layer = 9;
                // Only the first matching child gets a tap collider.
                break;
            }
        }

        //当たり判定を無効化
        GameObject.Destroy(_mc);
    }

    /// <summary>
    /// ヒットコライダを追加
    /// </summary>
    protected override void AddShipHitCollider()
    {
        // 当たり判定
        m_hit_collider = this.gameObject.AddComponent<ShipHitCollider>();
        m_hit_collider.SetOwnerShip(this);

        // Covers the whole grid: with 10 columns of cell size 2, the box is 20 wide in x, and its
        // height comes from the level data.
        BoxCollider _comp = this.gameObject.AddComponent<BoxCollider>();

        var size = Vector3.zero;
        size.x = Grid.ColumnCount * Grid.CellSize;
        size.y = m_cl_level_data.coll_size_y;
        size.z = Grid.RowCount * Grid.CellSize;
        _comp.size = size;

        // 中心位置をセット
        _comp.center = GetCenterPos();

        m_hit_collider.SetCollider(_comp);

        // This layer is set on the fort object itself, unlike the tap collider's child object.
        this.gameObject.layer = 14;
    }
    /// <summary>
    /// 船の位置を設定
    /// </summary>
    protected override void SetInitPos()
    {
        // Without an owning player, the position is left as it is and the stop position is not
        // set.
        if (m_my_player != null)
        {
            Vector3 init_pos = Vector3.zero;

            // プレイヤーの初期位置から船生成位置の分ずらす
            init_pos = m_my_player.InitPos();
            init_pos.x += m_ship_all_data.pos_x;
            // The placement's y value is a world z offset, matching the formation conversion.
            init_pos.z += m_ship_all_data.pos_y;

            this.transform.position = init_pos;

            // 停止位置を保持
            m_stop_pos = init_pos;
        }
    }

    /// <summary>
    /// 沈没演出
    /// </summary>
    protected override void PlaySinking()
    {
        // Does nothing while the fort is alive; once it is dead there is no animation, and it goes
        // straight to SINKED.
        if (IsLive()) return;

        Dead();
        m_sinking_state = SHIP_SINKING_STATE.SINKED;
    }

}
