using UnityEngine;

/// <summary>
/// Scales IMGUI rectangles laid out for the debug menus' base screen (960x640) to the real screen,
/// keeping their proportions: a button at (50, 50, 120, 60) on a 1136x640 screen stays 120x60 at
/// (50, 50), and doubles on a 1920x1280 screen.
/// </summary>
public class GUIScaler
{
	public const float BASE_WIDTH = 960f;
	public const float BASE_HEIGHT = 640f;

	private static GUIScaler s_instance;

	public static GUIScaler Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GUIScaler();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The smaller of the two screen ratios, so a rect on the base screen always fits the real one.
	/// </summary>
	public float Scale
	{
		get { return Mathf.Min(Screen.width / BASE_WIDTH, Screen.height / BASE_HEIGHT); }
	}

	public Rect GetRect(float x, float y, float width, float height)
	{
		float scale = Scale;
		return new Rect(x * scale, y * scale, width * scale, height * scale);
	}
}
