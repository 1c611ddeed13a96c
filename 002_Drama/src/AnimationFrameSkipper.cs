/*
 * Jumps a set of registered Animation components to a time looked up from AnimationEventContainer
 * tags on the same object. Awake registers this object's own animation, and Start picks containers
 * by their functionName. FrameSkipFrom, PlayFrom and Update only record a pending time and set
 * m_is_update. LateUpdate then writes that time into every registered AnimationState and clears
 * the flag. When a FrameSkipTo_FromEnd container exists, the main clip is held at its end, and
 * once its time reaches its length Update sends every state back to the time tagged 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アニメーションをスキップさせる
/// </summary>
public class AnimationFrameSkipper : MonoBehaviour {
	// 特殊で映像を巻き戻せるタグ。
	public const string SKIPTO_FROMEND = "FrameSkipTo_FromEnd";

	/// <summary>
	/// Kept in step with m_animation: each entry is the state of that animation's default clip at
	/// registration.
	/// </summary>
	private List<AnimationState>	m_state = new List<AnimationState>();
	private List<Animation>			m_animation = new List<Animation>();

	AnimationEventContainer m_event_frameSkipFrom;
	AnimationEventContainer m_event_frameSkipTo;
	AnimationEventContainer m_event_frameSkipTo_FromEnd;

	Animation m_main_anim;
	AnimationState m_main_anim_state;

	bool m_is_update = false;
	float m_frame_time = 0;

	// Use this for initialization
	void Awake () {
		if( animation != null &&
			animation.clip != null )
		{
			m_main_anim = animation;
			m_main_anim_state = m_main_anim[ animation.clip.name ];
		}

		AddAnimation( animation );
	}

	/// <summary>
	/// アニメーションの登録を解除
	/// </summary>
	public void ClearAnimation()
	{
		m_state.Clear();
		m_animation.Clear();
	}

	/// <summary>
	/// アニメーションの登録
	/// </summary>
	/// <param name="animations"></param>
	public void AddAnimation( Animation[] animations )
	{
		foreach( var anim in animations )
		{
			// Animations already registered are skipped so no state is added twice; unlike the
			// single-animation overload, speed, time and culling type are left as they are.
			if( m_animation.Contains( anim ) ) continue;

			m_state.Add( anim[ anim.clip.name ] );
			m_animation.Add( anim );
		}
	}

	/// <summary>
	/// アニメーションの登録
	/// </summary>
	/// <param name="anim"></param>
	public void AddAnimation( Animation anim )
	{
		// A missing animation or clip is ignored, so Awake on an object with no Animation
		// registers nothing.
		if( anim == null ) return;
		if( anim.clip == null ) return;

		AnimationState state = anim[ anim.clip.name ];

		state.speed = 1.0f;
		state.time = 0.0f;

		m_state.Add( state );
		// AlwaysAnimate keeps the clip advancing even when the object is not rendered.
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
		m_animation.Add( anim );
	}


	public void Play()
	{
		foreach( var anim in m_animation )
		{
			anim.Play();
		}
	}


	// Use this for initialization
	void Start () {
		var list = GetComponents<AnimationEventContainer>();
		foreach( var param in list )
		{
			if( param.functionName == "FrameSkipFrom" )
			{
				m_event_frameSkipFrom = param;

				m_is_update = false;
			}
			else if( param.functionName == "FrameSkipTo" )
			{
				m_event_frameSkipTo = param;
			}
			else if( param.functionName == SKIPTO_FROMEND )
			{
				// Only the first FromEnd container is kept; any later one is skipped.
				if( m_event_frameSkipTo_FromEnd != null ) continue;

				m_event_frameSkipTo_FromEnd = param;

				// メインアニメーションがあるなら、終端で止めたまま時間を進める
				if( m_main_anim != null )
				{
					// ClampForever holds the last frame while time keeps growing past the length,
					// which the length <= time test in Update relies on.
					m_main_anim.wrapMode = WrapMode.ClampForever;
				}
			}
		}
	}

	/// <summary>
	/// 指定フレームまで飛ばす
	/// </summary>
	/// <param name="tag">Frame.</param>
	public void FrameSkipFrom( int tag )
	{
		// Both the FrameSkipFrom and FrameSkipTo containers must exist, since the target time is
		// read from FrameSkipTo.
		if( m_event_frameSkipFrom == null ||
			m_event_frameSkipTo == null )
		{
			return;
		}

		if (m_state == null) {
			return;
		}

		PlayFrom( tag );
	}

	/// <summary>
	/// 現状は意味のない機能。
	/// </summary>
	/// <param name="tag">Frame.</param>
	public void FrameSkipTo( int tag )
	{
	}

	/// <summary>
	/// 現状は何もしない。終端からの継続再生はUpdateで処理する。
	/// </summary>
	/// <param name="hoge">Frame.</param>
	public void FrameSkipTo_FromEnd(int hoge)
	{
	}


	/// <summary>
	/// 指定地点に飛ばす
	/// </summary>
	/// <param name="tag"></param>
	public void PlayFrom( int tag )
	{
		float time = m_event_frameSkipTo.GetEventFrame_Int( tag );

		PlayFrom( time );
	}

	/// <summary>
	/// 指定地点に飛ばす
	/// </summary>
	/// <param name="time"></param>
	public void PlayFrom( float time )
	{
		// GetEventFrame_Int also returns 0 for an unknown tag, so an unmatched tag and a jump to
		// the very start are both ignored.
		if ( time > 0 ) {

			m_is_update = true;
			m_frame_time = time;
		}
	}


	void Update()
	{
		if( m_event_frameSkipTo_FromEnd != null &&
			m_main_anim_state != null &&
			m_main_anim_state.length <= m_main_anim_state.time )
		{
			// Example: with a main clip 10 s long and tag 0 at 4 s, once time reaches 10 the 4 s
			// jump is queued, and LateUpdate sets all states to 4 so playback resumes there.
			PlayFrom( m_event_frameSkipTo_FromEnd.GetEventFrame_Int( 0 ) );
		}
	}


	void LateUpdate()
	{
		// アニメーションは、Update時に、アニメーションの状態が、アニメーションでの処理が果たされる。
		// 自前でそれを指定できるのは、LateUpdate時と考える。

		
		if( m_is_update )
		{
			foreach( var state in m_state )
			{
				state.time = m_frame_time;
			}

			m_is_update = false;
		}
	}
}
