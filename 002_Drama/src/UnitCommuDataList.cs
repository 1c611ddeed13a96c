/*
 * Holds one serif set's conversation data for one commu type; datas starts null.
 */
using System.Collections.Generic;

/// <summary>
/// 指定のタイプの会話一覧
/// </summary>
public class UnitCommuDataList
{
	public int serif_set_id;
	public int commu_type;	// BaseConstants.COMMU_TYPE
	public List<SvUnitCommuData> datas;
}
