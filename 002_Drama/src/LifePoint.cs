/*
 * Tracks current and max hit points; Add clamps the result into 0..max, so with hp 8 and max 10,
 * Add(5) gives 10.
 */
using UnityEngine;

public class LifePoint
{
    public int  m_max_hp;
    public int  m_hp;

    /// <summary>
    /// 比率を取得
    /// </summary>
    public float GetRatio()
    {
        if (m_max_hp == 0) return 0f;
        return (float)m_hp / (float)m_max_hp;
    }

    public void Add(int add)
    {
        m_hp += add;
        m_hp = Mathf.Clamp(m_hp, 0, m_max_hp);
    }
}
