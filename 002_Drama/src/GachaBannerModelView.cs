using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 3D view of a pickup banner: the pickup heroes' models stand on a stage of their own, seen by a
/// camera that draws into the banner's texture. Initialize starts loading the models,
/// IsLoadDone tells when they are there, InitModel builds the stage, BeginMotionAtIndex shows one
/// hero and plays its motion, Destroy takes the stage down again.
/// </summary>
public class GachaBannerModelView : MonoBehaviour
{
	/// <summary>
	/// The stage is built far below the scene so nothing else is in the camera's view.
	/// </summary>
	private static readonly Vector3 STAGE_POSITION = new Vector3(0f, -2000f, 0f);
	private const int RENDER_TEXTURE_SIZE = 512;

	private string m_view_name;
	private SvGachaLineup[] m_pickups;
	private UITexture m_target;
	private string[] m_model_paths;
	private bool m_initialized = false;

	private GameObject m_stage;
	private Camera m_camera;
	private RenderTexture m_render_texture;
	private List<GameObject> m_models = new List<GameObject>();

	/// <summary>
	/// view_name names the stage objects, so the stages of several banners can be told apart.
	/// </summary>
	public void Initialize(string view_name, SvGachaLineup[] pickups, UITexture target)
	{
		m_view_name = view_name;
		m_pickups = pickups ?? new SvGachaLineup[0];
		m_target = target;

		m_model_paths = new string[m_pickups.Length];
		for (int i = 0; i < m_pickups.Length; ++i)
		{
			ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(m_pickups[i].hero_data.hero_id);
			m_model_paths[i] = BtlDef.CHARA_MDL_PATH + hero_data.mdl_name + ".prefab";
		}
		if (m_model_paths.Length > 0)
		{
			AssetBundleManager.LoadFile(m_model_paths, false);
		}
		m_initialized = true;
	}

	public bool IsLoadDone()
	{
		return m_initialized && AssetBundleManager.IsDone;
	}

	/// <summary>
	/// Builds the stage once the models are loaded; every model starts hidden.
	/// </summary>
	public void InitModel()
	{
		if (m_stage != null)
		{
			return;
		}

		m_stage = InstantiateOrNew(CUIPrefabName.GACHA_BANNER_HERO_POS);
		m_stage.name = "gacha_banner_stage_" + m_view_name;
		m_stage.transform.position = STAGE_POSITION;

		GameObject camera_obj = InstantiateOrNew(CUIPrefabName.GACHA_BANNER_CAMERA);
		camera_obj.name = "gacha_banner_camera_" + m_view_name;
		// The prefab's own position is the camera's place relative to the stage.
		Vector3 camera_offset = camera_obj.transform.localPosition;
		camera_obj.transform.parent = m_stage.transform;
		camera_obj.transform.localPosition = camera_offset;
		m_camera = camera_obj.GetComponentInChildren<Camera>();
		if (m_camera == null)
		{
			m_camera = camera_obj.AddComponent<Camera>();
		}
		m_render_texture = new RenderTexture(RENDER_TEXTURE_SIZE, RENDER_TEXTURE_SIZE, 16);
		m_camera.targetTexture = m_render_texture;
		if (m_target != null)
		{
			m_target.mainTexture = m_render_texture;
		}

		foreach (string path in m_model_paths)
		{
			GameObject model = null;
			Object prefab = ResourceLoader.Load(path);
			if (prefab != null)
			{
				model = (GameObject)Instantiate(prefab);
				model.transform.parent = m_stage.transform;
				model.transform.localPosition = Vector3.zero;
				model.transform.localRotation = Quaternion.identity;
				model.SetActive(false);
			}
			// A missing model keeps its slot, so indices still match the pickups.
			m_models.Add(model);
		}
	}

	/// <summary>
	/// A copy of the prefab at path, or an empty object when there is none.
	/// </summary>
	private static GameObject InstantiateOrNew(string path)
	{
		Object prefab = ResourceLoader.Load(path);
		return (prefab != null) ? (GameObject)Instantiate(prefab) : new GameObject();
	}

	/// <summary>
	/// Shows the model of pickup index and plays its motion; the others are hidden.
	/// </summary>
	public void BeginMotionAtIndex(int index)
	{
		for (int i = 0; i < m_models.Count; ++i)
		{
			if (m_models[i] != null)
			{
				m_models[i].SetActive(i == index);
			}
		}
		if (index < 0 || index >= m_models.Count || m_models[index] == null)
		{
			return;
		}
		Animation anim = m_models[index].GetComponentInChildren<Animation>();
		if (anim != null && anim.clip != null)
		{
			anim.Play(anim.clip.name);
		}
	}

	/// <summary>
	/// Takes the stage down and releases the models' bundles.
	/// </summary>
	public void Destroy()
	{
		if (m_stage != null)
		{
			GameObject.Destroy(m_stage);
			m_stage = null;
		}
		m_models.Clear();
		if (m_render_texture != null)
		{
			m_render_texture.Release();
			m_render_texture = null;
		}
		if (m_model_paths != null && m_model_paths.Length > 0)
		{
			AssetBundleManager.UnloadFile(m_model_paths);
			m_model_paths = null;
		}
	}
}
