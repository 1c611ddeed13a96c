using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Preview of a hero's model with its crew around it, drawn into a texture by the preview camera.
/// A new preview loads the models and fades the texture in; IsFading holds until it has.
/// </summary>
public class CharacterModelPreviewTexture : MonoBehaviour
{
	private const float CREW_SPACING	= 1.2f;	// between crew models, side by side
	private const float CREW_BACK		= -1.0f;	// crew stand behind the hero

	[SerializeField] private UITexture	m_texture			= null;
	[SerializeField] private Transform	m_model_root		= null;
	[SerializeField] private GameObject	m_rarity_effect		= null;	// shown for high rarity heroes
	[SerializeField] private float		m_fade_time			= 0.3f;

	private List<GameObject>	m_models		= new List<GameObject>();
	private List<string>		m_paths			= new List<string>();
	private bool				m_loading		= false;
	private float				m_fade_timer	= -1.0f;

	public bool IsFading { get { return m_loading || m_fade_timer >= 0.0f; } }

	public void CreateHero(int hero_id, SvUserCrewData[] crews, int rarity)
	{
		Destroy();
		if (m_rarity_effect != null)
		{
			m_rarity_effect.SetActive(HeroUtil.IsHighRarity(rarity));
		}

		ClHeroData cl_hero = DataTableManager.GetData<ClHeroData>(hero_id);
		if (cl_hero != null)
		{
			m_paths.Add(BtlDef.CHARA_MDL_PATH + cl_hero.mdl_name + ".prefab");
		}
		if (crews != null)
		{
			foreach (SvUserCrewData crew in crews)
			{
				ClCrewData cl_crew = DataTableManager.GetData<ClCrewData>(crew.crew_id);
				if (cl_crew != null)
				{
					m_paths.Add(BtlDef.CHARA_MDL_PATH + cl_crew.at_mdl_id + ".prefab");
				}
			}
		}
		m_texture.alpha = 0.0f;
		StartCoroutine(Load(m_paths.ToArray(), cl_hero != null));
	}

	/// <summary>
	/// Removes the models of the preview and releases them.
	/// </summary>
	public void Destroy()
	{
		StopAllCoroutines();
		foreach (GameObject model in m_models)
		{
			if (model != null)
			{
				UnityEngine.Object.Destroy(model);
			}
		}
		m_models.Clear();
		if (m_paths.Count > 0)
		{
			AssetBundleManager.UnloadFile(m_paths.ToArray());
			m_paths.Clear();
		}
		m_loading = false;
		m_fade_timer = -1.0f;
	}

	private IEnumerator Load(string[] paths, bool has_hero)
	{
		m_loading = true;
		if (AssetBundleManager.LoadFile(paths, false))
		{
			while (!AssetBundleManager.IsDone)
			{
				yield return null;
			}
		}

		int crew_index = 0;
		int crew_count = has_hero ? paths.Length - 1 : paths.Length;
		for (int i = 0; i < paths.Length; i++)
		{
			GameObject prefab = ResourceLoader.Load(paths[i]) as GameObject;
			if (prefab == null)
			{
				continue;
			}
			GameObject model = (GameObject)UnityEngine.Object.Instantiate(prefab);
			model.transform.parent = m_model_root;
			model.transform.localScale = Vector3.one;
			model.transform.localRotation = Quaternion.identity;
			if (has_hero && i == 0)
			{
				model.transform.localPosition = Vector3.zero;
			}
			else
			{
				float x = (crew_index - (crew_count - 1) * 0.5f) * CREW_SPACING;
				model.transform.localPosition = new Vector3(x, 0.0f, CREW_BACK);
				crew_index++;
			}
			m_models.Add(model);
		}
		m_loading = false;
		m_fade_timer = 0.0f;
	}

	private void Update()
	{
		if (m_fade_timer < 0.0f)
		{
			return;
		}
		m_fade_timer += Time.deltaTime;
		if (m_fade_timer >= m_fade_time)
		{
			m_texture.alpha = 1.0f;
			m_fade_timer = -1.0f;
		}
		else
		{
			m_texture.alpha = m_fade_timer / m_fade_time;
		}
	}
}
