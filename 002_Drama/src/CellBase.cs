/// <summary>
/// One cell of a grid data file (GridDataBase): each kind of cell says how it is reset and how it
/// is written and read, field by field in the same order.
/// </summary>
public abstract class CellBase
{
	// 初期化
	public abstract void Init();

	// ファイル書き込み
	public abstract void TextWrite(TextWriter tw);

	// ファイル読み込み
	public abstract void TextRead(TextReader tr);
}
