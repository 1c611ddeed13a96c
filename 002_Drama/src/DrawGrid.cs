/*
 * Draws a rectangular grid of GL lines in the XZ plane from m_start_pos, m_width by m_height, with
 * a line every m_interval units. Unity calls OnRenderObject each time it renders, and that call
 * redraws the whole grid. The alpha of both line colours is recomputed on each draw, either fading
 * out until the grid hides itself or pulsing over time. Lines along Z use m_color_w and lines
 * along X use m_color_h, each applied through its own SetPass before its lines.
 */
using UnityEngine;

public class DrawGrid : MonoBehaviour {
	public Vector3 m_start_pos = Vector3.zero;
	public int m_interval = 1;
	public int m_height = 10;
	public int m_width = 10;
	public Material m_line_mat;
	public Color m_color_w = Color.white;
	public Color m_color_h = Color.white;

	public bool m_show = true;
	public bool m_show_h = true;	//	地平
	public bool m_show_w = true;	//	垂直

	public bool m_flash = true;
	public float m_flash_speed = 0.5f;
	public bool m_fade_out = false;

	private Matrix4x4 m_mtx;

	/// <summary>
	/// Falls back to a built-in white alpha-blended material, so Draw can always call SetPass on
	/// m_line_mat.
	/// </summary>
	void Awake(){
		if (m_line_mat == null) {
			m_line_mat = CreateLineMaterial (Color.white);
		}

		m_mtx = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, Vector3.one);
	}


	void OnRenderObject(){
		if (m_show == false)
			return;
		Draw ();
	}

	void Draw(){
		GL.PushMatrix ();
		GL.MultMatrix (m_mtx);


		if (m_fade_out) {
			// Fade-out runs per draw call, not per second: from alpha 1, 0.9^22 ≈ 0.098, so the
			// 22nd draw drops below 0.1 and sets m_show false, hiding the grid from then on.
			m_color_w.a *= 0.9f;
			m_color_h.a *= 0.9f;
			if (m_color_w.a < 0.1f || m_color_h.a < 0.1f) {
				m_show = false;
			}
		}
		else if (m_flash) {
			// PingPong moves from 0 up to 1 and back. With the default speed 0.5 one full cycle
			// takes 4 seconds, and the clamp keeps the grid at least 10% visible.
			float wk_a = Mathf.PingPong (Time.time * m_flash_speed, 1);
			wk_a = Mathf.Clamp( wk_a, 0.1f, 1f );
			m_color_w.a = wk_a;
			m_color_h.a = wk_a;
		}


		m_line_mat.color = m_color_w;
		m_line_mat.SetPass (0);

		Vector3 l_pos = Vector3.zero, r_pos= Vector3.zero;

		if (m_show_h) {
			//	地平
			l_pos = m_start_pos;
			r_pos = m_start_pos;
			r_pos.z += m_height;
			// Draws width/interval + 1 lines using integer division, so m_interval must not be
			// zero. With width 10 and interval 3, loop is 3 and lines fall at x = 0, 3, 6, 9.
			for (int loop = (m_width/m_interval), ii=0; ii<=loop; ii++) {
				DrawLine (l_pos, r_pos);
				l_pos.x += m_interval;
				r_pos.x += m_interval;
			}
		}
		else if(m_show_w) {
			//	横幅
			l_pos = m_start_pos;
			r_pos = m_start_pos;
			r_pos.z += m_height;
			DrawLine (l_pos, r_pos);
			l_pos.x += m_width;
			r_pos.x += m_width;
			DrawLine (l_pos, r_pos);
		}

		m_line_mat.color = m_color_h;
		m_line_mat.SetPass (0);

		if (m_show_w) {
			//	垂直
			l_pos = m_start_pos;
			r_pos = m_start_pos;
			r_pos.x += m_width;
			for (int loop = (m_height/m_interval), ii=0; ii<=loop; ii++) {
				DrawLine (l_pos, r_pos);
				l_pos.z += m_interval;
				r_pos.z += m_interval;
			}
		}
		else if(m_show_h) {
			//	高さ
			l_pos = m_start_pos;
			r_pos = m_start_pos;
			r_pos.x += m_width;
			DrawLine (l_pos, r_pos);
			l_pos.z += m_height;
			r_pos.z += m_height;
			DrawLine (l_pos, r_pos);
		}


		
		GL.PopMatrix ();
	}

	void DrawLine(Vector3 start, Vector3 end){
		GL.Begin (GL.LINES);
		GL.Vertex( start );
		GL.Vertex( end );
		GL.End();
	}


	public static Material CreateLineMaterial( Color color ) {
		// Builds the material from inline ShaderLab source: alpha blending, depth write on, no
		// lighting, and a colour property that starts at the given colour.
		return new Material (
			"Shader \"Lines/Background\" { " +
			"Properties { _Color (\"Main Color\", Color) = ("+color.r+","+color.g+","+color.b+","+color.a+") } " +
			"SubShader { Pass { " +
			"ZWrite on " +
			"Blend SrcAlpha OneMinusSrcAlpha " +
			"Colormask RGBA " +
			"Lighting Off " +
			"Offset 1, 1 " +
			"Color[_Color] " +
			"}}}"
		);
	}
}
