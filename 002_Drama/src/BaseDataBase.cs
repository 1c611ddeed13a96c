// データベースを作る時に参考にしたデータベース
// http://dev.mysql.com/doc/refman/5.1/ja/tables.html
// Tablesの部分を参照に。

public abstract class BaseDataBase
{
	/// <summary>
	/// Each subclass writes its base data into the given BinaryData.
	/// </summary>
	public abstract void ConvertBaseDataToBinaryData(BinaryData bd);
}
