/*
 * Positions this object and sizes its orthographic cameras from touch gestures. The FingerGestures
 * handlers only store pan, zoom and angle speeds. Exec folds those speeds into accumulated
 * offsets, eases size, position and angles toward base plus offset, and applies the result. Init
 * resets the state and runs a forced Exec so the values snap at once. While a tap manager is set,
 * OnEnable makes this object NGUI's fall-through target, and it forwards unclaimed clicks, presses
 * and drags to that manager.
 */
using UnityEngine;

public class EditCamera : MonoBehaviour
{
	public Camera[]			m_camera;

	public float			m_base_height;

	/// <summary>
	/// Fraction of the remaining gap to the target covered on each Exec; 0.5 halves the gap each
	/// call.
	/// </summary>
	public float			m_rate = 0.5f;
	public float			m_base_size = 50;
	public float			m_base_yoko = 30;
	public float			m_base_okuyuki = -120;

	public float			CAM_SPD_RATE;
	public float			CAM_ZOOM_SPD_RATE;

	public float			CAM_ANG_SPD_RATE;

	public float			DEF_CAM_POS_OFFSET_HEIGHT;
	public float			DEF_CAM_POS_OFFSET_WIDTH;

	public bool				m_enable_angle;

	public float			m_base_angle_x;
	public float			m_base_angle_y;
	public float			m_base_angle_z;

	public	bool			m_enable_move = true;

	public	SimTapManager	m_tap_manager;

	private Vector3			m_CameraOffset = new Vector3( 0f, 1.5f, 0f );

	private	Vector3			m_speed;
	private float			m_add_height;
	private float			m_add_yoko;
	private float			m_add_okuyuki;
	private float			m_add_size;
	private float			m_add_ang_x;
	private float			m_add_ang_y;

	private	Vector3			m_tgt_pos;
	private	Vector3			m_cam_spd;
	private float			m_cam_zoom_spd;
	private	Vector3			m_cam_ang_spd;

	private float			OITUKI_RATE_NORMAL = 1.0f;

	/// <summary>
	/// True between pinch begin and pinch end; two-finger drag rotation is ignored while it is set.
	/// </summary>
	private bool			m_pinch_lock;


	// ここから下はinitで値を初期化する

	private float			m_size;
	private float			m_height;
	private float			m_yoko;
	private float			m_okuyuki;
	private float			m_dist;
	private float			m_angle_x;
	private float			m_angle_y;
	private float			m_angle_z;

	public bool DragMovable { get; set; }
	public bool Zoomable { get; set; }

	/// <summary>
	/// Blocks drag panning and pinch zoom only; two-finger rotation is not gated by these flags.
	/// </summary>
	public void Lock()
	{
		this.DragMovable = false;
		this.Zoomable = false;
	}

	public void UnLock()
	{
		this.DragMovable = true;
		this.Zoomable = true;
	}

	private void Awake()
	{
		this.DragMovable = true;
		this.Zoomable = true;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Clears NGUI's global fall-through so the destroyed object no longer receives unclaimed
	/// touches.
	/// </summary>
	private void OnDestroy()
	{
		UICamera.fallThrough = null;
	}

	public void Init()
	{
		foreach ( Camera my_camera in m_camera )
		{
			my_camera.orthographic = true;
		}

		m_add_ang_x = 0;
		m_add_ang_y = 0;

		m_tgt_pos = Vector3.zero;
		m_cam_spd = Vector3.zero;
		m_cam_zoom_spd = 0.0f;
		m_cam_ang_spd = Vector3.zero;

		m_pinch_lock = false;

		m_add_height = 0;
		m_add_yoko = 0;
		m_add_okuyuki = 0;
		m_add_size = 0;

		m_add_height = 0;
		m_add_yoko = -30;	// わざと設定して、下で再設定している

		m_height = m_add_height;
		m_yoko = m_add_yoko;
		m_size = m_base_size;

		// m_add_yoko keeps the -30 set above, so the forced Exec below settles m_yoko at
		// m_base_yoko - 30.
		m_height = m_base_height;
		m_yoko = m_base_yoko;
		m_okuyuki = m_base_okuyuki;

		m_dist = 0;

		m_angle_x = 0;
		m_angle_y = 0;
		m_angle_z = 0;

		Exec( true );
	}

	/// <summary>
	/// With force, rate is 1 and every eased value lands exactly on its target. Otherwise each call
	/// covers m_rate of the gap: size 40, base 50, offset 0 and rate 0.5 give 45, then 47.5.
	/// </summary>
	public void Exec( bool force = false )
	{
		float rate = m_rate;
		if ( force )
		{
			rate = 1.0f;
		}

		// Wraps a yaw above 180 down by 360, so 190 becomes -170; the yaw offset is wrapped the
		// same way.
		if ( m_angle_y > 180.0f )
		{
			m_angle_y -= 360.0f;
		}

		if ( m_add_ang_y > 180.0f )
		{
			m_add_ang_y -= 360.0f;
		}

		// When the yaw offset is non-negative, a yaw below -180 is lifted by 360, so -190 becomes
		// 170.
		if ( m_add_ang_y >= 0.0f )
		{
			if ( m_angle_y < -180.0f )
			{
				m_angle_y = 360.0f + m_angle_y;
			}
		}
		else
		{
			if ( m_angle_y > 180.0f )
			{
				m_angle_y -= 360.0f;
			}
		}

		float size = 20.0f;
		// Pan speed is scaled by the current orthographic size over 20, so a pan covers more world
		// units when zoomed out. For example, size 40 and speed 0.5 add 1.0.
		m_add_height += m_cam_spd.y * m_size / size;
		m_add_yoko += m_cam_spd.x * m_size / size;

		m_add_size += m_cam_zoom_spd;
		m_add_ang_x += m_cam_ang_spd.x;
		m_add_ang_y += m_cam_ang_spd.y;

		// Each speed decays to a tenth per call, so one gesture value v adds v + 0.1v + 0.01v and
		// so on, about 1.11v in total, unless a new gesture overwrites it.
		m_cam_spd *= 0.1f;
		m_cam_ang_spd *= 0.1f;
		m_cam_zoom_spd *= 0.1f;

		m_size +=
			( m_base_size - m_size + m_add_size ) * rate;
		m_height +=
			( m_base_height - m_height + m_add_height ) * rate;
		m_yoko +=
			( m_base_yoko - m_yoko + m_add_yoko ) * rate;
		m_okuyuki +=
			( m_base_okuyuki - m_okuyuki + m_add_okuyuki ) * rate;

		m_angle_x +=
				( m_base_angle_x + m_add_ang_x - m_angle_x ) * rate;
		m_angle_y +=
				( m_base_angle_y + m_add_ang_y - m_angle_y ) * rate;
		m_angle_z +=
				( m_base_angle_z - m_angle_z ) * rate;

		Vector3 fixedZeroPosition = Vector3.zero;
		Quaternion cameraRotation;

		cameraRotation = Quaternion.identity;
		m_CameraOffset.Set( m_yoko + fixedZeroPosition.x, m_height + fixedZeroPosition.y, m_okuyuki );

		Vector3 zero = Vector3.zero;

		// カメラ計算修正プログラム
		Quaternion camera_rotation = Camera.main.transform.rotation;
		Matrix4x4 offset_matrix = Matrix4x4.TRS(
			m_CameraOffset,
			Quaternion.identity,
			Vector3.one );
		Matrix4x4 rotation_matrix = Matrix4x4.TRS(
			Vector3.zero,
			camera_rotation,
			Vector3.one );
		Matrix4x4 rotation_offset_matrix = ( rotation_matrix * offset_matrix );

		// Column 3 of rotation times translation is m_CameraOffset rotated by the main camera's
		// rotation; that point becomes the target.
		Vector3 offset = rotation_offset_matrix.GetColumn( 3 );
		zero.x += offset.x;
		zero.y += offset.y;
		zero.z += offset.z;

		// With m_dist at 0, as Init sets it, the target is the rotated offset itself.
		Vector3 new_tgt_pos =
			zero - Camera.main.transform.forward * m_dist;
		m_tgt_pos = new_tgt_pos;
		{
			float w_rate = OITUKI_RATE_NORMAL;

			foreach ( Camera my_camera in m_camera )
			{
				my_camera.orthographicSize = m_size;
			}

			if ( m_enable_move )
			{
				// w_rate is 1, so the position jumps straight to the target; the next statement
				// pins y to the target's y.
				transform.position +=
					( m_tgt_pos - transform.position ) * w_rate;

				transform.position = new Vector3(
					transform.position.x,
					m_tgt_pos.y,
					transform.position.z );
			}

			if ( m_enable_angle )
			{
				// cameraRotation is identity, so its Euler angles are zero and the rotation is
				// just the eased angles.
				transform.rotation =
					Quaternion.Euler( m_angle_x + cameraRotation.eulerAngles.x, m_angle_y + cameraRotation.eulerAngles.y, m_angle_z + cameraRotation.eulerAngles.z );
			}
		}
	}

	public void OnEnable()
	{
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnPinchMove += OnPinchMove;
		FingerGestures.OnPinchBegin += OnPinchBegin;
		FingerGestures.OnPinchEnd += OnPinchEnd;
		FingerGestures.OnTwoFingerDragMove += OnTwoFingerDragMove;

		SetFallThrough();
	}

	public void OnDisable()
	{
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnPinchMove -= OnPinchMove;
		FingerGestures.OnPinchBegin -= OnPinchBegin;
		FingerGestures.OnPinchEnd -= OnPinchEnd;
		FingerGestures.OnTwoFingerDragMove -= OnTwoFingerDragMove;
	}

	private void SetFallThrough()
	{
		if ( m_tap_manager != null )
		{
			UICamera.fallThrough = this.gameObject;
		}
	}

	#region FingerGestures
	private void OnTap( Vector2 pos )
	{
	}

	/// <summary>
	/// Overwrites the pan speed rather than adding to it; the delta is negated so the offset moves
	/// opposite to the finger.
	/// </summary>
	private void OnDragMove( Vector2 pos, Vector2 delta )
	{
		if ( this.DragMovable )
		{
			m_cam_spd.x = -delta.x * CAM_SPD_RATE;
			m_cam_spd.y = -delta.y * CAM_SPD_RATE;
		}
	}

	private void OnPinchBegin( Vector2 fingerPos1, Vector2 fingerPos2 )
	{
		m_pinch_lock = true;
	}

	private void OnPinchEnd( Vector2 fingerPos1, Vector2 fingerPos2 )
	{
		m_pinch_lock = false;
	}

	private void OnPinchMove( Vector2 fingerPos1, Vector2 fingerPos2, float delta )
	{
		if ( this.Zoomable )
		{
			// A positive pinch delta lowers the size offset, and with it the orthographic size.
			m_cam_zoom_spd = ( -delta ) * CAM_ZOOM_SPD_RATE;
		}
	}

	private void OnTwoFingerDragMove( Vector2 pos, Vector2 delta )
	{
		if ( !m_pinch_lock )
		{
			// Vertical finger motion drives pitch (x) and horizontal finger motion drives yaw (y).
			m_cam_ang_spd.x = -delta.y * CAM_ANG_SPD_RATE;
			m_cam_ang_spd.y = delta.x * CAM_ANG_SPD_RATE;
		}
	}
	#endregion

	#region UI_TouchEvent
	/// <summary>
	/// Reached only while this object is NGUI's fall-through target, which SetFallThrough sets only
	/// when m_tap_manager exists. Forwards the current touch's screen position.
	/// </summary>
	private void OnClick()
	{
		if ( this.m_tap_manager.onTapEvent != null )
		{
			this.m_tap_manager.onTapEvent( UICamera.currentTouch.pos );
		}
	}

	private void OnPress( bool isPressed )
	{
		if ( isPressed )
		{
			if ( this.m_tap_manager.onPressEvent != null )
			{
				this.m_tap_manager.onPressEvent( 0, UICamera.currentTouch.pos );
			}
		}
	}

	private void OnDrag( Vector2 delta )
	{
		if ( this.m_tap_manager.onDragMoveEvent != null )
		{
			this.m_tap_manager.onDragMoveEvent( Vector2.zero, delta );
		}
	}

	private void OnDragStart()
	{
	}

	private void OnDragEnd()
	{
		if ( this.m_tap_manager.onDragEndEvent != null )
		{
			this.m_tap_manager.onDragEndEvent( UICamera.currentTouch.pos );
		}
	}
	#endregion
}
