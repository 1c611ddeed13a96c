using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Loads record tables: DataDefine names each table file (Assets/Download/Data/Tables/&lt;name&gt;.txt)
/// and its record type. A table file is tab-separated text: a header line of column names, then one
/// record a line. The key columns are "id" (BinaryData), "id_1"/"id_2" (PairIdRecord) or "id"/"level"
/// (LevelRecord); the other columns are the record's public fields by name. Array cells are
/// comma-separated, "\n" in a text cell is a line break, an empty cell keeps the default, and lines
/// starting with "#" are comments.
/// </summary>
public abstract class DataTableLoader : DataLoaderBase
{
	public const string DATA_PATH = "Assets/Download/Data/Tables/";

	public abstract Dictionary<string, Type> DataDefine { get; }

	private Dictionary<Type, string> m_asset_datas = new Dictionary<Type, string>();

	protected override void Awake()
	{
		base.Awake();
		DataTableManager.Add(this);
	}

	protected override void OnDestroy()
	{
		DataTableManager.Remove(this);
		base.OnDestroy();
	}

	protected override void LoadBinary()
	{
		foreach (KeyValuePair<string, Type> p in DataDefine)
		{
			TextAsset t = ResourceLoader.Load(DATA_PATH + p.Key + ".txt") as TextAsset;
			if (t == null)
			{
				Debug.LogWarning("DataTableLoader: no table " + p.Key);
				continue;
			}
			m_asset_datas[p.Value] = t.text;
		}
	}

	protected override void ThreadWorker()
	{
		foreach (KeyValuePair<Type, string> p in m_asset_datas)
		{
			Dictionary<IPrimaryKey, object> data = ParseTable(p.Key, p.Value);
			Datas[p.Key] = data;
			DataTableManager.AddData(p.Key, data);
		}
		m_asset_datas.Clear();
	}

	public static Dictionary<IPrimaryKey, object> ParseTable(Type type, string text)
	{
		Dictionary<IPrimaryKey, object> table = new Dictionary<IPrimaryKey, object>();
		string[] header = null;
		int line_no = 0;
		using (StringReader sr = new StringReader(text))
		{
			string line;
			while ((line = sr.ReadLine()) != null)
			{
				line_no++;
				if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
				string[] cells = line.Split('\t');
				if (header == null)
				{
					header = cells;
					continue;
				}
				object record = Activator.CreateInstance(type, true);
				Dictionary<string, string> values = new Dictionary<string, string>();
				for (int i = 0; i < header.Length && i < cells.Length; i++)
				{
					string column = header[i].Trim();
					values[column] = cells[i];
					FieldInfo f = type.GetField(column, BindingFlags.Instance | BindingFlags.Public);
					if (f == null || f.Name == "key" || cells[i].Length == 0) continue;
					f.SetValue(record, ParseValue(f.FieldType, cells[i], type.Name + " line " + line_no));
				}
				IPrimaryKey key = MakeKey(record, values, type.Name + " line " + line_no);
				if (table.ContainsKey(key)) throw new FormatException(type.Name + " line " + line_no + ": key " + key + " repeats");
				table.Add(key, record);
			}
		}
		return table;
	}

	private static int KeyInt(Dictionary<string, string> values, string column, string where)
	{
		string s;
		if (!values.TryGetValue(column, out s)) throw new FormatException(where + ": no " + column + " column");
		return int.Parse(s, CultureInfo.InvariantCulture);
	}

	private static IPrimaryKey MakeKey(object record, Dictionary<string, string> values, string where)
	{
		BinaryData bd = record as BinaryData;
		if (bd != null) return bd.key = new IdKey(KeyInt(values, "id", where));
		PairIdRecord pr = record as PairIdRecord;
		if (pr != null) return pr.key = new PairIdKey(KeyInt(values, "id_1", where), KeyInt(values, "id_2", where));
		LevelRecord lr = record as LevelRecord;
		if (lr != null) return lr.key = new LevelKey(KeyInt(values, "id", where), KeyInt(values, "level", where));
		throw new FormatException(where + ": " + record.GetType().Name + " is not a record type");
	}

	public static object ParseValue(Type type, string cell, string where)
	{
		if (type.IsArray)
		{
			Type et = type.GetElementType();
			string[] parts = cell.Length == 0 ? new string[0] : cell.Split(',');
			Array arr = Array.CreateInstance(et, parts.Length);
			for (int i = 0; i < parts.Length; i++) arr.SetValue(ParseValue(et, parts[i].Trim(), where), i);
			return arr;
		}
		if (type == typeof(string)) return cell.Replace("\\n", "\n");
		if (type.IsEnum) return Enum.Parse(type, cell, true);
		if (type == typeof(bool)) return cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase);
		try { return Convert.ChangeType(cell, type, CultureInfo.InvariantCulture); }
		catch (FormatException) { throw new FormatException(where + ": cannot read '" + cell + "' as " + type.Name); }
	}
}
