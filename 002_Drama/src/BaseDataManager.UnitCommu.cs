using System.Collections.Generic;

// The unit talk lookup of BaseDataManager, apart because it takes the sim's UNIT_COMMU_TYPE.
public partial class BaseDataManager
{
	/// <summary>
	/// The lines of one serif set and talk kind (commu_type is the kind's number), in progress
	/// order; null when there are none.
	/// </summary>
	public static UnitCommuDataList GetUnitCommunicationData(int serif_set_id, UNIT_COMMU_TYPE type)
	{
		if (s_base_data == null || s_base_data.unitCommuList == null)
		{
			return null;
		}
		int commu_type = (int)type;
		List<SvUnitCommuData> datas = new List<SvUnitCommuData>();
		foreach (SvUnitCommuData data in s_base_data.unitCommuList)
		{
			if (data != null && data.serif_set_id == serif_set_id && data.commu_type == commu_type) datas.Add(data);
		}
		if (datas.Count == 0)
		{
			return null;
		}
		// A stable sort, so lines of equal progress keep the order they came in.
		List<SvUnitCommuData> sorted = new List<SvUnitCommuData>(datas.Count);
		foreach (SvUnitCommuData data in System.Linq.Enumerable.OrderBy(datas, d => d.progress)) sorted.Add(data);

		UnitCommuDataList list = new UnitCommuDataList();
		list.serif_set_id = serif_set_id;
		list.commu_type = commu_type;
		list.datas = sorted;
		return list;
	}
}
