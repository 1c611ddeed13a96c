using UnityEngine;

public class ShipLifePoint : LifePoint
{
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="player"></param>
    public void Initialize(BtlPlayer player)
    {
        // 最大値の計算
        m_max_hp = player.CalcMaxHP();

        // 現在値の計算
        m_hp = player.CalcHP();
    }
}
