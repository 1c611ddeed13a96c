using System;
using System.Collections.Generic;

/// <summary>
/// The record tables the battle uses.
/// </summary>
public class BtlTblLoad : DataTableLoader
{
	private static readonly Dictionary<string, Type> s_define = new Dictionary<string, Type>
	{
	};

	public override Dictionary<string, Type> DataDefine { get { return s_define; } }
}
