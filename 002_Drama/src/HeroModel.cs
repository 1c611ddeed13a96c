using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero's model on the island.
/// </summary>
public class HeroModel : CharaModel
{
	private ClHeroData	m_hero_data;
	private bool		m_use_motion;

	/// <param name="awoken">whether the hero is awoken; an awoken hero keeps the same model</param>
	/// <param name="use_motion">whether the model gets its unit type's motions</param>
	public HeroModel(Transform parent, int hero_id, bool awoken, bool use_motion) : base(parent)
	{
		m_hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
		m_use_motion = use_motion;
	}

	protected override string GetMdlPath()
	{
		return GetMdlPath(m_hero_data);
	}

	protected override string GetMotionSetPath()
	{
		return m_use_motion ? GetMotionSetPath(m_hero_data.unit_type) : null;
	}

	protected override float GetScale()
	{
		return m_hero_data.scale;
	}

	private static string GetMdlPath(ClHeroData hero_data)
	{
		return BtlDef.CHARA_MDL_PATH + hero_data.mdl_name + ".prefab";
	}

	/// <summary>
	/// The assets a hero's model needs: the model and its motion set.
	/// </summary>
	public static List<string> GetAssetList(int hero_id)
	{
		ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
		List<string> list = new List<string>();
		list.Add(GetMdlPath(hero_data));
		list.Add(GetMotionSetPath(hero_data.unit_type));
		return list;
	}
}
