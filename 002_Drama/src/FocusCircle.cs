/*
 * Draws a circle texture over a target object and catches taps in its own box collider. Hover,
 * press and scroll go on to the target by SendMessage, and a click calls eventTouched with the
 * target. Create instantiates the prefab under the main UI layer. SetTarget or SetTarget_3D then
 * binds the target, sizes the circle and tap region, and raises the static eventSet. While a
 * target is set, OnUpdate moves the circle every frame, either through the target's own transform
 * or, in 3D mode, by projecting from the main camera into the UI camera.
 */
using UnityEngine;
using System;

public class FocusCircle : UIWidget
{
	/// <summary>
	/// Moved and sized by this widget; its material also receives _Aspect and _LineWidth in
	/// SetSize.
	/// </summary>
	public UITexture		circle;

	[SerializeField]
	private BoxCollider tapRegion;

	[SerializeField]
	private UIEventListener tapListner;

	private GameObject		target;
	private Vector3			offset;

	/// <summary>
	/// Replaced by each SetTarget call; when null, clicks do nothing.
	/// </summary>
	public Action<GameObject>	eventTouched;

	private UIPanel	m_panel;
	/// <summary>
	/// Picks the projection path in SetPosition and is set by whichever SetTarget variant ran last.
	/// </summary>
	private bool	m_is_3d;

	//セットされたタイミング
	public static event Action eventSet;

	protected override void Awake()
	{
		base.Awake();

		tapListner.onClick	= _OnClick;
		tapListner.onDrag	= _OnDrag;
		tapListner.onHover	= _OnHover;
		tapListner.onPress	= _OnPress;
		tapListner.onScroll	= _OnScroll;

        // Create and SetTarget_3D read m_panel to set the sort depth.
        m_panel = cachedGameObject.GetComponent<UIPanel>();
    }

	private void OnDestroy()
	{
		UIManager.DestroyUIObject(gameObject);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// The circle does not move until a target is bound; a destroyed target compares equal to
		// null, so tracking stops.
		if (target != null)
			SetPosition(m_is_3d);
	}

	private void SetPosition(bool is_3d)
	{
		// In 3D mode the world point is projected to screen space by the main camera, then back
		// into the UI camera's world at depth 1. Otherwise the offset is applied in the target's
		// local space.
		if (is_3d)
		{
			Vector3	world_position	= target.transform.position + offset;
			Vector3	screen_position	= Camera.main.WorldToScreenPoint(world_position);
			screen_position.z = 1.0f;

			world_position	= UIManager.MainCamera.ScreenToWorldPoint(screen_position);
			world_position.z	= 0.0f;		//NGUIに戻す

			circle.transform.position = world_position;
		}
		else
			circle.transform.position = target.transform.TransformPoint(offset);
	}

	public void SetTarget(GameObject target, int spr_width, int spr_height, Vector3 offset, Action<GameObject> tap_responce = null)
	{
		this.target	= target;
		this.offset	= offset;

		m_is_3d = false;
		SetPosition(m_is_3d);

		int col_width = 0;
		int col_height = 0;

		// The tap region takes its size from the first BoxCollider on the target or its children,
		// truncated to int (120.7 x 40.2 becomes 120 x 40). With no collider it stays 0 x 0.
		BoxCollider col = target.gameObject.GetComponentInChildren<BoxCollider>();

		if (col != null)
		{
			col_width = (int)col.size.x;
			col_height = (int)col.size.y;
		}

		SetSize(spr_width, spr_height);
		SetTapRegion(col_width, col_height, Vector3.zero);
		eventTouched	= tap_responce;
		// Fires only after the circle is placed and sized and the callback is stored.
		if (eventSet != null)
			eventSet();
	}

	public void SetTarget_3D(GameObject target, int spr_width, int spr_height, Vector3 offset, int col_width, int col_height, Action<GameObject> tap_responce = null)
	{
		this.target	= target;
		this.offset	= offset;

		Transform	parent	= UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		// Re-parents under the main UI layer on layer 25 and resets the local transform. The depth
		// is then one below the drama layer, above the value Create set.
		SetParent(parent, 25);
		m_panel.depth	= UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 1;

		m_is_3d	= true;
		SetPosition(m_is_3d);

		SetSize(spr_width, spr_height);
		SetTapRegion(col_width, col_height, Vector3.zero);
		eventTouched	= tap_responce;
		if (eventSet != null)
			eventSet();
	}

	private void SetParent(Transform parent, int layer)
	{
		NGUITools.SetLayer(gameObject, layer);
		transform.parent		= parent;
		transform.localScale	= Vector3.one;
		transform.localPosition	= Vector3.zero;
		ParentHasChanged();
	}

	private void SetSize(int spr_width, int spr_height)
	{
		circle.width	= spr_width;
		circle.height	= spr_height;

		//サイズによって波紋幅を一定に
		circle.material.SetFloat("_Aspect", (float)spr_width / spr_height);
		// The aspect is width over height, so 200 x 100 gives 2.0.
		circle.material.SetFloat("_LineWidth", spr_height);
	}

	public void SetTapRegion(int col_width, int col_height, Vector3 offset)
	{
		var size	= tapRegion.size;
		size.x		= col_width;
		size.y		= col_height;

		tapRegion.size		= size;
		// Both callers pass Vector3.zero, so the tap region stays centred on the widget.
		tapRegion.center	= offset;
	}

	private void _OnClick(GameObject go)
	{
		// The callback gets the bound target, not the object that was tapped.
		if (eventTouched != null)
			eventTouched(target);
	}

	private void _OnHover(GameObject go, bool isOver)
	{
		if (target == null)
			return;
		// DontRequireReceiver lets targets without an OnHover handler ignore the message; press
		// and scroll work the same way.
		target.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
	}

	private void _OnPress(GameObject go, bool isPressed)
	{
		if (target == null)
			return;
		target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
	}

	private void _OnScroll(GameObject go, float delta)
	{
		if (target == null)
			return;
		target.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
	}

	private void _OnDrag(GameObject go, Vector2 delta)
	{
		if (target == null)
			return;
	}

	public static FocusCircle Create()
	{
		var prefab	= ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_focus_circle.prefab");
		var obj_ui	= UIManager.Create(prefab, PANEL_TYPE.UI_MAIN);
		var circle	= obj_ui.GetComponent<FocusCircle>();
		// Sets the panel two below the drama layer; SetTarget_3D raises it to one below.
		circle.m_panel.depth	= UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 2;

		return	circle;
	}
}
