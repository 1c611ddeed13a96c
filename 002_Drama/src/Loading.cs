using UnityEngine;

/// <summary>
/// The full-screen loading picture shown over scene changes: Start fades its colour to the target
/// over the time given (Color.clear hides it); while it shows, its collider blocks touches.
/// </summary>
public class Loading : SingletonBase<Loading>
{
	private static UISprite s_sprite;
	private static BoxCollider s_collider;
	private static Color s_from = Color.clear;
	private static Color s_to = Color.clear;
	private static float s_time = 0f;
	private static float s_timer = 0f;
	private static bool s_done = true;

	public static bool IsDone { get { return s_done; } }

	protected override void OnSingletonAwake()
	{
		s_sprite = GetComponent<UISprite>();
		s_collider = GetComponent<BoxCollider>();
		s_done = true;
	}

	public static void SetColor(Color color)
	{
		if (s_sprite == null) return;
		s_sprite.color = color;
		bool visible = color.a > 0.01f;
		s_sprite.enabled = visible;
		if (s_collider != null) s_collider.enabled = visible;
	}

	public static void Start(Color color, float time)
	{
		if (Instance == null) return;
		s_from = s_sprite.color;
		s_to = color;
		s_time = time;
		s_timer = 0f;
		s_done = false;
		if (time <= 0f) Finish();
	}

	private static void Finish()
	{
		SetColor(s_to);
		s_done = true;
	}

	void Update()
	{
		if (s_done) return;
		s_timer += Time.deltaTime;
		if (s_timer >= s_time) Finish();
		else SetColor(Color.Lerp(s_from, s_to, s_timer / s_time));
	}
}
