/*
 * Pools the parts used by the edit scene. Objects are keyed by EditPartsType cast to int, and
 * static wrappers call the singleton instance. Releasing deactivates the pooled objects, moves
 * them back under the pool and resets them to the origin instead of destroying them. Load fills
 * the pool only when an instance exists.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 編集用パーツのオブジェクトプール
 * Simを参照すれば良いので,部品のみのプールでチープに
 */
public class EditPartsPool : ObjectPoolBase<EditPartsPool>
{


	public override void RelaseAll()
	{
		foreach( List<GameObject> list in pool_obj.Values )
		{
			foreach( GameObject go in list )
			{
				go.SetActive( false );
				go.transform.parent = transform;
				go.transform.position = Vector3.zero;
			}
		}
	}


	public override void Relase( int index )
	{
		foreach( GameObject go in pool_obj[ index ] )
		{
			go.SetActive( false );
			go.transform.parent = transform;
			go.transform.position = Vector3.zero;
		}
	}


	public static void Load()
	{
		if( Instance != null )
		{
			Instance.LoadPoolObject();
		}
	}


	public static GameObject GetParts( EditPartsType type )
	{
		return Instance.GetPooledObject( (int)type );
	}


	public static void Relase( EditPartsType type )
	{
		Instance.Relase( (int)type );
	}
	
	
	public static void Relase()
	{
		Instance.RelaseAll();
	}
}
