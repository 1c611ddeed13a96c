/*
 * While the flag is set, Update moves every playing state of the listed animations forward each
 * frame by BtlFunc.GetFrameTimeConst() times its speed. A non-looping state that passes its end,
 * or reaches 0 when reversed, is stopped and reset to time 0. CalcAnimationList fills the list
 * from all child Animation components, inactive ones included. Start replaces the list with an
 * empty one.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// アニメーションの再生速度を超スローにしてしまうクラス
/// ※　通常は使わないので、回収せずしまっておく。
/// </summary>
public class AnimationTimeScale : MonoBehaviour {
	// アニメーションのリスト
	public List<Animation> m_anim_list;

	// 超スロー再生流orz
	private bool m_flag = false;

	public void SetFlag(bool flag)
	{
		m_flag = flag;
	}

	// アニメーション一覧を作成
	public void CalcAnimationList()
	{
		m_anim_list.Clear();
		m_anim_list.AddRange( gameObject.GetComponentsInChildren<Animation>(true) );
	}


	// Use this for initialization
	void Awake()
	{
	}

	void Start ()
	{
		m_anim_list = new List<Animation>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( !m_flag )
		{
			return;
		}

		// アニメーションのスピードを減少させる
		foreach( Animation clip in m_anim_list )
		{
			if( clip == null )
			{
				continue;
			}

			foreach( AnimationState state in clip )
			{
				if( !clip.IsPlaying( state.name ) )
				{
					continue;
				}

				// 本来の速度で一週のアニメーションとする。
				state.time += BtlFunc.GetFrameTimeConst() * state.speed;

				bool bEndFlag = false;
				if ( state.speed > 0) {
					//再生開始までは時短
					if (state.time > state.length) {
						bEndFlag = true;
					}
				} else {
					// 巻き戻し時も時短
					if (state.time <= 0) {
						bEndFlag = true;
					}
				}
				
				// ループしないアニメーションは、時間を制限する
				if (bEndFlag == true &&
					state.wrapMode != WrapMode.Loop) {
					clip.Stop(state.name);
					state.time = 0;
				}
			}
		}
	}
}
