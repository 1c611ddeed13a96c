/*
 * Holds paired lists of tags and times for one named animation event, and finds a time by matching
 * one typed field of a tag. Each lookup scans m_tag in order and returns the m_time entry at the
 * same index for the first match, so m_time must be at least as long as m_tag. When no tag
 * matches, the result is 0.
 */
using UnityEngine;
using System.Collections.Generic;

// アニメーション内のタグ種類。型で判別できるように。
[System.Serializable]
public class AnimationEventParameter
{
	public int intParameter;
	public string stringParameter;
	public float floatParameter;
}

public class AnimationEventContainer : MonoBehaviour {

	public string functionName;

	public List<AnimationEventParameter> m_tag;

	public List<float> m_time;

	/// <summary>
	/// int型のタグから、絶対時間を取得
	/// </summary>
	/// <param name="tag"></param>
	/// <returns></returns>
	public float GetEventFrame_Int( int tag )
	{
		for( int i=0 ; i<m_tag.Count ; ++i )
		{
			if( m_tag[i].intParameter == tag )
			{
				return m_time[i];
			}
		}

		return 0.0f;
	}

	/// <summary>
	/// string型のタグから、絶対時間を取得
	/// </summary>
	/// <param name="tag"></param>
	/// <returns></returns>
	public float GetEventFrame_String( string tag )
	{
		for( int i=0 ; i<m_tag.Count ; ++i )
		{
			if( m_tag[i].stringParameter == tag )
			{
				return m_time[i];
			}
		}

		return 0.0f;
	}

	/// <summary>
	/// float型のタグから、絶対時間を取得
	/// </summary>
	/// <param name="tag"></param>
	/// <returns></returns>
	public float GetEventFrame_Float( float tag )
	{
		for( int i=0 ; i<m_tag.Count ; ++i )
		{
			// Floats are compared exactly, so 0.1f matches only a stored 0.1f and never a value
			// merely close to it.
			if( m_tag[i].floatParameter == tag )
			{
				return m_time[i];
			}
		}

		return 0.0f;
	}
}
