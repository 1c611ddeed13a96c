using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a battle hero's model the material of its form: the normal one, or the awakened one
/// while the hero is awoken. Materials sit beside the model: "&lt;model&gt;_.mat" and
/// "&lt;model&gt;_awake_.mat" under CHARA_MDL_PATH/Materials/.
/// </summary>
public class CharaMaterialSwitcher : MonoBehaviour
{
	private const string MATERIAL_DIR		= "Materials/";
	private const string SUFFIX_NORMAL		= "_";
	private const string SUFFIX_AWAKE		= "_awake_";

	[SerializeField] private Material m_material = null;

	/// <summary>
	/// Loads the material of the hero's form.
	/// </summary>
	public void Load(ClHeroData cl_hero_data, bool awaken)
	{
		m_material = ResourceLoader.Load(GetMaterialPath(cl_hero_data, awaken)) as Material;
	}

	/// <summary>
	/// Puts the loaded material on every renderer under root (nothing when none was found).
	/// </summary>
	public void SetMaterial(Transform root)
	{
		if (m_material == null)
		{
			return;
		}
		foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
		{
			renderer.material = m_material;
		}
	}

	/// <summary>
	/// Both materials of the hero, for loading ahead of the battle.
	/// </summary>
	public static List<string> GetMaterialPathAll(ClHeroData cl_hero_data)
	{
		List<string> path_list = new List<string>();
		path_list.Add(GetMaterialPath(cl_hero_data, false));
		path_list.Add(GetMaterialPath(cl_hero_data, true));
		return path_list;
	}

	private static string GetMaterialPath(ClHeroData cl_hero_data, bool awaken)
	{
		return BtlDef.CHARA_MDL_PATH + MATERIAL_DIR + cl_hero_data.mdl_name + (awaken ? SUFFIX_AWAKE : SUFFIX_NORMAL) + ".mat";
	}
}
