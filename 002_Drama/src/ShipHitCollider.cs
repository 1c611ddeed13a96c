/*
 * Gives a ship a capsule collider on its own physics layer and turns ship-to-ship contacts into
 * clash calls on the owning ship. SetOwnerShip must run before CreateCollider, which reads the
 * owner's size and bounce data. On contact, a ship of another player always clashes. A ship of the
 * same player clashes only when the owner's data enables it and the other ship reports it is
 * stopped.
 */
using UnityEngine;

/// <summary>
/// 船の初期ポジションの当たり判定制御クラス
/// </summary>
public class ShipHitCollider : MonoBehaviour
{
    private const string PHISIC_MATERIAL_PATH = "PhysicMaterial/ShipHitCollider";
    private const int SHIP_HIT_LAYER = 14;

    private Ship m_owner;
    private Collider m_collider;

    /// <summary>
    /// オーナー
    /// </summary>
    public Ship OwnerShip
    {
        get { return m_owner; }
    }

    /// <summary>
    /// オーナーを設定
    /// </summary>
    /// <param name="owner">オーナー船</param>
    public void SetOwnerShip(Ship owner)
    {
        m_owner = owner;
    }

    /// <summary>
    /// コライダーを設定
    /// </summary>
    /// <param name="collider">コライダー</param>
    public void SetCollider(Collider collider)
    {
        this.m_collider = collider;
    }

    /// <summary>
    /// コライダーのサイズ・位置を設定
    /// </summary>
    public void CreateCollider(Vector3 collider_center)
    {
        var col = this.gameObject.AddComponent<CapsuleCollider>();

        var cldata = m_owner.m_cl_level_data;

        var size_x = cldata.coll_size_x;
        var size_y = collider_center.y;
        var size_z = cldata.coll_size_z;

        // The radius is half the larger of the depth size and the center height; a depth of 4 and
        // a center y of 3 give a radius of 2.
        var size_r = (size_z > size_y)
             ? size_z
             : size_y;
        size_r *= 0.5f;

        // 当たり判定設定
        col.direction = 0;
        // Direction 0 lays the capsule along local x, so its length is the x size.
        col.height = size_x;
        col.radius = size_r;

        col.center = collider_center;
        col.material = (PhysicMaterial)Resources.Load(PHISIC_MATERIAL_PATH);
        col.material.bounciness = m_owner.m_sv_ship_data.bounciness;

        this.SetCollider(col);

        // OnCollisionEnter checks for layer 14 to recognise another ship's collider.
        this.gameObject.layer = SHIP_HIT_LAYER;
    }

    /// <summary>
    /// 対戦相手の船かどうか
    /// </summary>
    public bool IsEnemy(int pl_idx)
    {
        return pl_idx != m_owner.m_pl_idx;
    }

    /// <summary>
    /// 停止している船か
    /// </summary>
    public bool IsStop(bool expect_find_ship)
    {
        return m_owner.IsStop();
    }

    /// <summary>
    /// コライダーを有効にする
    /// </summary>
    public void SetColliderEnabled(bool is_enabled)
    {
        m_collider.enabled = is_enabled;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.layer == SHIP_HIT_LAYER)
        {
            // Anything on this layer is expected to carry a ShipHitCollider.
            var coll = col.gameObject.GetComponent<ShipHitCollider>();
            if (coll.IsEnemy(m_owner.m_pl_idx))
            {
                this.Clash(coll.OwnerShip);
            }
            else if(m_owner.m_cl_ship_data.stop_hit_my_ship == 1 && coll.IsStop(m_owner.m_cl_ship_data.stop_hit_find_ship == 0))
            {
                this.Clash(coll.OwnerShip);
            }
        }
    }

    private void Clash(Ship opposit_ship)
    {
        m_owner.Clash(opposit_ship);
    }
}
