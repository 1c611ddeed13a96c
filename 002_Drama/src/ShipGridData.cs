/*
 * Extends the base grid data with ship ID, level and XYZ size, and stores one ShipCell per cell.
 * Write and read handle the base fields first, then these five integers, then every cell in order,
 * so both sides must keep that sequence.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 船グリッド情報
/// ゲーム内で使用するグリッドデータファイルクラス
/// </summary>
public class ShipGridData : GridDataBase
{
	public int m_ship_id;	// 船ID
	public int m_level;		// レベル
	
	// グリッドの空間サイズ（レベル補正考慮）
	public int m_size_x;
	public int m_size_y;
	public int m_size_z;

	// コンストラクタ
	public ShipGridData()
	{
		// Level defaults to 1 when not read from a file.
		m_level = 1;
	}

	public ShipGridData(int numberOfRows, int numberOfColumns, float cellSize, ShipCell[] cells) :
		base(numberOfRows, numberOfColumns, cellSize, cells)
	{
		m_level = 1;
	}

	// ファイル書き込み
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteInt32(m_ship_id);
		tw.WriteInt32(m_level);
		tw.WriteInt32(m_size_x);
		tw.WriteInt32(m_size_y);
		tw.WriteInt32(m_size_z);

		if (m_cells != null) {
			foreach (CellBase cell_data in m_cells) {
				ShipCell cell = cell_data as ShipCell;
				// Writing stops at the first cell that is not a ShipCell, after a warning, so
				// later cells are not written.
				if (cell == null) {
					Debug.LogWarning("Gridデータが作成されていません");
					return;
				}
				cell.TextWrite(tw);
			}
		}
	}

	// ファイル読み込み
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		this.m_ship_id = tr.ReadInt32();
		this.m_level = tr.ReadInt32();
		this.m_size_x = tr.ReadInt32();
		this.m_size_y = tr.ReadInt32();
		this.m_size_z = tr.ReadInt32();

		// セルの生成
		m_cells = new ShipCell[CellCount];
		// Cells are sized from CellCount after the base fields are read, so the row and column
		// counts must come first.
		for (int i = 0; i < m_cells.Length; i++)
		{
			m_cells[i] = new ShipCell();
			m_cells[i].TextRead(tr);
		}
	}

	public override void CreateCell(int numberOfRows, int numberOfColumns, float cell_size)
	{
		base.CreateCell(numberOfRows, numberOfColumns, cell_size);
			
		// セルの生成
		int cell_count = m_numberOfRows * m_numberOfColumns;
		m_cells = new ShipCell[cell_count];
		for (int i = 0; i < m_cells.Length; i++) {
			m_cells[i] = new ShipCell();
		}
	}
}
