/*
 * Pans and zooms an orthographic camera over a set of NGUI widgets registered with AddWidgets. As
 * the NGUI fall-through object, it receives OnPress and OnDrag for touches that hit no collider.
 * Drags move the camera in screen space and build momentum, which Update spends over later frames.
 * Pinch events from FingerGestureHandler resize the camera and lock out dragging while the pinch
 * lasts. After a drag, pinch or momentum step, ConstrainToBounds pulls the view back toward the
 * widgets' screen-space extents, either at once or through a SpringPosition. MoveHorizontal tweens
 * to a framed view and records the prior state, which RepositPosition tweens back to.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public UIRoot m_root = null;
	public Camera m_camera = null;
	protected Transform m_transform = null;

	/// <summary>
	/// Union of every enabled widget's world corners, set by CalculateWidgets; m_bounds_one holds
	/// each widget's own box at the same index it has in m_widgets.
	/// </summary>
	protected Bounds m_bounds;
	protected Bounds[] m_bounds_one;

	public float m_max_camera_size = 2;
	public float m_min_camera_size = 1;
	public float m_init_camera_size = 2;

	public float m_camera_distanse = 500;
	public float m_momentum_amount = 35f;

	/// <summary>
	/// Size, position and rotation captured by MoveHorizontal before it starts its tweens, so
	/// RepositPosition can return to them with the same duration.
	/// </summary>
	protected float m_size_org;
	protected Vector3 m_position_org;
	protected Quaternion m_rotation_org;
	protected float m_duraration;

	/// <summary>
	/// m_drag_started is set by the first OnDrag after a press; m_pinch_lock is held from pinch
	/// begin to pinch end and makes OnDrag ignore input.
	/// </summary>
	protected bool m_drag_started = false;
	protected bool m_pressed = false;
	protected bool m_pinch_lock = false;
	protected bool m_is_freeze_x = false;
	protected bool m_is_freeze_y = false;
	protected float m_drag_scale;

	protected List<UIWidget> m_widgets = new List<UIWidget>();
	/// <summary>
	/// Screen-space velocity built by OnDrag and spent by InterpolatePosition; a magnitude of 0.01
	/// or less counts as stopped.
	/// </summary>
	protected Vector2 m_momentum = Vector2.zero;

	private SpringPosition sp;
    private TweenPosition tp;
	private TweenOrthoSize to;
	private TweenRotation tr;

	void Awake()
	{
		// NGUI sends events that hit no collider to the fall-through object, so presses and drags
		// on empty space reach this component.
		UICamera.fallThrough = gameObject;
	}
	void OnDestroy()
	{
		UICamera.fallThrough = null;
	}

	public virtual void Start()
	{
		m_is_freeze_x = false;
		m_is_freeze_y = false;
		m_camera = GetComponent<Camera>();
		m_transform = transform;

		m_camera.orthographicSize = m_init_camera_size;
	}

	public virtual void Update()
	{
		InterpolatePosition();
	}

	void OnEnable()
	{
		// Handlers are added only when the gesture singleton exists; OnDisable removes them with
		// new delegates, which match because delegates compare by target and method.
		if(SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[ GestureEventCategory.CAMERA_PINCH ].OnPinchMove += new FingerGestures.PinchMoveEventHandler( OnPinchMove );
			FingerGestureHandler.Events[ GestureEventCategory.CAMERA_PINCH ].OnPinchBegin += new FingerGestures.PinchEventHandler( OnPinchBegin );
			FingerGestureHandler.Events[ GestureEventCategory.CAMERA_PINCH ].OnPinchEnd += new FingerGestures.PinchEventHandler( OnPinchEnd );
		}
	}
	void OnDisable()
	{
		if(SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[ GestureEventCategory.CAMERA_PINCH ].OnPinchMove -= new FingerGestures.PinchMoveEventHandler( OnPinchMove );
			FingerGestureHandler.Events[ GestureEventCategory.CAMERA_PINCH ].OnPinchBegin -= new FingerGestures.PinchEventHandler( OnPinchBegin );
			FingerGestureHandler.Events[ GestureEventCategory.CAMERA_PINCH ].OnPinchEnd -= new FingerGestures.PinchEventHandler( OnPinchEnd );
		}
	}

	public void AddWidgets( UIWidget widget )
	{
		// Duplicates are ignored, so each widget counts once in the bounds.
		if ( m_widgets.Contains( widget ) == false )
		{
			m_widgets.Add( widget );
		}
	}

	/// <summary>
	/// Cached bounds are rebuilt only here, so call this again after widgets are added or moved.
	/// </summary>
	public void CalculateWidgets()
	{
		m_bounds = CalculateListWidgetsBounds( m_widgets );
		m_bounds_one = new Bounds[ m_widgets.Count ];

		for ( int i = 0; i < m_widgets.Count; i++ )
		{
			m_bounds_one[ i ] = CalculateWidgetBounds(m_widgets[ i ]);
		}
	}

	private Bounds CalculateListWidgetsBounds( List<UIWidget> widgets )
	{
		// An empty list yields a zero-size box at the origin.
		if ( widgets.Count == 0 ) return new Bounds( Vector3.zero, Vector3.zero );

		Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
		Vector3 max = new Vector3( float.MinValue, float.MinValue, float.MinValue );

		for ( int i = 0, imax = widgets.Count; i < imax; ++i )
		{
			UIWidget w = widgets[ i ];

			if ( w.enabled == false ) continue;

			Vector3[] v = w.worldCorners;

			for ( int v_i = 0; v_i < 4; v_i++ )
			{
				max = Vector3.Max( v[ v_i ], max );
				min = Vector3.Min( v[ v_i ], min );
			}
		}
		// A zero-size box at min, grown to include max, spans exactly from min to max.
		Bounds bounds = new Bounds( min, Vector3.zero );
		bounds.Encapsulate( max );

		return bounds;
	}

	private Bounds CalculateListWidgetsScreenBounds( List<UIWidget> widgets )
	{
		if(widgets.Count == 0) return new Bounds( Vector3.zero, Vector3.zero );

		Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
		Vector3 max = new Vector3( float.MinValue, float.MinValue, float.MinValue );

		for ( int i = 0, imax = widgets.Count; i < imax; ++i )
		{
			UIWidget w = widgets[ i ];

			if ( w.enabled == false ) continue;

			Vector3[] v = w.worldCorners;

			for ( int v_i = 0; v_i < 4; v_i++ )
			{
				// Screen points are in pixels, with z as the distance from the camera, so this box
				// is a pixel rectangle used for the constraint checks.
				Vector3 v_p = m_camera.WorldToScreenPoint(v[ v_i ]);
				max = Vector3.Max( v_p, max );
				min = Vector3.Min( v_p, min );
			}
		}
		Bounds bounds = new Bounds( min, Vector3.zero );
		bounds.Encapsulate( max );

		return bounds;
	}

	private Bounds CalculateWidgetBounds( UIWidget w )
	{
		Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
		Vector3 max = new Vector3( float.MinValue, float.MinValue, float.MinValue );

		// Unlike the list versions, this does not skip disabled widgets.
		Vector3[] v = w.worldCorners;

		for ( int v_i = 0; v_i < 4; v_i++ )
		{
			max = Vector3.Max( v[ v_i ], max );
			min = Vector3.Min( v[ v_i ], min );
		}

		Bounds bounds = new Bounds( min, Vector3.zero );
		bounds.Encapsulate( max );
		return bounds;
	}

	public void SetPosition(Vector3 pos)
	{
		m_transform.position = CalcPosition( pos );
	}

	private Vector3 GetOffsetPos( Vector3 pos )
	{
		//前方へのカメラオフセットを求める ワールド座標->ローカル座標へ
		Matrix4x4 mat_offset = Matrix4x4.TRS( pos , Quaternion.identity , Vector3.one );

		Matrix4x4 mat_omega = Matrix4x4.TRS( Vector3.zero, m_transform.rotation, Vector3.one );

		// Column 3 of rotation times translation is the rotated translation, so this returns
		// m_transform.rotation applied to pos.
		Vector3 offsetPos = ( mat_omega*mat_offset ).GetColumn( 3 );

		return offsetPos;
	}

	private Vector3 CalcPosition( Vector3 pos )
	{
		//回転分をワールド座標からローカル座標へ
		Vector3 local_pos = Quaternion.Inverse(m_transform.rotation) * pos;

		Vector3 offsetPos = GetOffsetPos( local_pos );

		Vector3 ans_pos = offsetPos - m_transform.forward * m_camera_distanse;

		return ans_pos;
	}

	public void MoveHorizontal( Vector3 pos, Quaternion rot, float cam_size, float duraration, UITweener.Method method = UITweener.Method.EaseInOut )
	{
		m_size_org = m_camera.orthographicSize;
		m_position_org = m_transform.position;
		m_rotation_org = m_transform.rotation;
		m_duraration = duraration;

		// All three tweens start from the current values and share the duration and easing method.
		tp = TweenPosition.Begin( gameObject, m_duraration, CalcPosition(pos) );
		tp.worldSpace = true;
		tp.SetStartToCurrentValue();
		tp.method = method;

		to = TweenOrthoSize.Begin( gameObject, m_duraration, cam_size );
		to.SetStartToCurrentValue();
		to.method = method;

		tr = TweenRotation.Begin( gameObject, m_duraration, rot );
		tr.SetStartToCurrentValue();
		tr.method = method;
	}

	/// <summary>
	/// Expects MoveHorizontal to have run first; otherwise the saved size, position and rotation
	/// are still their defaults. No easing method is set here.
	/// </summary>
	public void RepositPosition()
	{
		tp = TweenPosition.Begin( gameObject, m_duraration, m_position_org );
		tp.worldSpace = true;
		tp.SetStartToCurrentValue();

		to = TweenOrthoSize.Begin( gameObject, m_duraration, m_size_org );
		to.SetStartToCurrentValue();

		tr = TweenRotation.Begin( gameObject, m_duraration, m_rotation_org );
		tr.SetStartToCurrentValue();
	}

	private float CalculateDragScale()
	{
		if(m_root == null)
		{
			Bounds screen_bounds = CalculateListWidgetsScreenBounds( m_widgets );
			Vector3 size = m_bounds.size;

			return size.x / screen_bounds.size.x;
		}

		return m_root.pixelSizeAdjustment;
	}

	private void OnPinchBegin( Vector2 fingerPos1, Vector2 fingerPos2 )
	{
		m_pinch_lock = true;
	}
	private void OnPinchEnd( Vector2 fingerPos1, Vector2 fingerPos2 )
	{
		m_pinch_lock = false;
	}

	public virtual void OnPinchMove( Vector2 fingerPos1, Vector2 fingerPos2, float delta )
	{
		float beforeOrthographicSize = m_camera.orthographicSize;
		float diff = beforeOrthographicSize;

		// A positive delta shrinks the size in proportion to the screen height: size 2, delta 100
		// and height 1000 give 2 - 0.1*2 = 1.8, which is then clamped to the min and max sizes.
		beforeOrthographicSize -= delta / Screen.height * beforeOrthographicSize;

		//カメラのサイズを制限
		beforeOrthographicSize = Mathf.Clamp( beforeOrthographicSize, m_min_camera_size, m_max_camera_size );

		//グラフィックの方ではこれで補正
		diff -= beforeOrthographicSize;

		m_camera.orthographicSize = beforeOrthographicSize;//再設定

		//抓住2点射出虚拟的点。
		Vector2 virtual_center = ( fingerPos1 + fingerPos2 )/2; 

		//抓住摄像机的中心位置。
		Vector2 camera_pos = new Vector2(Screen.width/2, Screen.height/2);

		//计算出虚拟中心点到摄像机中心的距离
		Vector2 camera_callings = camera_pos - virtual_center;

		// diff is now old size minus new size (0.2 in the example), so the offset from the pinch
		// midpoint to the screen centre is scaled by 0.2/1.8. OnDragSub then shifts the camera
		// toward the midpoint when zooming in and away from it when zooming out.
		camera_callings *= diff/beforeOrthographicSize;

		OnDragSub( camera_callings );

		// The correction is applied at once rather than through a spring.
		ConstrainToBounds( true );
	}

	/// <summary>
	/// Reports motion while a spring or position tween is enabled, momentum is above 0.01, a drag
	/// is in progress or a pinch is held.
	/// </summary>
	public bool IsMoving()
	{
		if ( sp != null && sp.enabled ) return true;

        if ( tp != null && tp.enabled ) return true;

		if ( m_momentum.magnitude > 0.01f ) return true;

		if ( m_drag_started == true ) return true;

		if ( m_pinch_lock == true ) return true;

		return false;
	}

	public virtual void OnPress( bool isPressed )
	{
		if( isPressed ) m_drag_started = false;

		m_pressed = isPressed;

		// A new press stops coasting and any spring-back that is running.
		if( isPressed )
		{
			m_momentum = Vector2.zero;
			if( sp != null )
			{
				sp.enabled = false;
			}
		}
		else if ( m_drag_started )
		{
			// On release after a drag, a spring eases the view back into bounds.
			ConstrainToBounds( false );

			m_drag_started = false;
		}
	}

	public virtual void OnDrag( Vector2 delta )
	{
		if ( m_pinch_lock == true ) return;

		// The first drag event after a press only marks the drag as started; its delta is not
		// applied.
		if ( m_drag_started == false )
		{
			m_drag_started = true;
		}
		else
		{
			if (m_is_freeze_x ) delta.x = 0f;
			if (m_is_freeze_y ) delta.y = 0f;

			// BasedOnDelta lets NGUI withhold the click when the touch has moved.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

			OnDragSub( delta );

			// Momentum moves against the delta and is blended 67% toward the new target: from
			// zero, with delta (10,0) and amount 35, the target is (-1.75,0) and the result is
			// (-1.1725,0). InterpolatePosition later applies -momentum, which continues in the
			// drag direction.
			m_momentum = Vector2.Lerp(m_momentum, m_momentum - delta * (0.005f * m_momentum_amount), 0.67f);
		}
	}

	private void OnDragSub( Vector2 delta )
	{
		if (m_is_freeze_x) delta.x = 0f;

		if (m_is_freeze_y) delta.y = 0f;

		// The camera's own position projects to the screen centre; shifting it by -delta and
		// projecting back makes the content follow the finger.
		Vector3 _pos = m_camera.WorldToScreenPoint(m_transform.position);

		Vector3 mov_delta = new Vector3( delta.x, delta.y, 0 );

		_pos -= mov_delta;

		m_transform.position = m_camera.ScreenToWorldPoint( _pos );
	}

	private void InterpolatePosition()
	{
		float delta = RealTime.deltaTime;

		if( m_pressed )
		{
			if ( sp != null ) sp.enabled = false;
		}
		else if ( m_momentum.magnitude > 0.01f )
		{
			// SpringDampen decays m_momentum with strength 9 and returns this frame's share, which
			// is applied like a drag.
			Vector2 momentum = NGUIMath.SpringDampen(ref m_momentum, 9f, delta);
			OnDragSub( -momentum );

			// No immediate correction while a release spring is running.
			if ( sp == null || sp.enabled == false)
			{
				ConstrainToBounds( true );
			}

			return;
		}

		// Leftover momentum at or below the threshold still decays while idle.
		NGUIMath.SpringDampen(ref m_momentum, 9f, delta);
	}

	/// <summary>
	/// Starts from the world origin's screen point, shifts it by the gap between the widgets' pixel
	/// rectangle and the screen edges, and converts the result back to world space;
	/// ConstrainToBounds subtracts this from the camera position.
	/// </summary>
	protected Vector3 CalculateConstrainOffset()
	{
		Bounds width_range = CalculateListWidgetsScreenBounds( m_widgets );

		Vector3 min = width_range.min;
		Vector3 max = width_range.max;

		Vector3 constraint = Vector3.zero;

		//画面中央より左にいく場合
		constraint = m_camera.WorldToScreenPoint(constraint);

		// Horizontal and vertical gaps are handled independently, each in a fixed order: a gap on
		// the left is checked before one on the right, and a gap at the top before one at the
		// bottom.
		if ( min.x > 0f )
		{
			constraint.x -= min.x;
		}
		//画面中央より右へいく場合
		else if ( max.x < Screen.width )
		{
			constraint.x += ( Screen.width - max.x );
		}

		//上にいく場合
		if ( max.y < Screen.height )
		{
			constraint.y += ( Screen.height - max.y );
		}
		//下に行く場合
		else if ( min.y > 0f )
		{
			constraint.y -= min.y;
		}

		return m_camera.ScreenToWorldPoint(constraint);
	}

	public bool ConstrainToBounds( bool immediate )
	{
		Vector3 constraint = CalculateConstrainOffset();

		// Offsets whose squared length is 0.00001 or less count as none, and false is returned.
		if ( constraint.sqrMagnitude > 0.00001f )
		{
			if (immediate)
			{
				m_transform.position -= constraint;
			}
			else
			{
				// The spring uses strength 13 and is kept in sp, so IsMoving can report it and a
				// new press can stop it.
				sp = SpringPosition.Begin( gameObject, m_transform.position - constraint, 13f );
				sp.worldSpace = true;
			}

			return true;
		}

		return false;
	}
}
