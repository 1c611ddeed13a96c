using UnityEngine;

/// <summary>
/// ランキングの報酬関係
/// </summary>
public class RankingRewardInfo : MonoBehaviour
{
    // 終了時間を記載
    public UILabel m_end_time;

    // ランク表記
    public UILabel m_rank;

    // 報酬表記
    public UILabel m_reward_duraration;
}
