using UnityEngine;

public class FortTapCollider : TapCollider
{
    
    MeshCollider    m_collider;
    
    /// <summary>
    /// ベースとなるのコライダーを取得
    /// </summary>
    public override Collider BaseCollider
    {
        get
        {
            return m_collider;
        }
    }

    /// <summary>
    /// コライダーを有効化
    /// </summary>
    /// <param name="is_enabled">true:有効 false:無効</param>
    public override void SetColliderEnabled(bool is_enabled)
    {
        m_collider.enabled = is_enabled;
    }

    /// <summary>
    /// 持ち主を設定
    /// </summary>
    /// <param name="owner">持ち主の船</param>
    public override void SetOwner(Ship owner)
    {
        Owner = owner;
        PlIndex = Owner.m_pl_idx;
        ShipIndex = Owner.m_index;
    }

    /// <summary>
    /// コライダーを作成
    /// </summary>
    /// <param name="center">コライダーの中心座標</param>
    /// <param name="radius">コライダー半径</param>
    public override void CreateCollider(Vector3 center, float radius = 0.0f)
    {
        // Uses the mesh collider already on this object; center and radius are ignored.
        var col = gameObject.GetComponent<MeshCollider>();

        m_collider = col;
        // Bounds are taken once here and are not updated if the object moves later.
        Bounds = col.bounds;
    }
}
