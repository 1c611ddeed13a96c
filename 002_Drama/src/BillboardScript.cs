/*
 * After each frame's updates, turns the object to match the main camera's rotation, flipped 180
 * degrees about y so its front faces the camera.
 */
using UnityEngine;

public class BillboardScript : MonoBehaviour
{
	private Quaternion		m_qRot	;

	#region 初期化処理
	// Use this for initialization
	void Start ()
	{
		m_qRot = Quaternion.Euler( new Vector3( 0, 180, 0 ) );
	}
	#endregion

	#region 後処理
	void LateUpdate ()
	{
		//最適化(2012,2,10)
		Camera c = Camera.main;
		if( c != null )
			transform.rotation = c.transform.rotation * m_qRot;
	}
	#endregion
}
