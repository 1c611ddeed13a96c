/*
 * Holds, per ship, the SimpleAI agent components and the path finder that ship uses, and looks
 * them up by player and ship index; the manager is marked obsolete in favour of PathAgentPool.
 */
using UnityEngine;

public class PathAgent : MonoBehaviour
{
	public int m_pl_idx;
	public int m_ship_idx;

	public PathAgentComponent			m_path_agent;			//SimpleAI
	public SteeringAgentComponent		m_steering_agent;		//SimpleAI
	public NavigationAgentComponent		m_navigation_agent;		//SimpleAI

	public Interaction_PathFinder		m_path_finder;			//ユーザー
}

/// <summary>
/// パスエージェントの管理クラス.
/// 艦船がパスエージェントを使用する時は,インスタンスを作成して管理する.
/// </summary>
[System.Obsolete( "PathAgentPoolを使用するため不要になるクラスです." )]
public class PathAgentManager : MonoBehaviour
{
	public PathAgent[]		m_agent;						//パスエージェント

	#region API

	//プレイヤー番号、艦船インデックスでパスエージェントの取得
	public PathAgent GetPathAgent( int pl_idx, int ship_idx )
	{
		// Linear scan for the first agent matching both indices; on no match it logs, triggers a
		// debug break and returns null.
		for( int i=0; i < m_agent.Length; i++ )
		{
			PathAgent agnet = m_agent[ i ];
			if( agnet.m_pl_idx == pl_idx && agnet.m_ship_idx == ship_idx )
			{
				return agnet;
			}
		}

		BtlFunc.DEBUG_LOG( "PathAgentManager.GetPathAgent is error. pl_idx or ship_idx is illegal. pl_idx : " + pl_idx + " ship_idx:" + ship_idx );
		BtlFunc.DEBUG_BREAK();
		return null;
	}


	public void Load()
	{
		for( int i=0; i < m_agent.Length; i++ )
		{
			m_agent[ i ].m_path_finder.Load();
		}
	}

	//初期化処理
	public void Init( int pl_idx , int index )
	{
		for( int i=0; i < m_agent.Length; i++ )
		{
			// Every agent's path finder receives the same pl_idx and index.
			m_agent[ i ].m_path_finder.Init( pl_idx , index );
		}
	}

	#endregion
}
