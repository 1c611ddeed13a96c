/*
 * Maps world positions onto a ship's cell grid. The grid's layout and per-cell flags come from a
 * ShipGridData, and its placement follows a base Transform at the lower-left corner. Incoming
 * positions go through ConvertToNoTilt, which projects them onto the base's rotated X and Z axes
 * to get flat grid coordinates. Cell positions go the other way, rotating column and row offsets
 * by the base rotation. Passability comes from the cell flags unless a PathGrid has been attached,
 * which then decides instead. The static helpers compute and create the base node from a grid
 * centre.
 */
using UnityEngine;
using SimpleAI.Navigation;

// 船のグリッドクラス
public class ShipGrid : SimpleAI.Grid 
{
	public const int NEIGHBOR_CELL_COUNT = 8;	// 周辺ノード数
	private Transform m_grid_base_node = null;		// グリッド生成基点ノード
	private ShipGridData m_ship_grid_data = null;	// 船のグリッドデータ
	private PathGrid m_path_grid = null;			// 動的に変化させたいならこいつをいじる

	// コンストラクタ
	public ShipGrid()
	{}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="grid_base_node">船の原点となるノード</param>
	/// <param name="ship_grid_data">船のグリッドデータ</param>
	public ShipGrid(Transform grid_base_node, ShipGridData ship_grid_data)
	{
		// Fields are set before Awake because Origin reads the base node and the sizes are passed
		// on from the data.
		m_grid_base_node = grid_base_node;
		m_ship_grid_data = ship_grid_data;
		m_numberOfRows = ship_grid_data.m_numberOfRows;
		m_numberOfColumns = ship_grid_data.m_numberOfColumns;
		m_cellSize = ship_grid_data.m_cellSize;
		Awake(this.Origin, m_numberOfRows, m_numberOfColumns, m_cellSize);
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="ship">船本体</param>
	/// <param name="grid_base_node">船の原点となるノード</param>
	/// <param name="ship_grid_data">船のグリッドデータ</param>
	public ShipGrid(ShipBase ship, Transform grid_base_node, ShipGridData ship_grid_data)
	{
		// Same setup as the two-argument constructor.
		m_grid_base_node = grid_base_node;
		m_ship_grid_data = ship_grid_data;
		m_numberOfRows = ship_grid_data.m_numberOfRows;
		m_numberOfColumns = ship_grid_data.m_numberOfColumns;
		m_cellSize = ship_grid_data.m_cellSize;
		Awake(this.Origin, m_numberOfRows, m_numberOfColumns, m_cellSize);
	}

	/// <summary>
	/// セル数
	/// </summary>
	public int CellCount
	{
		get { return m_numberOfRows * m_numberOfColumns; }
	}
	
	/// <summary>
	/// 行数
	/// </summary>
	public int RowCount
	{
		get { return m_numberOfRows; }
	}
	
	/// <summary>
	/// 列数
	/// </summary>
	public int ColumnCount
	{
		get { return m_numberOfColumns; }
	}

	/// <value>船のセルリスト</value>
	public ShipCell[] ShipCells
	{
		// Yields null when the data's cell array is not a ShipCell[]; ShipGridData allocates
		// ShipCell[] when reading or creating cells.
		get { return m_ship_grid_data.GetCells() as ShipCell[]; }
	}
	
	/// <value>パスグリッド</value>
	public PathGrid PathGrid
	{
		get { return m_path_grid; }
	}
	
	/// <value>X軸サイズ</value>
	public int ShipSizeX {
		get { return m_ship_grid_data.m_size_x; }
	}

	/// <value>Y軸サイズ</value>
	public int ShipSizeY {
		get { return m_ship_grid_data.m_size_y; }
	}

	/// <value>Z軸サイズ</value>
	public int ShipSizeZ {
		get { return m_ship_grid_data.m_size_z; }
	}




	/// <summary>
	/// 経路探索用のグリッドを設定します
	/// </summary>
	/// <param name="path_grid">経路探索用のグリッド</param>
	public void SetPathGrid(PathGrid path_grid)
	{
		m_path_grid = path_grid;
	}

	/// <summary>
	/// 「移動不可(false)」か「移動可(true)」のセルかを判定するメソッド
	/// </summary>
	/// <param name="cell_index">セルのインデックス</param>
	/// <returns>移動可能かどうか？</returns>
	public bool CanPassThrough(int cell_index)
	{
		// Once a PathGrid is attached, its blocked state overrides each cell's m_pass_flg.
		if (m_path_grid == null)
		{
			return ShipCells[cell_index].m_pass_flg;
		}
		return !m_path_grid.IsBlocked(cell_index);
	}

	/// <summary>
	/// 引数の値がグリッド内に存在するインデックスの値の場合は true、そうでない場合は false を返します
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <returns>グリッド内に有効なインデックスの値かどうか？</returns>
	public bool IsValidIndexRange(int index)
	{
		if (0 <= index && index < CellCount)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// グリッドのセル地点の高さを計算して返します
	/// </summary>
	/// <param name="index">指定セルのインデックス</param>
	/// <returns>Y座標の値</returns>
	public float GetCellPositionY(int index)
	{
		// Returns 0 when the index is past the last cell or the cell is null.
		if	(( ShipCells.Length > index)
		 &&	(ShipCells[index] != null))
		{
			// The column's distance from the grid origin is passed as the width argument.
			return CalcPostionY( GetColumn( index ) * m_cellSize, ShipCells[index].m_height );
		}
		//失敗したら0を返す
		return 0.0f;
	}
	

	/// <summary>
	/// 高さを計算する
	/// </summary>
	/// <param name="width">横</param>
	/// <param name="height">高さ</param>
	/// <returns>高さの値</returns>
	private float CalcPostionY(float width, float height)
	{
		// Rotates the (width, height) pair by the base node's Z angle and keeps the vertical part:
		// at 0° the result is the cell height, at 90° it is the column distance.
		var radwZ = BtlFunc.DEGtoRAD(m_grid_base_node.rotation.eulerAngles.z);
		
		var sinZ = BtlFunc.BtlSin(radwZ);
		var cosZ = BtlFunc.BtlCos(radwZ);
		
		//高さ当たり判定を計算する
		return height * cosZ + width *sinZ;
	}

	/// <summary>
	/// グリッドのX軸上ベクトルを取得します。
	/// </summary>
	/// <returns>X軸上ベクトル</returns>
	public Vector3 GetKXAxis()
	{
		if (m_grid_base_node != null) {
			return m_grid_base_node.right;
		}

		return Vector3.right;
	}

	/// <summary>
	/// グリッドのZ軸上ベクトルを取得します。
	/// </summary>
	/// <returns>Z軸上ベクトル</returns>
	public Vector3 GetKZAxis()
	{
		if (m_grid_base_node != null) {
			return m_grid_base_node.forward;
		}

		return Vector3.forward;
	}

	/// <summary>
	/// グリッドの回転情報も含めた角度を度数で取得します。
	/// </summary>
	/// <returns>回転情報が付加された角度の値</returns>
	public float GetGridBaseRotY()
	{
		if (m_grid_base_node != null) {
			return m_grid_base_node.rotation.eulerAngles.y;
		}

		return 0f;
	}

	/* 内外判定のメソッド */

	/// <summary>
	/// 引数のworld座標に最も近いセルのインデックスを Get します。
	/// </summary>
	/// <param name="pos">現在位置</param>
	/// <param name="is_landing_check">着艦センサーのみで判定するなら true</param>
	/// <returns>指定したworld座標に最も近いセルの index</returns>
	public int GetNearestCellIndex(Vector3 pos, bool is_landing_check = false)
	{
		// The flat grid coordinates are offset by Origin before being compared with
		// base.GetCellPosition.
		Vector3 local_pos = Origin + ConvertToNoTilt(pos);
		
		float nearest_distance = float.MaxValue;
		// Falls back to index 0 when no cell passes the filters.
		int min_idx =	0;
		
		int cell_count = this.CellCount;
		for (int index = 0; index < cell_count; index++)
		{
			if (!this.CanPassThrough(index)) {
				continue;
			}

			if (is_landing_check) {
				if (!this.ShipCells[index].m_landing) {
					continue;
				}
			}

			var cell_position = base.GetCellPosition(index);
			
			var diff = local_pos - cell_position;
			
			// Only X and Z count, and squared distance keeps the ordering without a square root;
			// ties keep the lower index.
			var distance = (diff.x * diff.x)
						 + (diff.z * diff.z);
			if (distance < nearest_distance)
			{
				nearest_distance = distance;
				min_idx = index;
			}
		}
		
		return min_idx;
	}

	/// <summary>
	/// 引数のworld座標に最も近いセルのインデックスを中心にr範囲内の最も近いセルのインデックスを Get します。
	/// </summary>
	/// <param name="pos">現在位置</param>
	/// <param name="center_cell_idx">中心のセルインデックス</param>
	/// <param name="size_r">周辺サイズ</param>
	/// <param name="is_landing_check">着艦センサーのみで判定するなら true</param>
	/// <returns>指定したworld座標に最も近いセルの index</returns>
	public int GetNearestNeighborCellIndex(Vector3 pos, int center_cell_idx, int size_r, bool is_landing_check = false) 
	{
		Vector3 local_pos = Origin + ConvertToNoTilt(pos);
		
		float nearest_distance = float.MaxValue;
		int min_idx =	-1;

		// The search window spans 2·size_r+1 cells on each side, centred on the given cell.
		int wide = size_r * 2 + 1;
		int height = size_r * 2 + 1;
		
		for(int h = 0; h < wide; h++) {

			for(int w = 0; w < height; w++) {

				// h steps the column offset and w the row offset; e.g. size_r 1, 10 columns and
				// centre 25 start at 25 − 1 − 10 = 14.
				int index = center_cell_idx + h - size_r + ((w - size_r) * this.ColumnCount);
				
				if(index >= 0 && index < this.CellCount)
				{
					if (!this.CanPassThrough(index)) {
						continue;
					}
					
					if (is_landing_check) {
						if (!this.ShipCells[index].m_landing) {
							continue;
						}
					}
					
					var cell_position = base.GetCellPosition(index);
					
					var diff = local_pos - cell_position;
					
					var distance = (diff.x * diff.x)
						+ (diff.z * diff.z);
					if (distance < nearest_distance)
					{
						nearest_distance = distance;
						min_idx = index;
					}
				}
			}
			
			// 消えていたらエラーの為、最終手段として以前の手法で取得する
			if(min_idx == -1) {
				// When no qualifying cell has been found by the end of a column pass, the
				// whole-grid search supplies the index.
				min_idx = GetNearestCellIndex(pos, is_landing_check);
			}
		}
		return min_idx;
	}

	/// <summary>
	/// 引数のworld座標に最も近い着艦可能なセルのインデックスを Get する
	/// 着艦センサーのみで判定を行います
	/// </summary>
	/// <param name="pos">現在位置</param>
	/// <returns>指定したworld座標に最も近い着艦可能であるセルの index</returns>
	public int GetNearestLandingCellIndex(Vector3 pos) 
	{
		return GetNearestCellIndex(pos, true);
	}

	/// <summary>
	/// 引数のworld座標に最も近い着艦可能なセルのインデックスを Get する
	/// 着艦センサーのみで判定を行います
	/// </summary>
	/// <param name="pos">現在位置</param>
	/// <param name="center_cell_size">中心のセルインデックス</param>
	/// <param name="size_r">周辺サイズ</param>
	/// <returns>指定したworld座標に最も近い着艦可能であるセルの index</returns>
	public int GetNearestLandingNeighborCellIndex(Vector3 pos, int center_cell_size, int size_r) 
	{
		return GetNearestNeighborCellIndex(pos, center_cell_size, size_r, true);
	}

	/// <summary>
	/// グリッドの原点を Get する
	/// </summary>
	public override Vector3 Origin
	{
		get 
		{
			return GetGridBasePostion();
		}
	}

	/// <summary>
	/// 指定したワールド座標に最も近いセルの center position を Get する
	/// </summary> 
	public override Vector3 GetNearestCellCenter(Vector3 pos)
	{
		int index = GetCellIndex(pos);
		// Positions outside the grid give Vector3.zero rather than a cell.
		if (index < 0)
		{
			return Vector3.zero;
		}

		Vector3 cell_pos = GetCellPosition(index);
		float cell_pos_x = m_cellSize / 2.0f;
		float cell_pos_z = m_cellSize / 2.0f;

		// グリッドデータの起点角度（Y軸のみ勘案する）
		float grid_base_rot_y = BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sin = BtlFunc.BtlSin(grid_base_rot_y);
		float cos = BtlFunc.BtlCos(grid_base_rot_y);
		Vector3 offset = Vector3.zero;
		// Adds half a cell along both grid axes, rotated by the base Y angle: with cell size 2, 0°
		// gives (1, 0, 1) and 90° gives (1, 0, −1).
		offset.x += (cell_pos_z * sin) + (cell_pos_x * cos);
		offset.z += (cell_pos_z * cos) - (cell_pos_x * sin);

		cell_pos.x += offset.x;
		cell_pos.z += offset.z;
		return cell_pos;
	}

	/// <summary>
	/// 指定したインデックスのセルが存在するワールド座標の中心位置を取得する
	/// </summary>
	/// <param name='index'>
	/// セルのインデックス
	/// </param>
	/// <returns>
	/// セルが存在するワールド座標
	/// </returns>
	/// <remarks>
	/// 指定したインデックスに対応するセルが存在しない場合は Vector3.zero を返します
	/// </remarks>
	public override Vector3 GetCellCenter(int index)
	{
		Vector3 cell_pos = GetCellPosition(index);
		float cell_pos_x = m_cellSize / 2.0f;
		float cell_pos_z = m_cellSize / 2.0f;
		
		// グリッドデータの起点角度（Y軸のみ勘案する）
		float grid_base_rot_y = BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sin = BtlFunc.BtlSin(grid_base_rot_y);
		float cos = BtlFunc.BtlCos(grid_base_rot_y);
		Vector3 offset = Vector3.zero;
		// Both halves are equal, so this gives the same offset as GetNearestCellCenter, e.g. (1,
		// 0, 1) for cell size 2 at 0°.
		offset.x += (cell_pos_x * sin) + (cell_pos_z * cos);
		offset.z += (cell_pos_x * cos) - (cell_pos_z * sin);
		
		cell_pos.x += offset.x;
		cell_pos.z += offset.z;
		return cell_pos;
	}
	
	/// <summary>
	/// 指定したインデックスのセルが存在するワールド座標の位置を取得する
	/// </summary>
	/// <param name='index'>
	/// セルのインデックス
	/// </param>
	/// <returns>
	/// セルが存在するワールド座標
	/// </returns>
	public override Vector3 GetCellPosition(int index)
	{
		// In the row-major layout GetCellIndex uses, 10 columns and index 23 give row 2, column 3,
		// so the local point is (3·size, height, 2·size) before rotation.
		int row = GetRow(index);
		int col = GetColumn(index);
		float x = (float)(col * m_cellSize);
		float z = (float)(row * m_cellSize);
		float y = this.ShipCells[index].m_height;

		Matrix4x4 mat = Matrix4x4.identity;
		// The base's full rotation, tilt included, is applied, so a tilted ship lifts or lowers
		// cells accordingly.
		mat.SetTRS(new Vector3(0, 0, 0), m_grid_base_node.rotation, new Vector3(1, 1, 1));

		return this.Origin + mat.MultiplyPoint(new Vector3(x, y, z));
	}

	/// <summary>
	/// 指定したワールド座標を含むセルのインデックスを取得する
	/// </summary>
	/// <param name='pos'>
	/// ワールド座標
	/// </param>
	/// <returns>
	/// ワールド座標を含むセルのインデックス
	/// </returns>
	public override int GetCellIndex(Vector3 pos)
	{
		// ワールド座標をローカル座標に変換する
		Vector3 local_pos = Origin + ConvertToNoTilt(pos);

		// Origin is added only because base.IsInBounds works in that frame; it is subtracted again
		// below.
		if (!base.IsInBounds(local_pos))
		{
			return -1;
		}

		// ローカル座標に変換したものから差分を出していく
		local_pos -= Origin;
		// Truncation picks the cell: with cell size 2, flat (5, 3) gives column 2, row 1, and
		// index 12 on a 10-column grid.
		int col = (int)(local_pos.x / m_cellSize);
		int row = (int)(local_pos.z / m_cellSize);
		return (row * m_numberOfColumns) + col;
	}

	/// <summary>
	/// 指定したワールド座標がグリッドの範囲内かどうかを判定する
	/// </summary>
	/// <param name="pos"> ワールド座標</param>
	/// <returns>グリッドの範囲内なら true</returns>
	public override bool IsInBounds (Vector3 pos)
	{
		// Same frame conversion as GetCellIndex before the base bounds check.
		Vector3 local_pos = Origin + ConvertToNoTilt(pos);
		return base.IsInBounds(local_pos);
	}

	/// <summary>
	/// グリッドのデバッグ描画(Debug.DrawLineで描画するのでゲーム中に表示されます
	/// </summary>
	public override void OnDrawGizmos()
	{
		DrawGrid(Origin, m_numberOfRows, m_numberOfColumns, m_cellSize, Gizmos.color);
	}
	
	/// <summary>
	/// 傾きを無視してローカル座標として返します。
	/// </summary>
	/// <returns>
	/// The to no tilt.
	/// </returns>
	/// <param name='pos'>
	/// 位置.
	/// </param>
	public Vector3 ConvertToNoTilt (Vector3 pos)
	{
		Vector3 ret = Vector3.zero;
		float rotY = BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sinY = Mathf.Sin(rotY);
		float cosY = Mathf.Cos(rotY);
		
		Vector3 ope_rot_o = Origin;
		ope_rot_o.y = 0.0f;
		
		Vector3 ope_rot_pos = ope_rot_o;
		// ope_rot_pos ends the grid's X edge along (cos, 0, −sin) scaled by Width; ope_rot_h below
		// ends the Z edge along (sin, 0, cos) scaled by Height.
		ope_rot_pos.x += Width * cosY;
		ope_rot_pos.z -= Width * sinY;
		
		Vector3 pos_on_w = GetNearestPosOnLine(pos, ope_rot_o, ope_rot_pos);
		
		// Projection distances are unsigned, e.g. at 0° with the origin at zero, pos (3, y, 4)
		// gives x 3 and z 4; y is ignored and left at 0.
		ret.x = (pos_on_w - ope_rot_o).magnitude;
		
		Vector3 ope_rot_h = ope_rot_o;
		ope_rot_h.x += Height * sinY;
		ope_rot_h.z += Height * cosY;
		
		Vector3 pos_on_h = GetNearestPosOnLine(pos, ope_rot_o, ope_rot_h);
		
		ret.z = (pos_on_h - ope_rot_o).magnitude;
		
		
		//値がマイナスの場合代入
		var h_a = Height * sinY;
		var h_b = Height * cosY;
		var v_a = pos_on_w.x + h_a - ope_rot_o.x;
		var v_b = pos_on_w.z + h_b - ope_rot_o.z;
		// This cross product tells which side of the Z edge the point lies on; for (−3, y, 4) at
		// 0° it is 3·Height ≥ 0, so x becomes −3.
		var result_x = h_a * v_b - v_a * h_b;
		
		if (result_x >= 0)
		{
			ret.x = -ret.x;
		}
		
		
		
		var w_a = Width * cosY;
		var w_b = Width * sinY;
		var v_a2 = pos_on_h.x - w_a - ope_rot_o.x;
		var v_b2 = pos_on_h.z + w_b - ope_rot_o.z;
		// Same sign test against the X edge: at 0°, a point with z −4 gives 4·Width ≥ 0, so z
		// becomes −4.
		var result_z = -w_a * v_b2 - v_a2 * w_b;
		
		if (result_z >= 0)
		{
			ret.z = -ret.z;
		}
		
		return ret;
	}
	
	/// <summary>
	/// 傾きを無視してワールド座標で最も近いポジションを返します。
	/// </summary>
	/// <returns>
	/// The nearest position on line.
	/// </returns>
	/// <param name='point'>
	/// Point.
	/// </param>
	/// <param name='va'>
	/// Va.
	/// </param>
	/// <param name='vb'>
	/// Vb.
	/// </param>
	public Vector3 GetNearestPosOnLine(Vector3 point, Vector3 va, Vector3 vb)
	{
		// Projects point onto the infinite XZ line through va and vb; the result can lie beyond
		// the segment and its y is 0. If va and vb coincide in XZ, normalized is zero and va's XZ
		// comes back.
		Vector3 l = Vector3.zero;
		Vector3 pos = Vector3.zero;
		l.x = vb.x - va.x;
		l.z = vb.z - va.z;
		
		
		pos.x = point.x - va.x;
		pos.z = point.z - va.z;
		
		Vector3 normal = l.normalized;
		float posToOrg = Vector3.Dot (normal, pos);
		
		Vector3 onLinePos = Vector3.zero;
		onLinePos.x = va.x + (normal.x * posToOrg);
		onLinePos.z = va.z + (normal.z * posToOrg);
		
		return onLinePos;
	}
	

	/// <summary>
	/// 指定したセルの周囲8マスのセルのインデックスを返します。
	/// 移動不可なセルは、ここで除外して
	/// セルと隣接セルとのリンク作成を行っています。
	/// </summary>
	/// <param name='out_neighbor_cell_idx'>8マスのセルのインデックスリスト</param>
	/// <param name='center_cell_idx'>中央セルのインデックス</param>
	public void GetPassNeighborCellIdx(ref int[] out_neighbor_cell_idx, int center_cell_idx)
	{
		// An array of the wrong length triggers the debug break and is left unchanged.
		if (out_neighbor_cell_idx.Length != NEIGHBOR_CELL_COUNT) {
			BtlFunc.DEBUG_BREAK();
			return;
		}
		// 左上のセルから順にセルのインデックスを調べます。
		// このとき off_set でオフセット値を指定しています。
		int [] off_set = new int[NEIGHBOR_CELL_COUNT]
		{
			
			(GetColumn(center_cell_idx) > 0) ? center_cell_idx - ColumnCount - 1 : -1,							// 左上
			center_cell_idx - ColumnCount,								// 上
			(GetColumn(center_cell_idx) < ColumnCount - 1) ? center_cell_idx - ColumnCount + 1 : -1, 							// 右上
			(GetColumn(center_cell_idx) > 0) ? center_cell_idx - 1 : -1,										// 左
			(GetColumn(center_cell_idx) < ColumnCount - 1) ? center_cell_idx + 1 : -1,										// 右
			(GetColumn(center_cell_idx) > 0) ? center_cell_idx + ColumnCount - 1 : -1,							// 左下
			center_cell_idx + ColumnCount,								// 下
			(GetColumn(center_cell_idx) < ColumnCount - 1) ? center_cell_idx + ColumnCount + 1 : -1,							// 右下
		};
		
		// Slots run upper-left, up, upper-right, left, right, lower-left, down, lower-right.
		// Column checks stop left/right wrap, and the range check drops rows beyond the grid. With
		// 10 columns and centre 20 (column 0) the slots are −1, 10, 11, −1, 21, −1, 30, 31.
		for(int index = 0; index < NEIGHBOR_CELL_COUNT; index++)
		{
			bool is_valid_pass = false;
			
			// 移動可能なセルかどうか？
			if (IsValidIndexRange(off_set[index]) &&
				CanPassThrough(off_set[index]))
			{
				is_valid_pass = true;
			}
			
			if (is_valid_pass)
			{
				// 移動可能なセルだった場合はインデックスを格納
				out_neighbor_cell_idx[index] = off_set[index];
			}
			else
			{
				// 移動可能でない場合はインデックスは欠番として扱います
				out_neighbor_cell_idx[index] = -1;
			}
		}
	}

	/// <summary>
	/// 引数で指定したセルインデックスが船であるかを返す
	/// </summary>
	/// <param name="index">セルインデックス</param>
	/// <returns>船セルなら true</returns>
	public bool IsShip(int index)
	{            
		// There is no range check here, so the index must be a valid cell.
		return this.ShipCells[index].IsShip;
	}

	/// <summary>
	/// 引数で指定したセルインデックスが海であるかを返す
	/// </summary>
	/// <param name="index">セルインデックス</param>
	/// <returns>海セルなら true</returns>
	public bool IsOcean(int index)
	{
		return this.ShipCells[index].IsOcean;
	}

	/// <summary>
	/// 基点ノードの position を取得
	/// </summary>
	private Vector3 GetGridBasePostion()
	{
		// Without a base node the grid sits at the world origin, and the axis helpers likewise
		// fall back to world axes.
		if(m_grid_base_node != null) {
			return m_grid_base_node.position;
		}
		
		return Vector3.zero;
	}
	
	/// <summary>
	/// グリッド線をデバッグ描画する
	/// </summary>
	private void DrawGrid(Vector3 origin, int rows, int cols, float cell_size, Color color)
	{
		float width = cols * cell_size;
		float height = rows * cell_size;
		// rows+1 lines along the X axis and cols+1 along Z outline every cell, including the far
		// edges.
		for (int row = 0; row < rows+1; row++) 
		{
			Vector3 start_pos = origin + (row * cell_size * GetKZAxis());
			Vector3 end_pos = start_pos + (width * GetKXAxis());
			Debug.DrawLine(start_pos, end_pos, color);
		}
		
		for (int col = 0; col < cols+1; col++) 
		{
			Vector3 start_pos = origin + (col * cell_size * GetKXAxis());
			Vector3 end_pos = start_pos + (height * GetKZAxis());
			Debug.DrawLine(start_pos, end_pos, color);
		}
	}

	private float CrossXZ(float ax, float az, float bx, float bz)
	{
		return (ax * bz - bx * az);
	}

	/// <summary>
	/// グリッドの原点Node作成
	/// グリッドの左下を原点にする為、グリッドサイズ分座標を調整するので
	/// 無くさないように注意！
	/// </summary>
	/// <param name="parent">基点ノード</param>
	/// <param name="column">グリッドの横サイズ</param>
	/// <param name="row">グリッドの縦サイズ</param>
	/// <param name="cell_size">セルサイズ</param>
	public static Transform CreateGirdBaseNode(Transform parent, Transform grid_center_node, int column, int row, float cell_size)
	{
		GameObject obj = new GameObject("grid_base");
		obj.transform.parent = parent;
		obj.transform.position = CalcGridBaseNodePosition(grid_center_node, column, row, cell_size);
		// The world position is set first and the local rotation is then reset, so the node takes
		// the parent's rotation while keeping the computed corner.
		obj.transform.localRotation = Quaternion.identity;
		return obj.transform;
	}

	/// <summary>
	/// グリッドの原点を算出する
	/// グリッドの左下を原点にする為、グリッドサイズ分座標を調整するので
	/// 無くさないように注意！
	/// </summary>
	public static Vector3 CalcGridBaseNodePosition(Transform grid_center_node, int column, int row, float cell_size)
	{
		Vector3 world_pos = grid_center_node.position;
		// Example: centre (10, y, 10), cell size 2, 5 columns, 3 rows. The half-cell shift gives
		// (9, 9), then 2 and 1 whole cells are subtracted, giving (5, y, 7).
		world_pos.x -= cell_size * 0.5f;	// 半分引いて、左下が原点になる様にする
		world_pos.z -= cell_size * 0.5f;
		
		// 指定したグリッドデータでマップを生成した時のワールド座標
		int add_x_col = (column - 1) / 2;	// 奇数で正方形でないと使えないので切り捨てでも良い
		int add_z_col = (row - 1) / 2;
		Vector3 grid_global_pos = Vector3.zero;
		grid_global_pos.x = world_pos.x - (add_x_col * cell_size);
		grid_global_pos.z = world_pos.z - (add_z_col * cell_size);
		
		grid_global_pos.y = world_pos.y;
		return grid_global_pos;
	}
}
