/*
 * Holds a battle's results, with one resource slot for each declared RESOURCE_TYPE member.
 */
using UnityEngine;

public class GameResultData
{
    public int m_got_star_count;
    public int[] m_got_resouce;

    // 占領率
    public float m_destruction_rario;

    // 使用した船
    public long[] m_user_ship_id;

    // 最後に占領拠点の占領地点.
    public float[] m_atk_pos_x;
    public float[] m_atk_pos_y;

    // 入手したアイテム単数
    public int m_got_item_count;

    // 中継でお礼を言うキャラがいるアイテム数
    public int m_sp_item_count;

    public GameResultData()
    {
        // Counts the enum's declared members, so adding entries widens the array.
        var max_reource_count = System.Enum.GetValues(typeof(RESOURCE_TYPE)).Length;
        m_got_resouce = new int[max_reource_count];
    }
}
