using UnityEngine;

/// <summary>
/// Tutorial overlay: an arrow that points at a target from one side and follows it every update.
/// A 2D target is a widget (or a FocusCircle's ring) or any UI object; a 3D target is projected
/// from the main camera onto the UI, as FocusCircle does.
/// </summary>
public class PointingArrow : UIWidget
{
	public const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_pointing_arrow.prefab";

	/// <summary>矢印の絵。先端が自身の位置で、回転0で下（対象）を指す</summary>
	public UISprite arrow;

	private UIWidget		m_target_widget;
	private GameObject		m_target;
	private UIAnchor.Side	m_side = UIAnchor.Side.Top;
	private Vector3			m_offset;
	private bool			m_is_3d;

	private UIPanel			m_panel;

	protected override void Awake()
	{
		base.Awake();

		// Cached here, because Create sets its depth straight after instantiating the prefab.
		m_panel = cachedGameObject.GetComponent<UIPanel>();
	}

	private void OnDestroy()
	{
		UIManager.DestroyUIObject(gameObject);
	}

	/// <summary>
	/// Repositions every frame so the arrow stays on a target that moves or scrolls.
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
		SetPosition();
	}

	/// <summary>
	/// Points at a widget from the given side: the tip sits on the middle of that edge (offset in
	/// UI units) and the arrow faces the widget.
	/// </summary>
	public void SetTarget(UIWidget target, UIAnchor.Side side = UIAnchor.Side.Top, Vector3 offset = default(Vector3))
	{
		m_target_widget	= target;
		m_target		= target != null ? target.gameObject : null;
		m_side			= side;
		m_offset		= offset;
		m_is_3d			= false;

		SetArrowRotation(side);
		SetPosition();
	}

	/// <summary>
	/// Points at a focus ring: the ring's own picture is the widget aimed at.
	/// </summary>
	public void SetTarget(FocusCircle focus, UIAnchor.Side side = UIAnchor.Side.Top, Vector3 offset = default(Vector3))
	{
		SetTarget(focus != null ? focus.circle : null, side, offset);
	}

	/// <summary>
	/// Points at a UI object's position (offset in UI units); the arrow keeps its rotation, which
	/// SetArrowRotation sets.
	/// </summary>
	public void SetTarget(GameObject target, Vector3 offset)
	{
		m_target_widget	= null;
		m_target		= target;
		m_offset		= offset;
		m_is_3d			= false;

		SetPosition();
	}

	/// <summary>
	/// Points at a world object seen by the main camera (offset in world units); the arrow keeps
	/// its rotation.
	/// </summary>
	public void SetTarget_3D(GameObject target, Vector3 offset)
	{
		m_target_widget	= null;
		m_target		= target;
		m_offset		= offset;
		m_is_3d			= true;

		SetPosition();
	}

	/// <summary>
	/// Turns the arrow so that, standing on the given side of its target, it points at it.
	/// </summary>
	public void SetArrowRotation(UIAnchor.Side side)
	{
		m_side = side;
		arrow.transform.localRotation = Quaternion.Euler(0f, 0f, GetAngle(side));
	}

	private static float GetAngle(UIAnchor.Side side)
	{
		switch (side)
		{
			case UIAnchor.Side.Bottom:		return 180f;
			case UIAnchor.Side.Left:		return 90f;
			case UIAnchor.Side.Right:		return -90f;
			case UIAnchor.Side.TopLeft:		return 45f;
			case UIAnchor.Side.TopRight:	return -45f;
			case UIAnchor.Side.BottomLeft:	return 135f;
			case UIAnchor.Side.BottomRight:	return -135f;
			default:						return 0f;
		}
	}

	private void SetPosition()
	{
		if (m_target == null)
		{
			return;
		}

		if (m_is_3d)
		{
			Vector3	world_position	= m_target.transform.position + m_offset;
			Vector3	screen_position	= Camera.main.WorldToScreenPoint(world_position);
			screen_position.z = 1.0f;

			world_position		= UIManager.MainCamera.ScreenToWorldPoint(screen_position);
			world_position.z	= 0.0f;		//NGUIに戻す

			arrow.transform.position = world_position;
			return;
		}

		if (m_target_widget != null)
		{
			arrow.transform.position = GetSidePoint(m_target_widget.worldCorners, m_side);
		}
		else
		{
			arrow.transform.position = m_target.transform.position;
		}
		arrow.transform.localPosition += m_offset;
	}

	/// <summary>
	/// The point of the given side on a widget's corners (bottom-left, top-left, top-right,
	/// bottom-right).
	/// </summary>
	private static Vector3 GetSidePoint(Vector3[] c, UIAnchor.Side side)
	{
		switch (side)
		{
			case UIAnchor.Side.Top:			return (c[1] + c[2]) * 0.5f;
			case UIAnchor.Side.Bottom:		return (c[0] + c[3]) * 0.5f;
			case UIAnchor.Side.Left:		return (c[0] + c[1]) * 0.5f;
			case UIAnchor.Side.Right:		return (c[2] + c[3]) * 0.5f;
			case UIAnchor.Side.TopLeft:		return c[1];
			case UIAnchor.Side.TopRight:	return c[2];
			case UIAnchor.Side.BottomLeft:	return c[0];
			case UIAnchor.Side.BottomRight:	return c[3];
			default:						return (c[0] + c[2]) * 0.5f;
		}
	}

	public static PointingArrow Create()
	{
		var prefab	= ResourceLoader.Load(PREFAB_PATH);
		var obj_ui	= UIManager.Create(prefab, PANEL_TYPE.UI_MAIN);
		var pointing_arrow	= obj_ui.GetComponent<PointingArrow>();
		// One below the drama layer: over the focus ring (two below), under the scripted scene.
		if (pointing_arrow.m_panel != null)
		{
			pointing_arrow.m_panel.depth = UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 1;
		}

		return pointing_arrow;
	}
}
