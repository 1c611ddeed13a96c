using System;
using System.Collections.Generic;

/// <summary>
/// The record tables every scene uses, loaded once the common content is in.
/// </summary>
public class CommonTblLoad : DataTableLoader
{
	private static readonly Dictionary<string, Type> s_define = new Dictionary<string, Type>
	{
	};

	public override Dictionary<string, Type> DataDefine { get { return s_define; } }
}
