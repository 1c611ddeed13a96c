/*
 * A MonoBehaviour that draws one thick line between two world points as a single GL quad, using an
 * additive material built in Start. Show sets the endpoints and width and enables the component,
 * and Hide disables it. Unity calls OnRenderObject only on enabled behaviours, so drawing stops
 * after Hide.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour {
	public Vector3 m_start_pos;
	public Vector3 m_end_pos;
	public float m_line_width = 0.5f;
	public Color m_line_color;
	public Material m_mat;

	public void Show( Vector3 start_pos, Vector3 end_pos, float line_width ){
		m_start_pos = start_pos;
		m_end_pos = end_pos;
		m_line_width = line_width;
		// Re-enabling here is what starts rendering again after an earlier Hide.
		enabled = true;
	}

	public void Hide(){
		enabled = false;
	}


	void Start(){
		m_mat = CreateLineMaterialAdd( m_line_color );
		
		//	消さないように
		m_mat.hideFlags = HideFlags.HideAndDontSave;
		m_mat.shader.hideFlags = HideFlags.HideAndDontSave;
		
	}


	public Material CreateLineMaterial( Color color ) {
		return new Material (
			"Shader \"Lines/Background\" { " +
			"Properties { _Color (\"Main Color\", Color) = ("+color.r+","+color.g+","+color.b+","+color.a+") } " +
			"SubShader { Pass { " +
			"Cull off " +
			"ZWrite on " +
			"Blend SrcAlpha OneMinusSrcAlpha " +
			"Colormask RGBA " +
			"Lighting Off " +
			"Offset 1, 1 " +
			"Color[_Color] " +
			"}}}"
		);
	}

	/// <summary>
	/// Same shader as CreateLineMaterial except Blend One One: colours add onto the background, so
	/// overlapping lines brighten.
	/// </summary>
	public Material CreateLineMaterialAdd( Color color ) {
		return new Material (
			"Shader \"Lines/Background\" { " +
			"Properties { _Color (\"Main Color\", Color) = ("+color.r+","+color.g+","+color.b+","+color.a+") } " +
			"SubShader { Pass { " +
			"Cull off " +
			"ZWrite on " +
			"Blend One One " +
			"Colormask RGBA " +
			"Lighting Off " +
			"Offset 1, 1 " +
			"Color[_Color] " +
			"}}}"
		);
	}
	
	void OnRenderObject(){
		// Draws nothing until Start has created m_mat.
		if (m_mat != null ) {
			m_mat.SetPass (0);
			GL.PushMatrix ();
			GL.Begin (GL.QUADS);
			GL.Color (m_line_color );
			DrawQuad( m_start_pos, m_end_pos, m_line_width );
			GL.End ();
			GL.PopMatrix ();
		}
	}

	void DrawQuad(Vector3 v0, Vector3 v1, float lineWidth)
	{
		// wMove is a unit direction built from mixed components of the two endpoints and then
		// scaled by m_line_width. The four vertices are each endpoint shifted by ±wMove, giving a
		// strip 2 × m_line_width wide.
		var wMove = (new Vector3 (v1.z, v1.y, v0.x) - new Vector3 (v0.z, v0.y, v1.x)).normalized;
		wMove *= m_line_width;
		
		GL.Vertex3 (v0.x - wMove.x, v0.y - wMove.y, v0.z - wMove.z);
		GL.Vertex3 (v0.x + wMove.x, v0.y + wMove.y, v0.z + wMove.z);
		GL.Vertex3 (v1.x + wMove.x, v1.y + wMove.y, v1.z + wMove.z);
		GL.Vertex3 (v1.x - wMove.x, v1.y - wMove.y, v1.z - wMove.z);
	}
}
