/*
 * Spreads several attacking ships over fixed contact points on one target ship. Enemies are
 * registered with AddEnemy, and Calc ranks them by descending world z. GetClashPostion then looks
 * up an enemy's point in a table chosen by how many enemies there are and whether the target is a
 * mother ship. Each round should go Clear, then AddEnemy for each attacker, then Calc, then
 * GetClashPostion; skipping Clear makes the next Add calls throw on repeated keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BTL_DEF;
using UnityEngine;

/// <summary>
/// 衝突時のポジション列挙、ポジション選択ロジック
/// </summary>
public class ShipClashPattern
{
    /// <summary>
    /// Row n-1 serves n attackers and holds one part list per rank, covering one to five attackers.
    /// For three attackers, rank 0 gets Right plus Tail, rank 1 gets Middle and rank 2 gets Left
    /// plus Tail.
    /// </summary>
    private readonly static List<SHIP_PART_TYPE[][]> CLASH_PATTERN = new List<SHIP_PART_TYPE[][]>
    {
        // 衝突を受けている船の数に対するパターン
        // １機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle},
        },
        // ２機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
        },
        // ３機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail},
        },
       // ４機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail},
        },
        // ５機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail},
        }
    };
    /// <summary>
    /// Used for mother ships. It differs from the table above only for three and four attackers,
    /// where no Tail part is added.
    /// </summary>
    private readonly static List<SHIP_PART_TYPE[][]> CLASH_PATTERN_MOTHER = new List<SHIP_PART_TYPE[][]>
    {
        // 衝突を受けている船の数に対するパターン
        // １機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle},
        },
        // ２機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
        },
        // ３機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
        },
       // ４機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
        },
        // ５機からの場合
        new SHIP_PART_TYPE[][]{
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left},
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail},
        }
    };

    private Ship m_owner;
    /// <summary>
    /// Maps each enemy ship index to its rank in the z ordering; filled by Calc.
    /// </summary>
    private Dictionary<int, int> m_pattern_dict;
    /// <summary>
    /// Maps each enemy ship index to the position given when it was added; only its z is used.
    /// </summary>
    private Dictionary<int, Vector3> m_enemy_dict;
    /// <summary>
    /// インスタンス
    /// </summary>
    public ShipClashPattern(Ship owner)
    {
        m_owner = owner;
        m_enemy_dict = new Dictionary<int, Vector3>(5);
        m_pattern_dict = new Dictionary<int, int>(5);
    }

    /// <summary>
    /// クリア
    /// </summary>
    public void Clear()
    {
        m_enemy_dict.Clear();
        m_pattern_dict.Clear();
    }

    /// <summary>
    /// 敵の船を追加
    /// </summary>
    public void AddEnemy(int en_ship_index, Vector3 en_ship_pos)
    {
        // Dictionary.Add throws if the same enemy index is added twice before Clear.
        m_enemy_dict.Add(en_ship_index, en_ship_pos);
    }

    /// <summary>
    /// 計算
    /// </summary>
    public void Calc()
    {
        if (m_enemy_dict.Count < 1) return;
        // When the owner is not a ship, no ranks are made, so every lookup falls back to the ship
        // position.
        if (!m_owner.IsShip()) return;

        int counter = 0;

        // Example: enemies at z 10, 4 and -2 get ranks 0, 1 and 2. The sorted list is copied
        // before any rank is written.
        foreach (var enemy in m_enemy_dict.OrderByDescending(n => n.Value.z).ToList())
        {
            m_pattern_dict.Add(enemy.Key, counter);
            counter++;
        }
    }

    /// <summary>
    /// ポジションを取得
    /// </summary>
    public Vector3 GetClashPostion(int en_ship_index)
    {
        if (m_pattern_dict.Count < 1)
        {
            return m_owner.GetShipPosition();
        }
        // max is the attacker count minus one and picks the table row. Looking up an index that
        // Calc never ranked throws KeyNotFoundException.
        int max = m_pattern_dict.Count - 1;
        int pat_index = m_pattern_dict[en_ship_index];

        var patterns = m_owner.GetShipType() != BTL_SHIP_TYPE.MOTHER
            ? CLASH_PATTERN
            : CLASH_PATTERN_MOTHER;

        var pat = patterns[max][pat_index];
        return m_owner.GetPartPosition(pat);
    }
}
