/// <summary>
/// A grid data file: rows, columns and cell size, then the cells. The derived data makes its own
/// kind of cells (CreateCell, TextRead) and writes them after its own fields.
/// </summary>
public class GridDataBase
{
	public int m_numberOfRows;		// 行数
	public int m_numberOfColumns;	// 列数
	public float m_cellSize;		// セルサイズ

	// Cells row by row (index = row * columns + column); the array may be of a derived cell type.
	protected CellBase[] m_cells;

	public GridDataBase()
	{
	}

	public GridDataBase(int numberOfRows, int numberOfColumns, float cellSize, CellBase[] cells)
	{
		m_numberOfRows = numberOfRows;
		m_numberOfColumns = numberOfColumns;
		m_cellSize = cellSize;
		m_cells = cells;
	}

	/// <summary>
	/// セル数
	/// </summary>
	public int CellCount
	{
		get { return m_numberOfRows * m_numberOfColumns; }
	}

	/// <summary>
	/// セルリスト (the stored array itself, so a derived cell array can be cast back)
	/// </summary>
	public CellBase[] GetCells()
	{
		return m_cells;
	}

	/// <summary>
	/// Sets the grid size and makes room for its cells; the slots stay empty until the derived data
	/// fills them.
	/// </summary>
	public virtual void CreateCell(int numberOfRows, int numberOfColumns, float cell_size)
	{
		m_numberOfRows = numberOfRows;
		m_numberOfColumns = numberOfColumns;
		m_cellSize = cell_size;
		m_cells = new CellBase[CellCount];
	}

	// ファイル書き込み (the cells are the derived data's to write)
	public virtual void TextWrite(TextWriter tw)
	{
		tw.WriteInt32(m_numberOfRows);
		tw.WriteInt32(m_numberOfColumns);
		tw.WriteFloat(m_cellSize);
	}

	// ファイル読み込み
	public virtual void TextRead(TextReader tr)
	{
		m_numberOfRows = tr.ReadInt32();
		m_numberOfColumns = tr.ReadInt32();
		m_cellSize = tr.ReadFloat();
	}
}
