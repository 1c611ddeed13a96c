/*
 * Shows a 3D model inside a UI texture by rendering it with a separately instantiated camera, with
 * the model parented under that camera at a computed offset. Create either loads the model by name
 * from an asset bundle in a coroutine and then calls the GameObject overload, or takes a prefab
 * directly; it builds the camera and a root, blanks the camera's culling mask and queues a step
 * chain in m_proc. Update runs one step per frame: CreateShadow, then SetAngle applies the start
 * rotation, Activate restores the culling mask and Fade raises alpha to 1. Dragging turns the
 * model within the yaw limits, and OnDestroy removes the camera and unloads the bundle.
 */
using UnityEngine;
using System.Collections;

public class ModelPreviewTexture : UITexture
{
	protected Camera    m_preview_camera;
	protected GameObject m_preview_model;
	protected GameObject m_model_root;
	
	Vector3	m_default_angle;
	
	string m_model_name;

	public float		m_camera_size;
	public Vector3		m_model_pos;
	public GameObject	m_camera_prefab;
	public float		m_angle_y_min = -75.0f;
	public float		m_angle_y_max = 75.0f;

	protected float		m_angle;

	BoxCollider m_box_collider;

	Procedure	m_proc = new Procedure();

	int     m_camera_culling_mask;

	protected override void Awake()
	{
		base.Awake();
	}

	//最初は透明
	protected override void OnEnable()
	{
		alpha = 0;
		base.OnEnable();
	}

	public void Create(string model_name, Vector3 default_angle, Vector3 model_pos, float angle_y = 0.0f, float angle_y_min = -180.0f, float angle_y_max = +180.0f, float camera_size = 0)
	{
		// Removes the previous camera, and with it the model parented under it, and unloads the
		// previous bundle before loading the new one. Clearing m_proc stops any step chain left
		// over from the old model.
		if (m_preview_camera != null)
		{
			Destroy(m_preview_camera.gameObject);
		}
		if (m_model_name != null)
		{
			AssetBundleData.Unload(m_model_name, true);
		}
		m_model_name = model_name;
		m_proc.Func = null;
		StartCoroutine(LoadModel(model_name, default_angle, model_pos, angle_y, angle_y_min, angle_y_max, camera_size));
	}

	private IEnumerator LoadModel(string model_name, Vector3 default_angle, Vector3 model_pos, float angle_y = 0.0f, float angle_y_min = -180.0f, float angle_y_max = +180.0f, float camera_size = 0)
	{
		//モデルを取得
		var itr = AssetBundleManager.LoadAsset<GameObject>(model_name, false);
		// Advances the loader one step per frame. Afterwards Current holds the loaded asset; if it
		// is null, nothing is created.
		while (itr.MoveNext())
		{
			yield return null;
		}

		if (itr.Current != null)
		{

			Create(itr.Current, default_angle, model_pos, angle_y, angle_y_min, angle_y_max, camera_size);

			this.gameObject.SetActive(true);
		}
	}

	public void Create(GameObject preview_model, Vector3 default_angle, Vector3 model_pos, float angle_y = 0.0f, float angle_y_min = -180.0f, float angle_y_max = +180.0f, float camera_size = 0)
	{
		if (m_preview_camera != null)
		{
			Destroy(m_preview_camera.gameObject);
		}
		//表示用カメラを取得
		if (m_camera_prefab)
		{
			m_preview_camera = (SceneManager.Instantiate(m_camera_prefab) as GameObject).GetComponent<Camera>();
		}
		else
		{
			var prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/ModelPreviewCamera1.prefab");
			m_preview_camera = (SceneManager.Instantiate(prefab) as GameObject).GetComponent<Camera>();
		}
		
		GameObject model = SceneManager.Instantiate(preview_model) as GameObject;
		
		//レイヤーを変更
		model.layer = LayerMask.NameToLayer("model_preview");
		Transform[] transforms = model.GetComponentsInChildren<Transform>();
		foreach (Transform t in transforms)
		{
			t.gameObject.layer = model.layer;
		}
		
		//カメラのサイズを調整する
		if (camera_size == 0)
		{
			BoxCollider col = model.GetComponent<BoxCollider>();
			// When camera_size is 0, the model must have a BoxCollider. For example, a collider of
			// size 4×2 gives Max(4, 3)/2 = 2 as the orthographic size, and the negated collider
			// center places the model's middle on the camera axis, 100 units in front.
			m_camera_size = Mathf.Max(col.size.x, col.size.y * 1.5f) / 2;
			m_model_pos = new Vector3(-col.center.x, -col.center.y, 100);
		}
		else
		{
			m_camera_size = camera_size;
			m_model_pos = model_pos;
		}

		m_preview_camera.orthographicSize = m_camera_size;
		
		{
			
			//ルート用の作成
			GameObject root = new GameObject("model_root");
			root.transform.parent = m_preview_camera.transform;
			root.transform.localPosition = m_model_pos;
			root.transform.localRotation = Quaternion.identity;
			root.transform.localScale = Vector3.one;
			
			//カメラの子供にする
			model.transform.parent = root.transform;
			model.transform.localPosition = Vector3.zero;
			model.transform.localRotation = Quaternion.identity;
			model.transform.localScale = Vector3.one;
			
			// モデルの設定角度を保存する
			m_default_angle = default_angle;
			
			// カメラの角部を保存(マニュアルをあらかじめ設定しなくてはならない)
			m_angle = angle_y;
			m_angle_y_min = angle_y_min;
			m_angle_y_max = angle_y_max;
			
			// プレビューモデルを保存する
			m_preview_model = model;
			m_model_root = root;

			// 初期時は描画しない
			m_camera_culling_mask = m_preview_camera.cullingMask;
			m_preview_camera.cullingMask = 0;

			// コライダーが設定されていなければ専用のコライダーを追加する
			if (m_box_collider == null)
			{
				m_box_collider = gameObject.AddComponent<BoxCollider>();
			}
			
			// コライダーのサイズを合わせる
			ResizeCollider();
			
			m_proc.Func = CreateShadow;
		}
	}

	private void CreateShadow()
	{
		m_proc.Func = SetAngle;
	}
	
	public void Update()
	{
		base.Update();
		
		m_proc.Execute();

		if (m_preview_camera != null)
		{
			//カメラのサイズを調整する
			m_preview_camera.orthographicSize = m_camera_size;

			// Both values are reapplied every frame, so edits to the public m_camera_size and
			// m_model_pos take effect while the preview runs.
			m_model_root.transform.localPosition = m_model_pos;
		}
	}

	//初期表示角度にする
	private void SetAngle()
	{
		if (m_preview_model == null)
		{
			return;
		}
		
		//指定の向きまで回転
		m_preview_model.transform.Rotate(m_default_angle.x, 0, 0);
		m_preview_model.transform.Rotate(0, m_default_angle.y, 0);
		m_preview_model.transform.Rotate(0, 0, m_default_angle.z);
		
		m_preview_model.transform.Rotate(0, m_angle, 0);
		
		m_proc.Func = Activate;
	}
	
	private void Activate()
	{
		if (m_preview_camera == null)
		{
			return;
		}
		
		m_preview_camera.cullingMask = m_camera_culling_mask;
		
		m_proc.Func = Fade;
	}
	
	void Fade()
	{
		// At 8 per second, the fade from 0 to 1 takes about an eighth of a second.
		alpha += Time.deltaTime * 8;
		
		if (alpha >= 1)
		{
			alpha = 1;
			m_proc.Func = null;
		}
	}
	
	//ドラッグ中の回転
	protected virtual void OnDrag(Vector2 delta)
	{
		// A drag across the full screen width covers the whole yaw range. For example, with limits
		// of -75..75 on a 1000-pixel screen, delta.x 100 gives 15 degrees.
		float angle = delta.x * (m_angle_y_max - m_angle_y_min) / Screen.width;
		
		float angle_y = m_angle - angle;
		
		// Wraps the result into -180..180 before it is clamped to the limits.
		if (angle_y < -180)
		{
			angle_y += 360;
		}
		else if (angle_y > 180)
		{
			angle_y -= 360;
		}
		
		//角度の偏りを修正
		angle_y = Mathf.Clamp(angle_y, m_angle_y_min, m_angle_y_max);
		
		// Rotates by the difference only, because the model already carries m_angle.
		m_preview_model.transform.Rotate(0, angle_y - m_angle, 0);
		m_angle = angle_y;
	}
	
	//クリック時に呼ばれる
	protected virtual void OnClick()
	{
	}
	

	protected virtual void OnDestroy()
	{
		if( m_preview_camera != null )
		{
			Destroy(m_preview_camera.gameObject);
		}
		if (m_model_name != null)
		{
			AssetBundleData.Unload(m_model_name, true);
		}
	}
}
