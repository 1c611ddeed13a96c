/*
 * Fades a sail and its parent mesh by the main camera's orthographic size, writing _AlphaOffset
 * into their materials only on frames where the value changes.
 */
using UnityEngine;

public class Sail : MonoBehaviour {

	public  float m_max_alpha_offset = 2.0f;
	public  float m_min_alpha_offset = -1.0f;
	public  float m_transparent_start = 55.0f;
	public  float m_transparent_end = 35.0f;

	private MeshRenderer parentMeshRenderer;
	private MeshRenderer meshRenderer;
	private float alpha_offset_old;

	// Use this for initialization
	void Start () 
	{
		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		parentMeshRenderer = transform.parent.gameObject.GetComponent<MeshRenderer>();

		alpha_offset_old = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		SetAlphaOffset( CaleAlphaOffset() );
	}

	//AlphaOffsetの計算
	private float CaleAlphaOffset()
	{
		// Above m_transparent_start the offset is the maximum, below m_transparent_end the
		// minimum, and between them it is interpolated; e.g. size 45 with the defaults gives t =
		// 10/20 = 0.5 and an offset of 0.5.
		float size = Camera.main.orthographicSize;
		if( size > m_transparent_start )
			return m_max_alpha_offset;

		if( size < m_transparent_end )
			return m_min_alpha_offset;

		float test = size - m_transparent_end;
		return Mathf.Lerp( m_min_alpha_offset, m_max_alpha_offset, test / ( m_transparent_start - m_transparent_end ) );
	}

	//AlphaOffsetの設定
	private void SetAlphaOffset( float alpha_offset )
	{
		if( alpha_offset_old != alpha_offset )
		{
			if( renderer.material )
			{
				renderer.material.SetFloat("_AlphaOffset", alpha_offset);
			}

			foreach( Material mat in parentMeshRenderer.materials )
			{
				mat.SetFloat("_AlphaOffset", alpha_offset);
			}

			//帆とシンクロ
			if( alpha_offset < -1.0f )
			{
				// Runs only for offsets below -1; with the default minimum of -1 it never does, so
				// hiding needs m_min_alpha_offset set lower.
				meshRenderer.enabled = false;
				parentMeshRenderer.enabled = false;
			}
			else
			{
				meshRenderer.enabled = true;
				parentMeshRenderer.enabled = true;
			}

			alpha_offset_old = alpha_offset;
		}
	}
}
