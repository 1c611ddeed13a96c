using System;
using System.Collections.Generic;

/// <summary>
/// The record tables the formation editor and the debug battle launcher use.
/// </summary>
public class EditTblLoad : DataTableLoader
{
	private static readonly Dictionary<string, Type> s_define = new Dictionary<string, Type>
	{
		{ "BtlShipFormationData", typeof(BtlShipFormationData) },
		{ "BtlShipFormationDebugData", typeof(BtlShipFormationDebugData) },
		{ "BtlShipPlacementData", typeof(BtlShipPlacementData) },
		{ "BtlShipPlacementExData", typeof(BtlShipPlacementExData) },
		{ "ClCrewData", typeof(ClCrewData) },
	};

	public override Dictionary<string, Type> DataDefine { get { return s_define; } }
}
