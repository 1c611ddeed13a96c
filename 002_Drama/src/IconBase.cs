using System;
using UnityEngine;

/// <summary>
/// Base of the list icons (heroes, crews, items). The icon's root object carries the collider, the
/// button and the button's scale; a tap raises eventClicked and holding it raises eventLongPush
/// (the tap that ends a long push raises nothing). An icon marked unable to select ignores taps
/// but still reports long pushes. Extensions are components added to the icon's object.
/// </summary>
public class IconBase : MonoBehaviour
{
	/// <summary>
	/// Seconds a press must last to count as a long push.
	/// </summary>
	private const float LONG_PUSH_TIME = 0.5f;

	[SerializeField] protected UIButton			m_button		= null;
	[SerializeField] protected UIButtonScale	m_button_scale	= null;
	[SerializeField] protected UISprite			m_button_sprite	= null;
	[SerializeField] protected GameObject		m_unable_root	= null;	// cover shown while unable to select
	[SerializeField] protected UILabel			m_unable_label	= null;	// the reason on the cover

	public Action<IconBase>	eventClicked;
	public Action<IconBase>	eventLongPush;

	private UIWidget[]	m_widgets;
	private int[]		m_base_depths;
	private bool		m_pressed		= false;
	private bool		m_long_pushed	= false;
	private float		m_press_time	= 0.0f;
	private bool		m_unable		= false;

	/// <summary>
	/// True while the icon refuses taps (see SetUnable).
	/// </summary>
	public bool IsUnable { get { return m_unable; } }

	/// <summary>
	/// Creates an icon from the prefab of its type.
	/// </summary>
	public static T Create<T>(IconType type) where T : IconBase
	{
		GameObject prefab = ResourceLoader.Load(GetPrefabPath(type)) as GameObject;
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		return obj.GetComponent<T>();
	}

	private static string GetPrefabPath(IconType type)
	{
		switch (type)
		{
		case IconType.Hero:				return CUIPrefabName.HERO_ICON;
		case IconType.Crew:				return CUIPrefabName.CREW_ICON;
		case IconType.ItemLoginBonus:	return CUIPrefabName.ITEM_ICON_LOGINBONUS;
		default:						return CUIPrefabName.ITEM_ICON;
		}
	}

	protected virtual void Awake()
	{
		// The depths the prefab gives are the base SetDepth adds to, so repeated calls do not
		// stack.
		m_widgets = GetComponentsInChildren<UIWidget>(true);
		m_base_depths = new int[m_widgets.Length];
		for (int i = 0; i < m_widgets.Length; i++)
		{
			m_base_depths[i] = m_widgets[i].depth;
		}
		if (m_unable_root != null)
		{
			m_unable_root.SetActive(m_unable);
		}
	}

	protected virtual void Update()
	{
		if (m_pressed && !m_long_pushed)
		{
			m_press_time += Time.deltaTime;
			if (m_press_time >= LONG_PUSH_TIME)
			{
				m_long_pushed = true;
				if (eventLongPush != null)
				{
					eventLongPush(this);
				}
			}
		}
	}

	private void OnPress(bool pressed)
	{
		m_pressed = pressed;
		m_press_time = 0.0f;
		if (pressed)
		{
			m_long_pushed = false;
		}
	}

	private void OnClick()
	{
		if (m_long_pushed)
		{
			m_long_pushed = false;
			return;
		}
		if (m_unable)
		{
			return;
		}
		if (eventClicked != null)
		{
			eventClicked(this);
		}
	}

	/// <summary>
	/// Puts the icon's widgets at their prefab depths plus depth.
	/// </summary>
	public void SetDepth(int depth)
	{
		if (m_widgets == null)
		{
			return;
		}
		for (int i = 0; i < m_widgets.Length; i++)
		{
			if (m_widgets[i] != null)
			{
				m_widgets[i].depth = m_base_depths[i] + depth;
			}
		}
	}

	/// <summary>
	/// Puts the icon just above the given widget.
	/// </summary>
	public void SetDepth(UIWidget widget)
	{
		if (widget != null)
		{
			SetDepth(widget.depth + 1);
		}
	}

	/// <summary>
	/// With false the icon stops reacting like a button (no press colour or scale); taps still
	/// reach the icon.
	/// </summary>
	public void SetButtonStyle(bool is_button)
	{
		if (m_button != null)
		{
			m_button.enabled = is_button;
		}
		if (m_button_scale != null)
		{
			m_button_scale.enabled = is_button;
		}
	}

	/// <summary>
	/// Turns the icon's collider on or off; without it taps pass through to what lies below.
	/// </summary>
	public void SetActiveCollider(bool active)
	{
		Collider col = GetComponent<Collider>();
		if (col != null)
		{
			col.enabled = active;
		}
	}

	public UIButton GetButton()
	{
		return m_button;
	}

	public UIButtonScale GetButtonScale()
	{
		return m_button_scale;
	}

	public UISprite GetButtonSprite()
	{
		return m_button_sprite;
	}

	/// <summary>
	/// Marks the icon unable to select (taps ignored) and shows the reason on its cover.
	/// </summary>
	public void SetUnable(bool unable, string reason)
	{
		m_unable = unable;
		if (m_unable_root != null)
		{
			m_unable_root.SetActive(unable);
		}
		if (m_unable_label != null)
		{
			m_unable_label.text = unable ? reason : string.Empty;
		}
	}

	/// <summary>
	/// The extension component of type T on this icon, added on first use.
	/// </summary>
	protected T Extend<T>() where T : Component
	{
		T ext = GetComponent<T>();
		if (ext == null)
		{
			ext = gameObject.AddComponent<T>();
		}
		return ext;
	}
}
