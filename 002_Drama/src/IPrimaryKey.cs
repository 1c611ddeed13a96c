/// <summary>
/// The key of a table record. Keys compare by value, so a lookup key equals the stored one.
/// </summary>
public interface IPrimaryKey
{
}

/// <summary>
/// A record key of one id.
/// </summary>
public class IdKey : IPrimaryKey
{
	public int id;

	public IdKey(int id) { this.id = id; }

	public override bool Equals(object obj)
	{
		IdKey other = obj as IdKey;
		return other != null && other.id == id;
	}

	public override int GetHashCode() { return id; }

	public override string ToString() { return id.ToString(); }
}

/// <summary>
/// A record key of two ids.
/// </summary>
public class PairIdKey : IPrimaryKey
{
	public int id_1;
	public int id_2;

	public PairIdKey(int id_1, int id_2) { this.id_1 = id_1; this.id_2 = id_2; }

	public override bool Equals(object obj)
	{
		PairIdKey other = obj as PairIdKey;
		return other != null && other.id_1 == id_1 && other.id_2 == id_2;
	}

	public override int GetHashCode() { return id_1 * 397 ^ id_2; }

	public override string ToString() { return id_1 + "_" + id_2; }
}

/// <summary>
/// A record key of an id and a level.
/// </summary>
public class LevelKey : IPrimaryKey
{
	public int id;
	public int level;

	public LevelKey(int id, int level) { this.id = id; this.level = level; }

	public override bool Equals(object obj)
	{
		LevelKey other = obj as LevelKey;
		return other != null && other.id == id && other.level == level;
	}

	public override int GetHashCode() { return id * 397 ^ level; }

	public override string ToString() { return id + "_lv" + level; }
}
