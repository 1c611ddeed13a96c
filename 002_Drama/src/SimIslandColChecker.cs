using UnityEngine;

/// <summary>
/// Keeps the first instance as the static Instance, while later copies destroy their object. It
/// answers whether a ship is on the island, either from its child colliders' trigger lists or from
/// bounding-box overlap.
/// </summary>
public class SimIslandColChecker: MonoBehaviour { 

	[SerializeField]
	SimIslandColCheckerChild[]				col_children;
	public static SimIslandColChecker 		Instance
	{
		get
		{
			return instance;
		}
	}

	static SimIslandColChecker				instance;

	//=========================================================================
	// インスタンス取得
	// static以外でも公開するよ
	//=========================================================================
	void Awake()
	{
		//重複していたら自分に削除を命じるよ
		if( instance == null )	{ instance = this; }
		else					{ Destroy( gameObject ); }
	}

	public bool IsOnIsland(SimShip ship) 
	{
		for(int i = 0; i < col_children.Length; i++) 
		{
			if(col_children[i].LandShipList.Contains(ship))
			{				
				return true;
			}
		}

		return false;
	}

	public bool IsContainChildrenBounds(SimShip ship)
	{
		for(int i = 0; i < col_children.Length; i++) 
		{
			// Compares world-space axis-aligned bounds, so it can report overlap where the shapes
			// themselves don't touch; it does not depend on trigger events.
			if ( col_children[i].collider.bounds.Intersects( ship.m_ship_box_colli.bounds ) )
			{
				return true;
			}
		}

		return false;
	}
}
