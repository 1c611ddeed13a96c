/*
 * Keeps one singleton pool per concrete subclass, holding a list of instantiated copies of each
 * m_pool_data prefab under that entry's array index. A subclass fills m_pool_data and calls
 * LoadPoolObject, which creates prepare_count inactive copies per entry. GetPooledObject then
 * hands out an inactive copy, or grows the list up to max_count, and Relase or RelaseAll
 * deactivate copies so they can be handed out again. While the component is enabled and
 * m_reflesh_interval is positive, one coroutine per entry periodically destroys inactive copies
 * beyond prepare_count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExtensionMethods;

/// <summary>
/// オブジェクトプールの基底クラス.
/// 継承して、LoadPoolObject()で管理する定義データを作成して登録する。
/// </summary>
/// <typeparam name="Type">ゲームオブジェクトをアタッチしているクラス</typeparam>
public class ObjectPoolBase<Type> : MonoBehaviour
	where Type : MonoBehaviour
{
	private static Type	s_Instance;
	public static Type	Instance
	{
		get{return s_Instance;}
	}
		
	//Unityで設定する為のもの.ゲームオブジェクトの定義配列.
	[SerializeField]protected PoolData[]		m_pool_data;
	//Unityで設定する為のもの.プール内のゲームオブジェクトをリフレッシュする時間.
	[SerializeField]protected float				m_reflesh_interval;
	//１件をPoolData定義データで定義して、プール化するゲームオブジェクトの数だけ用意する.
	protected Dictionary< int, List<GameObject> >  pool_obj;   

	#region MonoBehaviour
	private void Awake() 
	{
		if( Instance != null )
		{
			Destroy( this.gameObject );
			return;
		}

		s_Instance = this as Type;

		// The cast gives null when this component is not of type Type, so such an object is
		// destroyed and s_Instance stays null.
		if( Instance == null )
		{
			Destroy( this.gameObject );
			return;
		}

		OnSingletonAwake();
	}
	#endregion

	/// <summary>
	/// ObjectPool定義データをもとにオブジェクト生成.
	/// </summary>
	public virtual void LoadPoolObject()
	{
	    // Keys are indices into m_pool_data, so GetPooledObject(index) and Relase(index) must use
	    // the same numbering.
	    pool_obj = new Dictionary<int, List<GameObject>>( m_pool_data.Length );
	    
		//PoolDataの数だけループ 
		for( int i = 0; i < m_pool_data.Length; ++i )
		{
			//ゲームオブジェクト.
			GameObject	go         = m_pool_data[i].prefab;
			//初期生成数.
			int			prepareCount = m_pool_data[i].prepare_count;
			//最大生成数.
			int			maxCount     = m_pool_data[i].max_count;

			// Listの大きさに予めMaxCountを指定しておく
			List<GameObject> list = new List<GameObject>( maxCount );

			for( int j = 0; j < prepareCount; ++j )
			{
				// 指定したゲームオブジェクトを生成
	    		GameObject obj = Instantiate( go ) as GameObject;
	    		// Copies sit under the pool with a reset local transform and start inactive, which
	    		// marks them as free for GetPooledObject.
	    		obj.transform.parent        = this.transform;
	    		obj.transform.localPosition = Vector3.zero; 
				obj.transform.localRotation = Quaternion.identity;
				obj.transform.localScale    = Vector3.one;
				obj.SetActive( false );

				// Listに追加
				list.Add(obj);
			}

			// 生成したListを紐づけておく
			pool_obj.Add(i, list);
		}
	}
	
	/// <summary>
	/// 外部に利用可能なゲームオブジェクトを探して返す
	/// </summary>
	/// <returns>利用可能なゲームオブジェクト. 無ければnull</returns>
	public virtual GameObject GetPooledObject()
	{
		return GetPooledObject( 0 );
	}

	/// <summary>
	/// 外部に利用可能なゲームオブジェクトをIndexを指定して探して返す
	/// </summary>
	/// <returns>利用可能なゲームオブジェクト. 無ければnull</returns>
	public virtual GameObject GetPooledObject( int index )
	{
		List<GameObject> list = pool_obj[index];

		// 非アクティブのやつを使いまわす
		foreach( GameObject obj in list )
		{
			// activeSelf is the only in-use flag: a copy is free exactly when it is inactive, so
			// callers return one by deactivating it. A reused copy is activated as it was left,
			// without resetting its transform.
			if( obj.activeSelf == false )
			{
				obj.SetActive( true );
				return obj;
			}
		}

		GameObject go = m_pool_data[index].prefab;
		int maxCount  = m_pool_data[index].max_count;

		// Grows only while below max_count; e.g. with max_count 20 and all 20 copies active, null
		// is returned.
		if( list.Count < maxCount )
		{
		    GameObject obj = Instantiate( go ) as GameObject;
			obj.transform.parent        = this.transform;
	    	obj.transform.localPosition = Vector3.zero; 
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale    = Vector3.one;
			obj.SetActive(true);
			list.Add(obj);
		
			return obj;
		}
		return null;
	}
	
	/// <summary>
	/// 解放する.
	/// </summary>
	public virtual void Relase( int index )
	{
		foreach(GameObject obj in pool_obj[index] )
		{
			obj.SetActive( false );
		}
	}
	
	/// <summary>
	/// 全てを解放する.
	/// </summary>
	public virtual void RelaseAll()
	{
		foreach( List<GameObject> obj_list in pool_obj.Values )
		{
			foreach(GameObject obj in obj_list )
				obj.SetActive( false );
		}
	}

	/// <summary>
	/// インスタンス成功後の処理
	/// </summary>
	protected virtual void OnSingletonAwake()
	{}

	#region MonoBehaviour
	protected virtual void OnEnable()
	{
		// A zero or negative interval turns the periodic cleanup off; OnDisable stops it and a
		// later OnEnable starts it again.
		if( m_reflesh_interval > 0f )
		{
			RefleshAll();
		}
	}

	protected virtual void OnDisable()
	{
		StopAllCoroutines();
	}
	#endregion

	/// <summary>
	/// 不要なデータを削除する処理　開始
	/// </summary>
	protected virtual void RefleshAll()
	{
		for( int i = 0; i < m_pool_data.Length; ++i )
		{
			int prepareCount = m_pool_data[i].prepare_count;
			StartCoroutine( Reflesh( i, prepareCount ) );
		}
	}

	/// <summary>
	/// 不要なデータを削除する処理
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="prepareCount">残したいデータ数</param>
	protected virtual IEnumerator Reflesh( int index, int prepareCount )
	{
		// m_reflesh_intervalで設定してるInterval毎に実行
		while(true)
		{
			// Runs once immediately, then once per interval until the coroutine is stopped.
			RemoveObject( index, prepareCount );
			yield return new WaitForSeconds( m_reflesh_interval );
		}
	}

	/// <summary>
	/// 使われていないオブジェクトを削除する処理
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="threshold">残しておくオブジェクト数</param>
	protected virtual void RemoveObject( int index, int threshold )
	{
		if( pool_obj.IsAny() )
		{
			List<GameObject> obj_list = pool_obj[index];
			if( obj_list.IsAny() && obj_list.Count > threshold )
			{
					// Count is how many copies exceed the threshold; e.g. 10 copies with threshold
					// 3 gives 7. Scanning from the end, active copies are skipped and inactive
					// ones destroyed until 7 are gone, so if fewer are inactive the list stays
					// above the threshold.
					int Count = obj_list.Count - threshold;
				for( int i = obj_list.Count - 1; i >= 0; --i )
				{
						//プールする最大数と現在数が同じなら抜ける
						if( Count == 0 )    break;
						GameObject obj = obj_list[i];
						if( obj.activeSelf ) continue;
										
						obj_list.RemoveAt( i );
						Destroy(obj);
					Count--;
				}
			}
		}
	}
	/// <summary>
	/// プレイヤー番号と艦船No ではなくて下記場合にして返すIndex
	/// プレイヤー : 艦船数の内数
	/// エネミー   : 艦船数＋下記の数の内数 
	/// </summary>	
	public static int GetPoolIndex( int pl_idx, int ship_idx ) 
	{
		int index = 0;

	    // For pl_idx above 0 the index is offset by the previous player's ship count; e.g. if
	    // player 0 has 5 ships, pl_idx 1 with ship_idx 2 gives 7. For pl_idx 0 it is ship_idx
	    // itself.
	    if( pl_idx > 0 )
		{
		  index = BtlMain.GetBtlMain().m_player[ pl_idx -1 ].m_start_data.ship_data.Length + ship_idx;
		}
		else
		{
		  index = ship_idx;
		}
		
		return index;
	}
} // ObjectPoolBase
