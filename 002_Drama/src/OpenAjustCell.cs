/*
 * Makes a clickable cell that expands and collapses by playing one animation state forwards or
 * backwards, fades a set of widgets with that animation, and shows or hides a set of objects.
 * Awake fetches the named state, parks it on its first frame and registers OnClickButton as the
 * click handler, and Start hides the widgets and objects. Opening a cell first calls Close on each
 * sibling under the same parent. Each frame Update follows the anchor transform when it moves.
 * While the animation runs, Update also keeps the scroll view placed so the cell stays inside the
 * panel clip, and when the animation ends it sets the final alpha.
 */
using UnityEngine;

public class OpenAjustCell : MonoBehaviour
{
	// 追従先
	public Transform m_anchor = null;
	public UIDragScrollView m_drag_scroll_view = null;

	// 内部的に使用されるもの
	public Animation m_animation = null;
	public UIWidget[] m_removable_widgets;
	public GameObject[] m_removable_objects;
	public Transform m_next_anchor = null;
	public BoxCollider m_collider = null;
	public string m_anim_state_name = null;
	public AnimationState m_state = null;
	bool m_is_stretch = false;
	bool m_is_animation_playing = false;

	public virtual void Open()
	{
		// 他のOpenAjustCellを閉じる.
		int child_num = transform.parent.childCount;

		// Visits every child of the parent except this one; each sibling is expected to carry an
		// OpenAjustCell, and its Close does nothing unless that sibling is currently stretched.
		for (int i = 0; i < child_num; ++i)
		{
			Transform trans = transform.parent.GetChild(i);

			if (transform != trans)
			{
				trans.gameObject.GetComponent<OpenAjustCell>().Close();
			}
		}

		// Speed 1 from time 0 always replays the state forwards from its start, wherever an
		// earlier close left it.
		m_state.speed = 1;
		m_state.time = 0f;

		m_animation.Play();

		m_is_stretch = true;
		m_is_animation_playing = true;

		// Objects switch on as opening starts but switch off only when a close finishes in Update,
		// so they stay visible during the closing animation.
		SetMovableObjects(true);
	}

	public virtual void Close()
	{
		if (m_is_stretch)
		{
			// Running the same state backwards from its end is how closing works; Update later
			// tells the two cases apart by the sign of speed.
			m_state.speed = -1f;
			m_state.time = m_state.length;

			m_animation.Play();

			m_is_stretch = false;
			m_is_animation_playing = true;
		}
	}

	public void SetAnchor(Transform t)
	{
		m_anchor = t;
	}

	/// <summary>
	/// Maps the sprite's four world corners into the panel's local space and returns the box that
	/// spans their minimum and maximum.
	/// </summary>
	Bounds CalculateBounds (UIPanel panel, UISprite spr)
	{
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		Vector3[] worldCorners = spr.worldCorners;
		for (int v = 0; v < 4; v++)
		{
			Vector3 corner = panel.worldToLocal.MultiplyPoint3x4(worldCorners[v]);
			max = Vector3.Max(corner, max);
			min = Vector3.Min(corner, min);
		}
		Bounds bound = new Bounds(min, Vector3.zero);
		bound.Encapsulate(max);
		return bound;
	}

	/// <summary>
	/// ScrollView とともに, Panel を移動させるようにする.
	/// → ScrollView で | を < に移動させると, その分はみ出した部分をパネルが移動させることで, 強制的に見えるようにする.
	/// </summary>
	void AdustPosition ()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, transform);
		Vector3 offset = panel.CalculateConstrainOffset(bound.min, bound.max);

		// わずかな動きは無視する.
		if(offset.sqrMagnitude > 1f)
		{
			// CalculateConstrainOffset gives how far the cell sticks out of the clip; shifting the
			// scroll view by it brings the cell into view. Offsets with squared length up to 1 are
			// ignored, so an offset of (0.6, 0.6), with a squared length of 0.72, does not move
			// the panel.
			Vector3 pos = m_drag_scroll_view.scrollView.transform.localPosition + offset;
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);

			SpringPanel.Begin (panel.gameObject, pos, 13f);
		}
	}

	/// <summary>
	/// ScrollView とともに, Panel を移動させるようにする.
	/// Panel は開いたとしても大丈夫な場合は移動させない.
	/// → ScrollView で | を < に移動させると, その分はみ出した部分をパネルが移動させることで, 強制的に見えるようにする.
	/// </summary>
	void AdjustPositionIfFits()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, m_drag_scroll_view.scrollView.transform);

		// finalClipRegion z and w are the clip width and height. Content is snapped back only when
		// it is smaller than the clip on both axes, so a list longer than the view is left where
		// the user scrolled it.
		if(bound.size.x < panel.finalClipRegion.z)
		{
			if(bound.size.y < panel.finalClipRegion.w)
			{
				Vector3 offset = panel.CalculateConstrainOffset(bound.min, bound.max);
				// わずかな動きは無視する.
				if(offset.sqrMagnitude > 1f)
				{
					Vector3 pos = m_drag_scroll_view.scrollView.transform.localPosition + offset;
					pos.x = Mathf.Round(pos.x);
					pos.y = Mathf.Round(pos.y);

					SpringPanel.Begin (panel.gameObject, pos, 13f);
				}
			}
		}
	}

	void SetMovableWidgetsColor(float alpha)
	{
		foreach(UIWidget widget in m_removable_widgets)
		{
			if(widget != null)
			{
				widget.alpha = alpha;
			}
		}
	}

	void SetMovableObjects(bool flag)
	{
		foreach(GameObject obj in m_removable_objects)
		{
			if(obj != null)
			{
				obj.SetActive(flag);
			}
		}
	}

	public virtual void Awake()
	{
		m_is_stretch = false;

		// Speed 0 at time 0 plus Play shows the first frame without advancing it, which puts the
		// cell in its collapsed pose.
		m_state = m_animation[m_anim_state_name];
		m_state.speed = 0f;
		m_state.time = 0f;
		m_animation.Play();

		UIEventListener listener = UIEventListener.Get(this.gameObject);
		listener.onClick += new UIEventListener.VoidDelegate(OnClickButton);

		if (m_anchor != null)
		{
			// Forcing hasChanged makes the first Update copy the anchor's position even if the
			// anchor never moves.
			m_anchor.hasChanged = true;
		}

		m_is_animation_playing = false;
	}

	public virtual void Start()
	{
		SetMovableWidgetsColor(0f);
		SetMovableObjects(false);
	}

	public virtual void OnDestroy()
	{

	}

	void OnClickButton(GameObject obj)
	{
		if(!m_is_stretch)
		{
			// Only opening plays the sound; a click on an open cell closes it silently.
			SeManager.PlayOpenWindow();
			Open();
		}
		else
		{
			Close();
		}
	}

	protected virtual void Update()
	{
		// Clearing hasChanged after the copy means the position is copied again only when the
		// anchor transform next changes.
		if (m_anchor != null && m_anchor.hasChanged)
		{
			transform.position = m_anchor.position;
			m_anchor.hasChanged = false;
		}

		if(m_is_animation_playing)
		{
			if(m_is_stretch)
			{
				// Runs every frame while opening, so the growing cell is kept inside the clip as
				// it expands.
				AdustPosition ();
			}

			if(m_animation.isPlaying)
			{
				// normalizedTime is used as the alpha, so the widgets rise from 0 to 1 while
				// opening and fall while closing; halfway through the clip they are at 0.5.
				SetMovableWidgetsColor(m_state.normalizedTime);
			}
			else
			{
				// A positive speed means the animation that just ended was an open, so the widgets
				// are left fully visible; otherwise they are hidden and the objects switched off.
				if(m_state.speed > 0f)
				{
					SetMovableWidgetsColor(1f);
				}
				else
				{
					SetMovableWidgetsColor(0f);
					SetMovableObjects(false);
				}

				m_is_animation_playing = false;

				AdjustPositionIfFits ();
			}
		}
	}
}
