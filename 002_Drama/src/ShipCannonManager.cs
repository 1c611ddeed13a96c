/*
 * Creates a ship's cannons and groups them by cannon ID. Load adds a ShipCannon component to each
 * usable node, then adds one ShipCannonOperator per distinct ID to the owner ship, and the later
 * methods pass calls on to those operators. Load must run before Init, Exec or any other method,
 * since they all walk m_cannon_kinds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShipCannonManager : MonoBehaviour {

	private Ship						m_owner;			// 船データ 
	private ShipCannonOperator[] 		m_cannon_kinds;		// 大砲群


	public ShipCannonOperator[] Operator { get { return m_cannon_kinds; } }

	// 砲台読み込み
	public void Load (Ship owner, int[] cannon_id, Transform[] nodes) {
		m_owner = owner;

		var list = new List <ShipCannon>( cannon_id.Length );

        // IDs and nodes are matched by index. Slots past the node array, IDs of -1 or less, and
        // null nodes are skipped, and each cannon keeps its original slot index i.
        for ( int i = 0; i < cannon_id.Length; i ++ ) {
            if ( nodes.Length <= i ) { continue; }

            int id = cannon_id[i];
            // 砲台無し
            if ( id <= -1 ) { continue; }

            Transform node = nodes[i];
            if ( node == null ) { continue; }

            ShipCannon cannon = nodes[i].gameObject.AddComponent<ShipCannon>();

			BtlPlayer my_pl		= m_owner.m_my_player;
			BtlPlayer en_pl		= m_owner.m_en_player;
            // Every cannon uses the owner ship's level rather than a level of its own.
            cannon.Load ( my_pl, en_pl, id, owner.m_level, m_owner.m_pl_idx, m_owner.m_index, i );
            list.Add ( cannon );
        }



        // IDの種類数分、大砲操作クラスを作成し、その中に実体を登録する
        var cannon_kind = new HashSet<int>();
        // The HashSet keeps each ID once; for example, cannon IDs 3, 3 and 5 give two operators.
        foreach ( int id in list.Select( n => n.CannonID ) ) {
            // 無しはパス
            if ( id <= -1 ) {	continue; 	}

            cannon_kind.Add ( id );
        }
		m_cannon_kinds = new ShipCannonOperator[cannon_kind.Count];

        int operator_idx = 0;
        // Operators follow the HashSet's enumeration order, not slot order, and the index used by
        // FireCannons, ChangeTransform and GetCannonTimerRatio refers to that order.
        foreach ( int id in cannon_kind ) {

            // 指定したIDのクラスを列挙
            ShipCannon[] cl = list.Where( n => n.CannonID == id ).ToArray();

            // 砲台セットクラスに追加
            m_cannon_kinds[operator_idx] = m_owner.gameObject.AddComponent<ShipCannonOperator>();
            m_cannon_kinds[operator_idx].Load( m_owner, cl, id, owner.m_level );
            operator_idx ++;
        }
	}


	public void Init () {
		foreach ( var cannon_kind in m_cannon_kinds ) {
			cannon_kind.Init ();
		}
	}
	
	// 演算
	public void Exec () {
		foreach ( var cannon_kind in m_cannon_kinds ) {
			cannon_kind.Exec ();
		}
	}


	/// <summary>
	/// Resetting only reruns each operator's Init; it does not rebuild the cannons.
	/// </summary>
	public void ResetData () {
		Init ();
	}



    /// <summary>
    /// This index is not range-checked, so an out-of-range value throws, unlike in FireCannons.
    /// </summary>
    public void ChangeTransform ( int index, Transform[] change_to ) {
        m_cannon_kinds[index].ChangeTransform ( change_to );
    }


	public void FireCannons ( int index, Vector3 tgt_pos, Ship enemy_ship ) {
        // An out-of-range index returns silently without firing.
        if ( index < 0 || index >= m_cannon_kinds.Length ) { return; }
		m_cannon_kinds[index].FireCannons( index, tgt_pos, enemy_ship );
	}

	/// <summary>
	/// Sums the remaining shots across every operator.
	/// </summary>
	public int GetShotRemain() {
		int ret = 0;

		foreach ( var cannon_kind in m_cannon_kinds ) {
			ret += cannon_kind.ShotRemain;
		}
		
		return ret;
	}

	public void RecoverCannon(int add) {
		foreach ( var cannon_kind in m_cannon_kinds ) {
			cannon_kind.RecoverShot( add );
		}
	}

    /// <summary>
    /// This index is not range-checked, so an out-of-range value throws.
    /// </summary>
    public float GetCannonTimerRatio ( int index ) {
        return m_cannon_kinds[index].ReloadTimeRatio;
    }

	public void ShowAttackRange () {
		foreach ( var cannon_kind in m_cannon_kinds ) {
			cannon_kind.ShowAttackRange();
		}
	}
}
