/*
 * Shows up to two range circles around a point: Show first hides every circle, lifts the point 5
 * units on y, then sizes and enables the outer and inner circle for each range above zero.
 */
using UnityEngine;

public class AttackRangeCircle : MonoBehaviour
{
	private enum CircleType
	{
		Outer,
		Inner,
		Max
	}

	public GameObject[] m_circles;

	public void Show( Vector3 pos, float outer_range, float inner_range )
	{
		if( m_circles != null && 2 <= m_circles.Length )
		{
			Hide();

			pos.y += 5f;
			transform.position = pos;

			if( 0f < outer_range )
			{
				// Scale is the diameter, so an outer range of 4 gives a uniform scale of 8.
				m_circles[ ( int )CircleType.Outer ].transform.localScale = Vector3.one * ( outer_range * 2 );
				m_circles[ ( int )CircleType.Outer ].SetActive( true );
			}

			if( 0f < inner_range )
			{
				m_circles[ ( int )CircleType.Inner ].transform.localScale = Vector3.one * ( inner_range * 2 );
				m_circles[ ( int )CircleType.Inner ].SetActive( true );
			}
		}
	}

	public void Hide()
	{
		if( m_circles != null )
		{
			foreach( GameObject go in m_circles )
			{
				go.SetActive( false );
			}
		}
	}
}
