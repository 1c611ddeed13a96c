/*
 * A world-space icon that follows a target object, shrinks as the sim camera zooms in and forwards
 * taps, presses and drags. SimIconManager activates it and calls Exec on it every frame.
 */
using UnityEngine;

public class SimIcon : MonoBehaviour 
{

	const string path = "obj_icon_";
	const string resource_path = "obj_resource_icon_";

	public	SIM_ICON_TYPE			m_icon_type;
	public	SIM_RESOURCE_ICON_TYPE	m_resource_icon_type;

	public	UISprite				m_ui_sprite;

	public	GameObject				m_target_obj;

	public	float					m_icon_height		= 10.0f;
	public	float					m_icon_height_ship	= 10.0f;

	SimCamera						m_camera;

	Transform	cachedTransform;
	Vector3	initScale;

	void Awake ()
	{
		cachedTransform = transform;
		//UIをレイヤーで分離している
		gameObject.layer = 18;

		m_camera = Camera.main.gameObject.GetComponent<SimCamera>();
	}

	void Start ()
	{
		initScale = cachedTransform.localScale;
	}

	public void SetSprite(SIM_ICON_TYPE type)
	{
		m_icon_type = type;
		// The numeric type is padded to two digits, so type 3 becomes "obj_icon_03"; resource
		// icons use the lowercased enum name.
		m_ui_sprite.spriteName = path + ( (int)type ).ToString("00");
	}
	public void SetSprite(SIM_RESOURCE_ICON_TYPE type)
	{
		m_resource_icon_type = type;
		m_ui_sprite.spriteName = resource_path + type.ToString().ToLower();
	}

	public void SetTarget(GameObject obj)
	{
		// A null target is ignored, so the previous target stays.
		if(obj == null){
			return;
		}

		m_target_obj = obj;
	}

	public void Exec(){
		if(enabled == false){
			return;
		}
		// initScale is zero until Start has run, so nothing moves until the first frame after
		// activation.
		if(m_target_obj != null && initScale != Vector3.zero){

			var base_size = 60f;
			// Below orthographic size 60 the scale is size/60 of initScale: size 30 gives dif 30,
			// per 0.5, Lerp result 0.5, so half size; z is kept at 1.
			if(m_camera.m_camera.orthographicSize < base_size){
				var dif = base_size - m_camera.m_camera.orthographicSize;
				var per = dif / base_size;
				per = Mathf.Lerp(1, 0, per);
				Vector3 scale = initScale * per;
				scale.z = 1;
				cachedTransform.localScale = scale;
			}else{
				cachedTransform.localScale = initScale;
			}

			// Any resource type other than NONE uses the ship height.
			if(m_resource_icon_type != SIM_RESOURCE_ICON_TYPE.NONE){
				//船の
				cachedTransform.position = m_target_obj.transform.position + (Vector3.up * m_icon_height_ship);
			}else{
				cachedTransform.position = m_target_obj.transform.position + (Vector3.up * m_icon_height);
			}


		}
	}

	void OnClick() {
		// Taps are forwarded only when the target has a SimTapObject.
		var sim_tap_object = m_target_obj.GetComponent<SimTapObject>();
		if(sim_tap_object != null){
			sim_tap_object.OnIconTapEvent();
		}
	}
	void OnPress( bool isPressed ) {
		// Presses and drags on the icon are passed on to the sim camera.
		if(m_camera != null){
			m_camera.OnPress(isPressed);
		}
	}
	void OnDrag( Vector2 delta ){
		if(m_camera != null){
			m_camera.OnDrag( delta );
		}
	}
	
}
