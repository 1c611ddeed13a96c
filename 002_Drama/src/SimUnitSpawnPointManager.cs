/*
 * Hands out spawn positions for sim characters from standing nodes and walking courses; the
 * defaults are always available, and more are added for each landmark the user holds. Awake
 * creates the lists. Initialize must then fill and shuffle them and create one iterator per list,
 * and each SpawnCharaRandomPoint call uses up one entry, alternating between standing and walking
 * while both kinds remain. When both iterators are used up, spawning returns null, so
 * GetValidNodeCount gives the number of characters that can be placed after Initialize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 移動可能なキャラが立ち止まる座標や、通り道を解放条件とともに管理するクラスです
/// </summary>
public class SimUnitSpawnPointManager : MonoBehaviour
{
	/// <summary>
	/// 解放済みルートをならべたクラスです
	/// </summary>
	[System.Serializable]
	public class Cource
	{
		public Transform[] nodes;	///< ルートの順序
		
		/// <summary>
		/// Set by GetRandDest so that GetNextDest carries on along the course from the spawn node.
		/// </summary>
		private int crnt_index = 0;
		
		/// <summary>
		/// このルート上の適当なTransformを返します
		/// </summary>
		/// <returns>目的地Transform</returns>
		public Transform GetRandDest()
		{
			if( nodes.Length == 0 )
			{
				// ノードが指定されていないルートでもゲームが止まらないようにnullを返す
				return null;
			}
			
			int index = Random.Range( 0, nodes.Length );
			crnt_index = index;
			return nodes[ index ];
		}
		
		/// <summary>
		/// 現在位置より先にある座標を返します。終端を超えたらループして戻ってきます。
		/// </summary>
		/// <returns></returns>
		public Transform GetNextDest()
		{
			// With 3 nodes and crnt_index 2, this becomes 3, which wraps back to 0.
			crnt_index++;
			if( nodes.Length <= crnt_index )
			{
				crnt_index = 0;
			}
			
			return nodes[ crnt_index ];
		}
	}
	
	/// <summary>
	/// 解放条件にあたるランドマークと、解放される座標の組
	/// ここに登録したものはランドマーク解放時に登録されます
	/// </summary>
	[System.Serializable]
	public class NodeSet
	{
		public int landmarkId;						///< 解放条件となるランドマーク
		public Transform[] stableNodes;				///< ランドマークが解放された時に直立スポーンできるようになるノード
		public Cource[] cources;					///< ランドマークが解放された時に通り道として使えるようになるノード
	}
	
	[SerializeField] private Transform[] defaultStableNodes;	///< 最初から使える直立スポーン用ノード（inspectorで登録可能）
	[SerializeField] private Cource[] defaultCources;			///< 最初から使える通り道(inspectorで登録可能)
	[SerializeField] private NodeSet[] releaseByLandmark;		///< 解放条件となるランドマークと、登録される座標（inspectorで登録可能）
	
	private List<Transform>			m_valid_stable_nodes;	///< 解放済み直立可能座標一覧
	private List<Cource>			m_valid_cources;		///< 解放済み通り道一覧
	private IEnumerator<Transform>	m_itr_stable_nodes;		///< スポーンさせるためのイテレータ（直立のみ）
	private IEnumerator<Cource>		m_itr_cources;			///< スポーンさせるためのイテレータ（通り道のみ）
	private bool					m_select_from_stable_node;	///< スポーンさせるときに直立かどうか
	
	void Awake()
	{
		m_valid_stable_nodes = new List<Transform>();
		m_valid_cources = new List<Cource>();
	}
	
	/// <summary>
	/// 初回生成時に呼ばれる関数です
	/// </summary>
	public void Initialize()
	{
		// Clearing lets Initialize run again; the old iterators are replaced at the end.
		m_valid_stable_nodes.Clear();
		m_valid_cources.Clear();
		
		m_valid_stable_nodes.AddRange( defaultStableNodes );
		m_valid_cources.AddRange( defaultCources );
		
		
		foreach( KeyValuePair<long, SvLandmarkAllData> item in UserDataManager.Landmarks )
		{
			foreach( NodeSet nodeset in releaseByLandmark )
			{
				if( nodeset.landmarkId == item.Value.landmark_id )
				{
					// 解放対象のランドマークに設定されている直立ノードを解放
					m_valid_stable_nodes.AddRange( nodeset.stableNodes );
					
					// 解放対象のランドマークに設定されている通り道を解放
					foreach( Cource cource in nodeset.cources )
					{
						// Only courses released by a landmark are filtered by length; the default
						// courses are added as they are.
						if( 2 <= cource.nodes.Length )
						{
							// 最低でもスタート地点とゴール地点は必要ですね
							m_valid_cources.Add( cource );
						}
					}
				}
			}
		}
		
		// シャッフルして先頭から取り出す
		Random.seed = System.DateTime.Now.Second;
		
		// Ordering by a random key drawn once per element acts as the shuffle.
		m_valid_cources = m_valid_cources.OrderBy( c => Random.value ).ToList();
		
		m_valid_stable_nodes = m_valid_stable_nodes.OrderBy( n => Random.value ).ToList();
		
		// Each node and course is handed out at most once until Initialize runs again.
		m_itr_stable_nodes = m_valid_stable_nodes.GetEnumerator();
		m_itr_cources = m_valid_cources.GetEnumerator();
		m_select_from_stable_node = true;
	}
	
	/// <summary>
	/// 今配置されてるノード数をかえします
	/// </summary>
	/// <returns></returns>
	public int GetValidNodeCount()
	{
		// Each course counts as one here, because it supplies only one spawn.
		return m_valid_cources.Count + m_valid_stable_nodes.Count;
	}
	
	/// <summary>
	/// 解放済みの座標の中からランダムに一つ返します。
	/// 目的地はこの関数の戻り値を参照してください。
	/// 通り道として返した物はchara.SetCourceを呼ばなくても連鎖されます
	/// </summary>
	/// <param name="chara"></param>
	/// <returns>配置する座標</returns>
	public Transform SpawnCharaRandomPoint( SimCharaManager.Party chara )
	{
		bool is_stable_node = true;
		
		Transform ret = null;
		
		// 直立と歩行を交互に配置することでキャラバランスを維持する
		// 直立と歩行どちらもある場合、一番最後に配置したのが直立だったら歩行を優先し
		// 一番最後に配置したのが歩行だったら直立を優先します
		if( m_select_from_stable_node )
		{
			// With 2 standing nodes and 1 course, successive calls give standing, course,
			// standing, and then null once both iterators are used up.
			if( m_itr_stable_nodes.MoveNext() )
			{
				ret = m_itr_stable_nodes.Current;
				is_stable_node = true;
			}
			else if( m_itr_cources.MoveNext() )
			{
				ret = m_itr_cources.Current.GetRandDest();
				is_stable_node = false;
			}
		}
		else
		{
			if( m_itr_cources.MoveNext() )
			{
				ret = m_itr_cources.Current.GetRandDest();
				is_stable_node = false;
			}
			else if( m_itr_stable_nodes.MoveNext() )
			{
				ret = m_itr_stable_nodes.Current;
				is_stable_node = true;
			}
		}
		
		// 次は逆の方を優先する
		m_select_from_stable_node = !m_select_from_stable_node;
		
		// こちらに登録している座標よりcharaを生成する数が多かった場合に地面に潜ることを防ぐ
		if( ret == null )
		{
			// A course with no nodes also ends up here, because GetRandDest returns null for it.
			Debug.LogError( "キャラ生成最大数よりキャラ配置ノード数が少なくて置く場所が足りない" );
			return null;
		}
		
		// 歩行用の座標だったら通り道をセットする
		if( !is_stable_node )
		{
			// Current is still the course whose node was just chosen, so the character carries on
			// from that node.
			chara.SetCource( m_itr_cources.Current );
		}
		
		return ret;
	}
}
