/// <summary>
/// A table record found by one id (the "id" column of its table file).
/// </summary>
public class BinaryData
{
	public IdKey key;
}

/// <summary>
/// A table record found by two ids (the "id_1" and "id_2" columns).
/// </summary>
public class PairIdRecord
{
	public PairIdKey key;
}

/// <summary>
/// A table record found by an id and a level (the "id" and "level" columns).
/// </summary>
public class LevelRecord
{
	public LevelKey key;
}
