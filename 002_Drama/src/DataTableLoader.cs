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
/// (LevelRecord); the other columns are the record's public fields by name, a path for a field of a
/// nested record ("place.ship_id", "one[0].file_id": the array grows to hold the index). Array cells
/// are comma-separated, "\n" in a text cell is a line break, an empty cell keeps the default, and
/// lines starting with "#" are comments.
/// </summary>
public abstract class DataTableLoader : DataLoaderBase
{
	public const string DATA_PATH = "Assets/Download/Data/Tables/";

	public abstract Dictionary<string, Type> DataDefine { get; }

	private Dictionary<Type, string> m_asset_datas = new Dictionary<Type, string>();

	protected override void Awake()
	{
		base.Awake();
		// A loader of the same class still on this object (one being unloaded, destroyed at the end of
		// the frame) gives its place and tables over to this one at once, so its end keeps them.
		foreach (Component old in GetComponents(GetType()))
		{
			if (old != this) DataTableManager.Remove((DataTableLoader)old);
		}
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
					if (column == "key" || cells[i].Length == 0) continue;
					SetPath(record, column, cells[i], type.Name + " line " + line_no);
				}
				IPrimaryKey key = MakeKey(record, values, type.Name + " line " + line_no);
				if (table.ContainsKey(key)) throw new FormatException(type.Name + " line " + line_no + ": key " + key + " repeats");
				table.Add(key, record);
			}
		}
		return table;
	}

	// Sets the field a column path names ("a", "a.b", "a[2].b"), making nested records and growing
	// arrays on the way; a path the record does not have is left alone.
	private static void SetPath(object owner, string path, string cell, string where)
	{
		string[] parts = path.Split('.');
		for (int p = 0; p < parts.Length; p++)
		{
			string name = parts[p];
			int index = -1;
			int br = name.IndexOf('[');
			if (br > 0 && name.EndsWith("]"))
			{
				index = int.Parse(name.Substring(br + 1, name.Length - br - 2), CultureInfo.InvariantCulture);
				name = name.Substring(0, br);
			}
			FieldInfo f = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
			if (f == null) return;
			bool last = p == parts.Length - 1;
			if (index < 0)
			{
				if (last) { f.SetValue(owner, ParseValue(f.FieldType, cell, where)); return; }
				object inner = f.GetValue(owner);
				if (inner == null) { inner = Activator.CreateInstance(f.FieldType, true); f.SetValue(owner, inner); }
				owner = inner;
				continue;
			}
			Type et = f.FieldType.GetElementType();
			Array arr = f.GetValue(owner) as Array;
			if (arr == null || arr.Length <= index)
			{
				Array grown = Array.CreateInstance(et, index + 1);
				if (arr != null) Array.Copy(arr, grown, arr.Length);
				arr = grown;
				f.SetValue(owner, arr);
			}
			if (last) { arr.SetValue(ParseValue(et, cell, where), index); return; }
			object element = arr.GetValue(index);
			if (element == null) { element = Activator.CreateInstance(et, true); arr.SetValue(element, index); }
			owner = element;
		}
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
