using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A crew member's model on the island.
/// </summary>
public class CrewModel : CharaModel
{
	private int m_crew_id;

	public CrewModel(Transform parent, int crew_id) : base(parent)
	{
		m_crew_id = crew_id;
	}

	protected override string GetMdlPath()
	{
		return GetMdlPath(m_crew_id);
	}

	protected override string GetMotionSetPath()
	{
		return GetMotionSetPath(BaseDataManager.GetBaseData().crewList[m_crew_id].unit_type_id);
	}

	private static string GetMdlPath(int crew_id)
	{
		return BtlDef.CHARA_MDL_PATH + DataTableManager.GetData<ClCrewData>(crew_id).at_mdl_id + ".prefab";
	}

	/// <summary>
	/// The assets a crew member's model needs: the model and its motion set.
	/// </summary>
	public static List<string> GetAssetList(int crew_id)
	{
		List<string> list = new List<string>();
		list.Add(GetMdlPath(crew_id));
		list.Add(GetMotionSetPath(BaseDataManager.GetBaseData().crewList[crew_id].unit_type_id));
		return list;
	}
}
