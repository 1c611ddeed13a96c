/*
 * Edits per-ship battle grids in a Unity scene: it loads the data tables and every stored grid,
 * then shows one ship model with one of its grids laid over it. Start fills m_cl_ship_data_all and
 * the grid work lists, and only after that sets m_started, which gates Update, OnGUI and
 * OnDrawGizmos. m_ship_idx indexes the ship list and m_grid_idx indexes m_work_by_ship, the
 * current ship's grids sorted by level. Whenever either index changes, the code re-runs
 * ExtractWorkListByShipID, LoadGridData, LoadShip and CreateNameList in that order. Mouse input
 * edits the pass, landing and height flags of cells, and the GUI buttons rebuild, add, save or
 * remove whole grids through GridDataManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClassExtension;
using ExtensionMethods;
using MathAssist.Vector3Assist;

/// <summary>
/// Update, OnGUI and OnDrawGizmos all return early until Start has finished loading, because they
/// read m_ship, the work lists and the name arrays that Start builds.
/// </summary>
public class EditGrid : MonoBehaviour {

	/// <summary>
	/// Serializable so the colours can be set in the Inspector; OnDrawGizmos reads these colours to
	/// tint each kind of highlighted cell.
	/// </summary>
	[Serializable]
	public class EditColor
	{
		public Color m_grid_line            = Color.white;
		public Color m_obstacle_cell        = Color.red;
		public Color m_landing_cell         = Color.blue;
		public Color m_select_cell          = Color.blue;
		public Color m_jumpup_cell          = Color.cyan;
		public Color m_jumpdown_cell        = Color.yellow;
		public Color m_baseobj_cell         = Color.green;
		public Color m_shipobj_cell         = Color.grey;
		public Color m_is_ship_cell         = Color.blue;
	}
	
	public Camera[]         m_camera;
	/// <summary>
	/// Init calls this camera's Init, so it must be assigned in the scene. ExecCamera drives it
	/// each frame only while the edit mode is None.
	/// </summary>
	public EditCamera       m_edit_ship_camera;
	public EditColor        m_edit_color = new EditColor();
	/// <summary>
	/// OnDrawGizmos draws nothing unless this is true.
	/// </summary>
	public bool             m_draw_grid;

	/// <summary>
	/// The row, column and cell size defaults are replaced by LoadGridData from the selected grid
	/// and can be edited in OnGUI. CreateGrid builds new cells from these values.
	/// </summary>
	public int              m_numberOfRows          = 10;
	public int              m_numberOfColumns       = 10;
	public float            m_cellSize              = BtlDef.CELL_SIZE;


	/// <summary>
	/// Every downward ray starts at this height, so geometry above y = 100 is never hit.
	/// BeginScrollArea also uses this value as its x offset.
	/// </summary>
	private const float     RAY_POS_Y               = 100.0f;
	private EditMode        m_edit_mode;
	/// <summary>
	/// A position in m_work_by_ship, not a grid ID. CurrentGridID turns it into the ID.
	/// </summary>
	private int             m_grid_idx;
	/// <summary>
	/// A position in m_cl_ship_data_all. m_ship_id_to_index maps a ship id back to this position.
	/// </summary>
	private int             m_ship_idx;
	/// <summary>
	/// Used as the level for the ship model and for new or saved grid data. OnGUI keeps it within 1
	/// to 10.
	/// </summary>
	private int             m_level;
	private EditGridShip    m_ship;
	private ShipGridData    m_grid_data;
	/// <summary>
	/// Index of the cell under the mouse, or -1 when the mouse is outside the grid. Edit actions
	/// set it back to -1 once they are applied.
	/// </summary>
	private int             m_select_index;

	private string[]        m_grid_names;
	private Vector2         m_grid_names_pos;
	private string[]        m_ship_names;
	private Vector2         m_ship_names_pos;
	private string          m_message;
	private GameObject      m_prefab_ship;
	private bool            m_started;
	/// <summary>
	/// The order must match the EditMode enum, because OnGUI casts the selected caption index
	/// straight to EditMode.
	/// </summary>
	private string[]        m_mode_captions         = new string[] { "None", "SetPass", "SetLanding", "SetHeightLv" };

	private bool            m_show_landing          = false;
	private bool            m_show_jump_up          = false;
	private bool            m_show_obj              = false;
	private bool            m_show_is_ship          = false;

	/// <summary>
	/// Side length of the square brush used in pass and landing modes. A value of 3 edits a 3x3
	/// block, and zero or less selects no cells.
	/// </summary>
	public int              m_fill_cell             = 1;
	/// <summary>
	/// A buffer reused by GetSelectIndexs on each call. Callers receive an array copy of it.
	/// </summary>
	private List<int>       m_select_indexs         = new List<int>();


	private int CurrentShipID
	{
		get { return m_cl_ship_data_all[m_ship_idx].key.id; }
	}


	/// <summary>
	/// LoadGridData appends a placeholder entry whenever the filtered list is empty, so after each
	/// reload this has an element to read.
	/// </summary>
	private int CurrentGridID
	{
	    get { return m_work_by_ship[m_grid_idx].id; }
    }


	/// <summary>
	/// Only ships with id at least 10010000, in data table enumeration order. Names and indices
	/// built from this array line up with it.
	/// </summary>
	private ClShipData[]                            m_cl_ship_data_all;
	private Dictionary<int,int>                     m_ship_id_to_index;
	/// <summary>
	/// IDs are only ever added to these two sets; nothing in this class reads them back.
	/// </summary>
	private HashSet<int>                            m_saved_id;
	private HashSet<int>                            m_removed_id;
	/// <summary>
	/// Every grid known to GridDataManager. m_work_by_ship is the subset for the current ship, plus
	/// any unsaved entries appended by Add or LoadGridData.
	/// </summary>
	private List<ShipGridDataWrapper>               m_wrok_list;
	private List<ShipGridDataWrapper>               m_work_by_ship;

	#region Start & Update

	/// <summary>
	/// The order of steps matters. Tables must finish loading before ClShipData is read. The ship
	/// list must exist before CurrentShipID is used by ExtractWorkListByShipID. The prefab must
	/// load before LoadShip instantiates it. LoadGridData must run before LoadShip, because the
	/// ship is built with m_grid_data.
	/// </summary>
	IEnumerator Start()
	{
		/* FindObjectOfHirachy */
		SingletonBase<DebugManager>.Instance.enabled            = false;
		// The shared debug and UI managers are switched off so that only this editor's GUI is
		// shown.
		SingletonBase<UIManager>.Instance.gameObject.SetActive(false);

		/* Init */
		Init();

		/* fellow CastleStoneManager */
		DataTableManager.LoadCommonLoad();
		DataTableManager.Load("battle");
		// Waits one frame at a time until the battle tables have loaded.
		while ( DataTableManager.IsLoading() )
		{
			yield return null;
		}

		// Fills GridDataManager, which CreateWorkList reads next.
		GridDataManager.LoadGriDataAll();

		// If LoadGridData finds no grid for the ship, it calls LoadShip itself, so LoadShip below
		// then runs a second time and replaces that ship.
		LoadClShipDataAll();
		CreateWorkList();
		ExtractWorkListByShipID();

		LoadPrefab();
		LoadGridData();
		LoadShip();

		/* Create NameList */
		CreateNameList();

		/* start complate */
		m_started               = true;
	}


	void Update()
	{
		if ( !m_started )
		{
			return;
		}

		// Cell edits run before the camera update; ExecCamera moves the camera only in None mode,
		// when CheckInput makes no edits.
		CheckInput();
		ExecCamera();
	}

	#endregion Start & Update


	#region init, Data Load & Create

	/// <summary>
	/// Resets the indices to the first ship and its first grid, and the level to 1. The landing
	/// overlay starts shown, and the other overlays start hidden.
	/// </summary>
	void Init()
	{
		m_started               = false;
		m_edit_mode             = EditMode.None;
		m_grid_idx              = 0;
		m_ship_idx              = 0;
		m_level                 = 1;
		m_select_index          = -1;
		m_grid_names_pos        = Vector2.zero;
		m_ship_names_pos        = Vector2.zero;

		m_show_jump_up          = false;
		m_show_landing          = true;
		m_show_obj              = false;
		m_show_is_ship          = false;

		m_saved_id              = new HashSet<int>();
		m_removed_id            = new HashSet<int>();

		m_edit_ship_camera.Init();
	}


	/// <summary>
	/// Builds the ship array and the id-to-position map in one pass, so both stay aligned.
	/// Dictionary.Add throws if two entries have the same id.
	/// </summary>
	void LoadClShipDataAll()
	{
		var index                       = 0;
		m_ship_id_to_index              = new Dictionary<int, int>();
		var value_list                  = new List<ClShipData>();
		
		foreach ( var item in DataTableManager.GetDatas<ClShipData>().Values )
		{
			var data                    = item as ClShipData;
			// Entries whose id is below 10010000 are skipped and never appear in the ship list.
			if ( 10010000 > data.key.id ){ continue; }


			value_list.Add(data);


			// Post-increment: the first kept ship maps to 0, the second to 1, and so on.
			m_ship_id_to_index.Add(data.key.id, index ++ );
		}

		m_cl_ship_data_all              = value_list.ToArray();
	}


	/// <summary>
	/// Rebuilds the list from GridDataManager. Unsaved entries appended to m_work_by_ship are lost
	/// once ExtractWorkListByShipID runs again, which is why Save and Remove update the manager
	/// first.
	/// </summary>
	void CreateWorkList()
	{
		m_wrok_list                     = new List<ShipGridDataWrapper>();

		foreach ( var key in GridDataManager.GetGridIDs() )
		{
			m_wrok_list.Add( new ShipGridDataWrapper(key, GridDataManager.GetGridData(key)) );
		}
	}


	/// <summary>
	/// Keeps the current ship's grids and sorts them by level in ascending order. Stored levels 5,
	/// 1 and 3 come out as 1, 3 and 5, and m_grid_idx refers to this sorted order.
	/// </summary>
	void ExtractWorkListByShipID()
	{
		m_work_by_ship                  =
		(
			from n
			in m_wrok_list
			where n.data.m_ship_id == CurrentShipID
			orderby n.data.m_level
			select n
		)
		.ToList();
	}

	void LoadPrefab()
	{
		// Resources.Load returns null when nothing exists at this path, and LoadShip instantiates
		// whatever is stored here.
		m_prefab_ship                   = Resources.Load("Prefabs/ShipScript") as GameObject;
	}


	/// <summary>
	/// With entries present, it copies the selected grid's size, cell size, ship index and level
	/// into the editor fields. With none present, it creates a default 10x10 grid with 1.0 cells
	/// and registers it only in m_work_by_ship. GridDataManager does not hold it until Save is
	/// pressed.
	/// </summary>
	void LoadGridData()
	{
		if ( m_work_by_ship.Any() )
		{
			m_grid_data                     = m_work_by_ship[m_grid_idx].data;
			m_numberOfRows                  = m_grid_data.m_numberOfRows;
			m_numberOfColumns               = m_grid_data.m_numberOfColumns;
			m_cellSize                      = m_grid_data.m_cellSize;
			// The entry was filtered by CurrentShipID, so its ship id is in the map, and this
			// leaves m_ship_idx at the current ship.
			m_ship_idx                      = m_ship_id_to_index[m_grid_data.m_ship_id];
			m_level                         = m_grid_data.m_level;
		}
		else
		{
			m_select_index                  = -1;
			m_grid_idx                      = 0;
			m_grid_data                     = new ShipGridData();
			m_grid_data.CreateCell(10, 10, 1.0f);
			m_grid_data.m_ship_id           = CurrentShipID;
			m_grid_data.m_level             = 1;
			m_numberOfRows                  = 10;
			m_numberOfColumns               = 10;
			m_cellSize                      = 1.0f;
			m_level                         = 1;
			
			// The placeholder takes the manager's next free ID, and Save later stores the grid
			// under that same ID.
			var key                         = GridDataManager.NextGridID();
			
			m_work_by_ship.Add(new ShipGridDataWrapper(key, m_grid_data));
			CreateNameList();
			
			// The ship is rebuilt here so the placeholder grid is shown at once, even when the
			// caller calls LoadShip again afterwards.
			LoadShip();

			m_message                       = "GridData is not define!";
		}
	}


	/// <summary>
	/// Replaces the displayed ship with a fresh prefab instance that carries an EditGridShip built
	/// from the current ship id, m_level and m_grid_data. The grid shown and edited is m_ship.Grid.
	/// </summary>
	void LoadShip()
	{
		/* Destroy To Ship */
		if ( m_ship )
		{
			// Unity's Destroy takes effect at the end of the frame, so the old ship object lingers
			// until then.
			Destroy(m_ship.gameObject);
		}

		// Create
		GameObject obj                      = Instantiate(m_prefab_ship) as GameObject;
		m_ship                              = obj.AddComponent<EditGridShip>();
		m_ship.m_sv_ship_data               = new SvShipData();

		SvShipAllData ship_data             = new SvShipAllData();
		ship_data.ship_id                   = CurrentShipID;
		ship_data.level                     = m_level;
		// An empty soldier array gives the ship no team objects.
		ship_data.soldiers                  = new SvSoldierTeamObj[0];
		
		m_ship.Load(null, null, CurrentShipID, 0, 0, ship_data, m_grid_data);

		// Jump Disable
		foreach ( var item in m_ship.GetShipObject() )
		{
			// Colliders of basic facilities are switched off on this instance only.
			if ( item.IsBasicFacility )
			{
				item.collider.enabled       = false;
			}
		}

		// Enable
		m_ship.gameObject.SetActive(true);

		// The model's animation, when it has one, is stopped so that it stays still while cells
		// are edited.
		if ( m_ship.GetMdlNode().animation != null )
		{
			m_ship.GetMdlNode().animation.Stop();
		}
	}


	/// <summary>
	/// The ship names depend only on m_cl_ship_data_all, so they are built once before Start
	/// completes. Grid labels are rebuilt on every call, because m_work_by_ship changes with each
	/// ship switch, add, save or remove.
	/// </summary>
	void CreateNameList()
	{
	    if ( !m_started )
	    {
	        m_ship_names                    = new string[m_cl_ship_data_all.Count()];
	        var index                       = 0;
	        
	        foreach ( var item in m_cl_ship_data_all )
	        {
	            m_ship_names[index ++ ]     = item.code_name;
	        }
	    }
	    
	    m_grid_names                    = new string[m_work_by_ship.Count];
	
	    for ( var n = 0; n < m_grid_names.Length; n ++ )
	    {
	        // Labels follow the list order, so the label index equals m_grid_idx. A grid with
	        // level 3 is shown as "Lv_3～".
	        m_grid_names[n]                 = string.Format("Lv_{0}～", m_work_by_ship[n].data.m_level.ToString());
	    }
	}


	#endregion init, Data Load & Create


	#region Exec

	/// <summary>
	/// Maps the mouse to a cell, then applies one action per edit mode. A held left button clears
	/// the pass flag or sets landing across the brush, and a held right button does the reverse. A
	/// single left or right press raises or lowers the height level of one cell by one step.
	/// </summary>
	void CheckInput()
	{
		Vector3 pos                 = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		// インデックス取得
		if ( !m_ship.Grid.IsInBounds(pos) )
		{
			// Outside the grid nothing is edited, and both the selection and the cell panel are
			// cleared.
			m_select_index              = -1;
			return;
		}

		m_select_index                  = m_ship.Grid.GetCellIndex(pos);
		var ship_cell                   = m_ship.Grid.ShipCells;

		/* 左クリ押し */
		if ( Input.GetMouseButton(0) )
		{
			// Height mode has no case in this switch, so m_select_index is still valid when the
			// button-down block below runs in the same frame.
			switch ( m_edit_mode )
			{
				case EditMode.SET_PASS:
				{
					foreach ( var index in GetSelectIndexs(m_select_index) )
					{
						// Null cells in the brush are skipped.
						if ( null != ship_cell[index] )
						{
							// Cells with m_pass_flg false are drawn as obstacles in OnDrawGizmos.
							ship_cell[index].m_pass_flg     = false;
						}
					}
					m_select_index                  = -1;
					break;
				}
				case EditMode.SET_LANDING:
				{
					foreach ( var index in GetSelectIndexs(m_select_index) )
					{
						if ( null != ship_cell[index] )
						{
							ship_cell[index].m_landing      = true;
						}
					}
					m_select_index                  = -1;
					break;
				}
			}
		}

		/* 左クリ押した瞬間 */
		if ( Input.GetMouseButtonDown(0) )
		{
			switch ( m_edit_mode )
			{
				case EditMode.SET_HEIGHT_LV:
				{
					if ( null != ship_cell[m_select_index] )
					{
						// The level and the world height change together: one level equals
						// BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE units of m_height. The right-click
						// branch lowers both with no lower bound.
						ship_cell[m_select_index].m_height_level ++;
						ship_cell[m_select_index].m_height      += BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;

						// One cell's height affects the jump flags of its neighbours, so all flags
						// are recomputed across the whole grid.
						SetJumpPoint(ship_cell);
					}
					m_select_index                  = -1;
					break;
				}
			}
		}


		/* 右クリ押し */
		if ( Input.GetMouseButton(1) )
		{
			switch ( m_edit_mode )
			{
				case EditMode.SET_PASS:
				{
					foreach ( var index in GetSelectIndexs(m_select_index) )
					{
						if ( null != ship_cell[index] )
						{
							ship_cell[index].m_pass_flg     = true;
						}
					}
					m_select_index                  = -1;
					break;
				}
				case EditMode.SET_LANDING:
				{
					foreach ( var index in GetSelectIndexs(m_select_index) )
					{
						if ( null != ship_cell[index] )
						{
							ship_cell[index].m_landing      = false;
						}
					}
					m_select_index                  = -1;
					break;
				}
			}
		}

		/* 右クリ押した瞬間 */
		if ( Input.GetMouseButtonDown(1) )
		{
			switch ( m_edit_mode )
			{
				case EditMode.SET_HEIGHT_LV:
				{
					if ( null != ship_cell[m_select_index] )
					{
						ship_cell[m_select_index].m_height_level --;
						ship_cell[m_select_index].m_height   -= BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;

						SetJumpPoint(ship_cell);
					}
					m_select_index                  = -1;
					break;
				}
			}
		}
	}


	/// <summary>
	/// The ship camera is driven only while no edit mode is selected, so in editing modes mouse
	/// input goes to cells alone.
	/// </summary>
	void ExecCamera()
	{
		if ( EditMode.None == m_edit_mode )
		{
			m_edit_ship_camera.Exec(false);
		}
	}


	/// <summary>
	/// Recomputes m_jump_up and m_jump_down for every cell after a height change. Every element
	/// must be non-null.
	/// </summary>
	void SetJumpPoint(ShipCell[] ship_cell)
	{
		// IsJumpUpPoint only ever sets m_jump_down to true, so every flag is cleared first.
		// Without this, flags from an older height layout would remain.
		for ( var n = 0; n < ship_cell.Length; n ++ )
		{
			ship_cell[n].m_jump_down    = false;
		}

		for ( var n = 0; n < ship_cell.Length; n ++ )
		{
			// Example: if cell 5 is at level 0 and cell 6 is at level 1, then cell 5 gets
			// m_jump_up and cell 6 gets m_jump_down.
			ship_cell[n].m_jump_up      = IsJumpUpPoint(ref ship_cell, n, ship_cell[n].m_height_level);
		}
	}


	/// <summary>
	/// Looks at the four neighbours of a cell. Any neighbour whose height level is higher gets
	/// m_jump_down set, and the result says whether this cell needs a step up. The left and right
	/// neighbours are found by index plus or minus one, within the same row only.
	/// </summary>
	bool IsJumpUpPoint(ref ShipCell[] ship_cells, int index, int hight_level)
	{
		// 段差有りでフラグを返す
		var frag        = false;

		/* 手前 */
		var next_index  = index + m_numberOfColumns;
		// With 10 columns, cell 23 has neighbours 33 (next row), 13 (previous row), 22 (left) and
		// 24 (right).
		if ( IsValidIndexRange(next_index) )
		{
			if ( ship_cells[next_index].m_height_level > hight_level )
			{
				ship_cells[next_index].m_jump_down  = true;
				frag                                = true;
			}
		}
		
		/* 奥 */
		var before_index    = index - m_numberOfColumns;
		if ( IsValidIndexRange(before_index) )
		{
			if ( ship_cells[before_index].m_height_level > hight_level )
			{
				ship_cells[before_index].m_jump_down    = true;
				frag                                    = true;
			}
		}

		/* 左 */
		var left_index      = index - 1;
		// Index 20 with 10 columns is at the start of a row, so 19, the last cell of the row
		// before, is not treated as its left neighbour.
		if ( IsValidIndexRange(left_index) && 0 != index % m_ship.Grid.ColumnCount )
		{
			if ( ship_cells[left_index].m_height_level > hight_level )
			{
				ship_cells[left_index].m_jump_down  = true;
				frag                                = true;
			}
		}

		/* 右 */
		var right_index     = index + 1;
		// If right_index is a multiple of the column count, index is the last cell of its row.
		// With 10 columns, 29 does not pair with 30.
		if ( IsValidIndexRange(right_index) && 0 != right_index % m_ship.Grid.ColumnCount )
		{
			if ( ship_cells[right_index].m_height_level > hight_level )
			{
				ship_cells[right_index].m_jump_down = true;
				frag                                = true;
			}
		}

		return frag;
	}


	bool IsValidIndexRange(int index)
	{
		return m_ship.Grid.IsValidIndexRange(index);
	}


	/// <summary>
	/// Returns a square brush of m_fill_cell by m_fill_cell cells, starting at start_index and
	/// extending to the right and to the following rows. With m_fill_cell 2, 10 columns and start
	/// 34, it returns 34, 35, 44 and 45. Indices outside the grid are dropped.
	/// </summary>
	int[] GetSelectIndexs(int start_index)
	{
		m_select_indexs.Clear();
		
		for ( var s = 0; s < m_fill_cell; s ++ )
		for ( var r = 0; r < m_fill_cell; r ++ )
		{
			var index           = start_index + ( s * m_numberOfColumns + r );
			if ( m_ship.Grid.IsInBounds(index) )
			{
				m_select_indexs.Add(index);
			}
		}

		return m_select_indexs.ToArray();
	}

	#endregion Exec


	#region Ship Action

	/// <summary>
	/// Classifies each cell by casting a ray straight down from RAY_POS_Y above its centre: a hit
	/// means Ship, a miss means Ocean. The model mesh is enabled only for the duration of the
	/// casts.
	/// </summary>
	void SetCellType(ShipCell[] ship_cell)
	{
		m_ship.mesh_for_shipmdl.SetActive(true);


		// Bit 9 plus bit 0 gives a mask of 513, so rays hit only layers 0 and 9.
		var mask                        = 1 << 9;
		mask                            += 1;

		// float.MaxValue makes the ray length unlimited.
		var length                      = float.MaxValue;
		RaycastHit hit_info;

		for ( var n = 0; n < ship_cell.Length; n ++ )
		{
			var data        = ship_cell[n];
			var job_pos     = m_ship.Grid.GetCellCenter(n);
			job_pos.y       = RAY_POS_Y;


			if ( Physics.Raycast(job_pos, Vector3.down, out hit_info, length, mask) )
			{
				data.m_cell_type            = ShipCellType.Ship;
			}
			else
			{
				data.m_cell_type            = ShipCellType.Ocean;
			}
		}

		m_ship.mesh_for_shipmdl.SetActive(false);
	}


	/// <summary>
	/// Sets height from the model only for cells whose m_height is still zero or below. When
	/// ignore_pass_through is true, passable cells are skipped as well. Height is measured from
	/// GridNode's y to the ray hit point.
	/// </summary>
	void SetHeightFromShipMdl(ShipCell[] ship_cell, bool ignore_pass_through = false)
	{
		m_ship.mesh_for_shipmdl.SetActive(true);


		var length                          = float.MaxValue;
		var mask                            = 1 << 9;
		mask                                += 1;

		RaycastHit hit_info;

		for ( var n = 0; n < ship_cell.Length; n ++ )
		{
			var data            = ship_cell[n];


			if ( ignore_pass_through && data.m_pass_flg) { continue; }
			if ( data.m_height > 0 ) { continue; }


			var job_pos     = m_ship.Grid.GetCellCenter(n);
			job_pos.y       = RAY_POS_Y;

			if ( Physics.Raycast(job_pos, Vector3.down, out hit_info, length, mask) )
			{
				// Height 求める
				var height_level                        = 0;
				
				// Example: a hit at y 3.456 above the node gives m_height 3.45 and a floor of 3.
				// With a base size of 2, integer division then gives height level 1.
				var shipMdl_height                      = hit_info.point.y - m_ship.GridNode.position.y;
				var shipMdl_height_level                = Mathf.FloorToInt(shipMdl_height);
				
				// Heights below 1, including negative ones, keep level 0.
				if ( 0 < shipMdl_height_level )
				{
					height_level                        = shipMdl_height_level / BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
				}

				// CellDataへ反映
				data.m_height                           = FloorFloat(shipMdl_height, -2);
				data.m_height_level                     = height_level;
			}
		}


		m_ship.mesh_for_shipmdl.SetActive(false);
	}

	#endregion Ship Action


	#region Grid Action

	/// <summary>
	/// Sizes the grid to cover the mesh_for_grid bounds. A non-positive cell size is reset to
	/// BtlDef.CELL_SIZE first, so the divisions below never divide by zero.
	/// </summary>
	void CalcAdjustGridSize()
	{
		if ( 0 >= m_cellSize )
		{
			m_cellSize                  = BtlDef.CELL_SIZE;
		}

		// Bounds から フィットする 自動計算する
		var bounds                      = m_ship.mesh_for_grid.bounds;

		// セル数 = Bounds / CELL_SIZE ( Vector3成分分けてる )
		m_numberOfColumns               = Mathf.CeilToInt(bounds.size.x / m_cellSize );
		// CeilToInt rounds up, so a partly covered strip still gets a cell: a width of 10.5 with
		// 1.0 cells gives 11 columns. Only the counts change here, and ReCreate must be pressed to
		// apply them.
		m_numberOfRows                  = Mathf.CeilToInt(bounds.size.z / m_cellSize);
	}


	/// <summary>
	/// Builds a fresh grid from the current row, column and cell size fields, centres it on
	/// GridCenterNode, and installs it on the ship. It then fills every cell by raycast: a hit
	/// makes the cell passable with a height, a miss makes it an obstacle. Nothing is stored until
	/// Save.
	/// </summary>
	void CreateGrid()
	{
		m_grid_data                     = new ShipGridData();
		m_grid_data.CreateCell(m_numberOfRows, m_numberOfColumns, m_cellSize);
		m_grid_data.m_ship_id           = CurrentShipID;
		m_grid_data.m_level             = m_level;
		
		m_ship.GridNode.position        = ShipGrid.CalcGridBaseNodePosition
		(
			m_ship.GridCenterNode,
			m_numberOfColumns,
			m_numberOfRows,
			m_cellSize
		);



		// Grid 作成
		m_ship.SetGrid(new ShipGrid(m_ship.GridNode, m_grid_data));

		// CellDataSet
		var length                      = float.MaxValue;
		// The same 513 mask as SetCellType: layers 0 and 9.
		var mask                        = 1 << 9;
		mask                            += 1;

		RaycastHit hit_info;
		var ship_cell                   = m_ship.Grid.ShipCells;
		for ( var n = 0; n < ship_cell.Length; n ++ )
		{
			var data        = new ShipCell();

			var job_pos     = m_ship.Grid.GetCellCenter(n);
			job_pos.y       = RAY_POS_Y;

			if ( Physics.Raycast(job_pos, Vector3.down, out hit_info, length, mask) )
			{
				// Height 求める
				var height_level                        = 0;
				
				var shipMdl_height                      = hit_info.point.y - m_ship.GridNode.position.y;
				var shipMdl_height_level                = Mathf.FloorToInt(shipMdl_height);

				if ( 0 < shipMdl_height_level )
				{
					height_level                        = shipMdl_height_level / BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
				}

				// CellDataへ反映

				data.m_height                           = FloorFloat(shipMdl_height, -2);
				data.m_height_level                     = height_level;
				data.m_pass_flg                         = true;
			}
			else
			{
				data.m_pass_flg                         = false;
			}

			// Every element is replaced with a new cell, which meets SetJumpPoint's need for
			// non-null cells.
			ship_cell[n]                                = data;
		}


		// 乗り越えポイント
		SetJumpPoint(ship_cell);

		// 下に船
		SetCellType(ship_cell);

		// 城壁 は Meshの高さで処理		
		if ( ShipUtil.IsFort( CurrentShipID) )
		{
			// This runs after SetJumpPoint, so the jump flags are not recomputed from these model
			// heights. Cells whose height is already above zero keep their raycast value.
			SetHeightFromShipMdl(ship_cell);
		}
	}


	#endregion Grid Action


	#region UGUI Event

	/// <summary>
	/// Packs the live grid's cells with its row and column counts and the m_cellSize field, then
	/// writes the result to GridDataManager under CurrentGridID. This also commits an entry created
	/// by Add or LoadGridData. Afterwards it reloads all lists and the ship from the manager.
	/// </summary>
	void Save()
	{
	    var edit_data                           = new ShipGridData( m_ship.Grid.RowCount,
                                                                        m_ship.Grid.ColumnCount,
                                                                        m_cellSize,
                                                                        m_ship.Grid.ShipCells );
	    edit_data.m_ship_id                     = CurrentShipID;
	    edit_data.m_level                       = m_level;
	    
	    GridDataManager.UpdateGridData( CurrentGridID, edit_data );
	    
	    m_saved_id.Add( CurrentGridID );
	
	    CreateWorkList();
	    ExtractWorkListByShipID();
	    
	    LoadGridData();
	    LoadShip();

        m_message                               = string.Format("Saved GridData ID : {0}", CurrentGridID);
	}


	/// <summary>
	/// Appends a new 10x10 grid one level above the last entry, then selects it and rebuilds the
	/// ship. With entries at levels 1 and 3, the new grid gets level 4. The new grid exists only in
	/// m_work_by_ship until Save is pressed.
	/// </summary>
	void Add()
	{
		m_select_index                      = -1;
		m_level                             = m_work_by_ship.Last().data.m_level + 1;

		m_grid_data                         = new ShipGridData();
		m_grid_data.CreateCell(10, 10, 1.0f);
		m_grid_data.m_ship_id               = CurrentShipID;
		m_grid_data.m_level                 = m_level;

		var index                           = GridDataManager.NextGridID();

		m_work_by_ship.Add(new ShipGridDataWrapper(index, m_grid_data));
		m_grid_idx                          = m_work_by_ship.Count - 1;
		CreateNameList();
		LoadShip();

        m_message                           = string.Format("Add GridData ID : {0}", CurrentGridID);
	}


	/// <summary>
	/// Deletes the selected grid from GridDataManager and selects the first remaining one. If none
	/// are left, LoadGridData creates an unsaved placeholder.
	/// </summary>
	void Remove()
	{
		var remove_id                       = CurrentGridID;
		
		m_removed_id.Add( remove_id );
		GridDataManager.RemoveGridData( remove_id );

		m_grid_idx                          = 0;

		CreateWorkList();
		ExtractWorkListByShipID();

		LoadGridData();
		LoadShip();

		CreateNameList();


		m_message                           = string.Format("Remove GridData ID : {0}", remove_id );
	}

	#endregion UGUI Event


	#region OnDraw

	/// <summary>
	/// Draws the scene-view overlays in this order: grid lines, obstacles, then landing, jump-up,
	/// ship-cell and object overlays when their toggles are on, and finally the selection. Later
	/// cubes are drawn over earlier ones.
	/// </summary>
	void OnDrawGizmos()
	{
		if ( !m_started ) { return; }

		if ( !m_draw_grid ) { return; }


		var grid                        = m_ship.Grid;

		/*--------------------------------------------------
		 * Grid Line の描画
		 *------------------------------------------------*/
		Gizmos.color                    = m_edit_color.m_grid_line;
		grid.OnDrawGizmos();


		/*--------------------------------------------------
		 * CellSize から Gizmoのscale算出
		 *------------------------------------------------*/
		var scale_size                  = new Vector3(grid.CellSize, 0.5f, grid.CellSize);

		var ship_cell                   = grid.ShipCells;

		/*--------------------------------------------------
		 * 障害物
		 *------------------------------------------------*/
		if ( ship_cell.IsAny() )
		{
			Gizmos.color                    = m_edit_color.m_obstacle_cell;
			
			for ( var n = 0; n < ship_cell.Length; n ++ )
			{
				if ( ship_cell[n] != null && !ship_cell[n].m_pass_flg )
				{
					var pos                     = grid.GetCellCenter(n);
					
					Gizmos.DrawCube( pos, scale_size );
				}
			}
		}


		/*--------------------------------------------------
		 * 着艦ポイント
		 *------------------------------------------------*/
		if ( m_show_landing && ship_cell.IsAny() )
		{
			Gizmos.color                    = m_edit_color.m_landing_cell;

			for ( var n = 0; n < ship_cell.Length; n ++ )
			{
				if ( ship_cell[n] != null && ship_cell[n].m_landing )
				{
					var pos                     = grid.GetCellCenter(n);
					Gizmos.DrawCube( pos, scale_size );
				}
			}
		}


		/*--------------------------------------------------
		 * 段差 ジャンプポイント
		 *------------------------------------------------*/
		if ( m_show_jump_up && ship_cell.IsAny() )
		{
			Gizmos.color                    = m_edit_color.m_jumpup_cell;

			for ( var n = 0; n < ship_cell.Length; n ++ )
			{
				if ( ship_cell[n] != null && ship_cell[n].m_jump_up )
				{
					var pos                     = grid.GetCellCenter(n);
					Gizmos.DrawCube( pos, scale_size );
				}
			}
		}


		/*--------------------------------------------------
		 * Ship判定セル
		 *------------------------------------------------*/
		if ( m_show_is_ship && ship_cell.IsAny() )
		{
			Gizmos.color                    = m_edit_color.m_is_ship_cell;

			for ( var n = 0; n < ship_cell.Length; n ++ )
			{
				if ( ship_cell[n] != null && ship_cell[n].IsShip )
				{
					var pos                     = grid.GetCellCenter(n);
					Gizmos.DrawCube( pos, scale_size );
				}
			}
		}


		/*--------------------------------------------------
		 * Obj
		 *------------------------------------------------*/
		if ( m_show_obj && ship_cell.IsAny() )
		{
			// Each basic facility's footprint is centred on its cell. For a 3x3 footprint with 10
			// columns at index 55, it starts at 55 - 1 - 10 = 44 and covers 44 to 46, 54 to 56 and
			// 64 to 66.
			foreach ( var item in m_ship.GetShipObject() )
			{
				if ( item.IsBasicFacility )
				{
					Gizmos.color                    = m_edit_color.m_baseobj_cell;

					var index                       = m_ship.Grid.GetCellIndex( item.GetPosition() );
					// break leaves the whole facility loop, so facilities after one outside the
					// grid are not drawn.
					if ( -1 == index ) { break; }

					var grid_data                   = item.m_cl_level_data;
					var grid_column                 = grid_data.grid_range_w;
					var grid_row                    = grid_data.grid_range_h;

					var offset_column               = Mathf.FloorToInt(grid_column * 0.5f);
					var offset_row                  = Mathf.FloorToInt(grid_row * 0.5f);

					var column                      = m_ship.Grid.ColumnCount;
					var start_index                 = index - offset_column - (offset_row * column);

					for ( var r = 0; r < grid_row; r ++ )
					for ( var c = 0; c < grid_column; c ++ )
					{
						var i           = start_index + ( r * column) + c;
						var pos         = grid.GetCellCenter(i);
						Gizmos.DrawCube( pos, scale_size );
					}
				}
			}


			// Ship object nodes always get a 3x3 footprint. A node outside the grid logs a warning
			// and returns from OnDrawGizmos, which skips the selection drawing for that pass.
			foreach ( var item in m_ship.GetShipObjNode )
			{
				if ( item == null ) { continue; }

				Gizmos.color                    = m_edit_color.m_shipobj_cell;

				var index                       = m_ship.Grid.GetCellIndex( item.transform.position );
				if ( -1 == index )
				{
					Debug.LogWarning( string.Format("{0}のグリッドは,船のグリッド内に納まりません.", item.name) );
					return;
				}

				var grid_column                 = 3;
				var grid_row                    = 3;

				var offset_column               = Mathf.FloorToInt(grid_column * 0.5f);
				var offset_row                  = Mathf.FloorToInt(grid_row * 0.5f);

				var column                      = m_ship.Grid.ColumnCount;
				var start_index                 = index - offset_column - (offset_row * column);

				for ( var r = 0; r < grid_row; r ++ )
				for ( var c = 0; c < grid_column; c ++ )
				{
					var i           = start_index + ( r * column) + c;
					var pos         = grid.GetCellCenter(i);
					Gizmos.DrawCube( pos, scale_size );
				}
			}
		}

		if ( null == m_grid_data ) { return; }

		/*--------------------------------------------------
		 * 選択セル
		 *------------------------------------------------*/
		var mouse_pos                   = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Mirrors CheckInput: the selection is cleared when the mouse leaves the grid.
		if ( !grid.IsInBounds(mouse_pos) )
		{
			m_select_index                  = -1;
			return;
		}

		if ( 0 <= m_select_index )
		{
			Gizmos.color                    = m_edit_color.m_select_cell;

			// Pass and landing modes edit a brush of cells, so the whole brush is highlighted.
			// Other modes highlight one cell.
			if ( EditMode.SET_PASS == m_edit_mode || EditMode.SET_LANDING == m_edit_mode )
			{
				foreach ( var index in GetSelectIndexs(m_select_index) )
				{
					var pos2                    = grid.GetCellCenter(index);
					Gizmos.DrawCube( pos2, scale_size );
				}
			}
			else
			{
				var pos2                        = grid.GetCellCenter(m_select_index);
				Gizmos.DrawCube( pos2, scale_size );
			}


			/*-------------------------------------------------------------------
			 * 選択セル情報
			 *-----------------------------------------------------------------*/
			if ( EditMode.None == m_edit_mode || EditMode.SET_HEIGHT_LV == m_edit_mode )
			{
				// For a selected cell that steps up, the neighbouring cells marked as jump-down
				// are shown in the jump-down colour.
				var cell                    = ship_cell[m_select_index];
				if ( cell.m_jump_up )
				{
					Gizmos.color                    = m_edit_color.m_jumpdown_cell;

					/* 手前 */
					var next_index  = m_select_index + m_numberOfColumns;
					if ( IsValidIndexRange(next_index) && ship_cell[next_index].m_jump_down )
					{
						var next        = grid.GetCellCenter(next_index);
						Gizmos.DrawCube(next, scale_size);
					}

					/* 奥 */
					var before_index    = m_select_index - m_numberOfColumns;
					if ( IsValidIndexRange(before_index) && ship_cell[before_index].m_jump_down )
					{
						var before      = grid.GetCellCenter(before_index);
						Gizmos.DrawCube(before, scale_size);
					}

					/* 左 */
					var left_index      = m_select_index - 1;
					if ( IsValidIndexRange(left_index) && ship_cell[left_index].m_jump_down )
					{
						var left        = grid.GetCellCenter(left_index);
						Gizmos.DrawCube(left, scale_size);
					}

					/* 右 */
					var right_index     = m_select_index + 1;
					if ( IsValidIndexRange(right_index) && ship_cell[right_index].m_jump_down )
					{
						var right       = grid.GetCellCenter(right_index);
						Gizmos.DrawCube(right, scale_size);
					}
				}
			}
		}
	}


	/// <summary>
	/// Immediate-mode GUI, so it is rebuilt on every GUI event. GUI.color is set to yellow for
	/// captions and back to white before each control.
	/// </summary>
	void OnGUI()
	{
		if ( !m_started ) { return; }

		// A string converts to the skin's style of that name, so setting fontSize changes the
		// Toggle style used across the whole skin.
		var button_style            = (GUIStyle)"Toggle";
		button_style.fontSize       = 13;
		
		var button_width            = 120;
		var button_height           = 60;
		var x_count                 = 0;
		var y_count                 = 0;
		
		GUI.color                   = Color.yellow;
		GUI.Label(new Rect(50, 60, button_width * m_mode_captions.Length,button_height), "EditMode : ");
		GUI.color                   = Color.white;
		
		
		GUILayout.BeginArea(new Rect(150, 60, button_width * m_mode_captions.Length, button_height));
		
		// SelectionGrid returns the clicked caption index, which is cast directly to EditMode.
		m_edit_mode                 = (EditMode)GUILayout.SelectionGrid((int)m_edit_mode, m_mode_captions, m_mode_captions.Length, button_style);
		
		GUILayout.EndArea();
		


		var toggle_width                = 120;
		var toggle_height               = 30;
		x_count                         = 0;

		// The overlay toggles stack downward at the right edge, at y = 50, 80, 110 and 140.
		m_show_landing                  = GUI.Toggle(new Rect(Screen.width - 150, 50 + (toggle_height * x_count ++ ), toggle_width, toggle_height), m_show_landing, "Show_Landing", button_style);
		m_show_jump_up                  = GUI.Toggle(new Rect(Screen.width - 150, 50 + (toggle_height * x_count ++ ), toggle_width, toggle_height), m_show_jump_up, "Show_JumpUp", button_style);
		m_show_obj                      = GUI.Toggle(new Rect(Screen.width - 150, 50 + (toggle_height * x_count ++ ), toggle_width, toggle_height), m_show_obj, "Show_Obj", button_style);
		m_show_is_ship                  = GUI.Toggle(new Rect(Screen.width - 150, 50 + (toggle_height * x_count ++ ), toggle_width, toggle_height), m_show_is_ship, "Show_IsShip", button_style);



		int start_pos_x                 = 50;
		int start_pos_y                 = 100;
		x_count                         = 0;
		
		// Save, Add and Delete sit side by side at x = 50, 190 and 330.
		if ( GUI.Button(new Rect( start_pos_x + x_count++ * 140, start_pos_y + 100 * y_count, button_width, button_height), "Save") )
		{
			Save();
		}
		if ( GUI.Button(new Rect( start_pos_x + x_count++ * 140, start_pos_y + 100 * y_count, button_width, button_height), "Add") )
		{
			Add();
		}
		if ( GUI.Button(new Rect( start_pos_x + x_count++ * 140, start_pos_y + 100 * y_count, button_width, button_height), "Delete") )
		{
			Remove();
		}
		y_count ++;



		// Column Row
		var text_width                  = 80;
		var text_height                 = 30;
		var field_width                 = 50;
		var field_height                = 30;
		var gap_size                    = 70;

		x_count                         = 0;


		GUI.color                   = Color.yellow;
		GUI.Label( new Rect( start_pos_x + x_count * 140, 120 + ( gap_size * y_count ), text_width, text_height), "ShipID : ");
		GUI.color                   = Color.white;
		GUI.Label( new Rect( start_pos_x + text_width + x_count * 140, 120 + ( gap_size * y_count ), field_width + 10, field_height), CurrentShipID.ToString() );
		x_count ++;
		
		GUI.color                   = Color.yellow;
		GUI.Label( new Rect( start_pos_x + x_count * 140, 120 + ( gap_size * y_count ), text_width, text_height), "GridID : ");
		GUI.color                   = Color.white;
		GUI.Label( new Rect( start_pos_x + text_width + x_count * 140, 120 + ( gap_size * y_count ), field_width, field_height), CurrentGridID.ToString() );
		x_count ++;




		/* ここから３行毎 */
		x_count                         = 0;
		y_count ++;

		GUI.color                   = Color.yellow;
		GUI.Label( new Rect( start_pos_x + x_count * 140, start_pos_y + ( gap_size * y_count ), text_width, text_height), "Row : ");
		GUI.color                   = Color.white;
		// The field accepts at most 3 characters, and values below 1 become 1, so rows range from
		// 1 to 999. Changing rows or columns has no effect on the grid until ReCreate.
		m_numberOfRows              = GUI.TextField( new Rect( start_pos_x + text_width + x_count * 140, start_pos_y + ( gap_size * y_count ), field_width, field_height), m_numberOfRows.ToString(), 3).ToInt();
		if ( 1 > m_numberOfRows ) { m_numberOfRows = 1; }
		x_count ++;
				
		GUI.color                   = Color.yellow;
		GUI.Label( new Rect( start_pos_x + x_count * 140, start_pos_y + ( gap_size * y_count ), text_width, text_height), "Col : ");
		GUI.color                   = Color.white;
		m_numberOfColumns           = GUI.TextField( new Rect( start_pos_x + text_width + x_count * 140, start_pos_y + ( gap_size * y_count ), field_width, field_height), m_numberOfColumns.ToString(), 3).ToInt();
		if ( 1 > m_numberOfColumns ) { m_numberOfColumns = 1; }
		x_count ++;
		
		GUI.color                   = Color.yellow;
		GUI.Label( new Rect( start_pos_x + x_count * 140, start_pos_y + ( gap_size * y_count ), text_width, text_height), "Cell : ");
		GUI.color                   = Color.white;
		// The cell size field is parsed as a float, so fractional cell sizes are kept.
		m_cellSize                  = ParseCellSize( GUI.TextField( new Rect( start_pos_x + text_width + x_count * 140, start_pos_y + ( gap_size * y_count ), field_width, field_height), m_cellSize.ToString()) );
		// An unparsable or non-positive entry falls back to a cell size of 1.0.
		if ( 0 >= m_cellSize ) { m_cellSize = 1.0f; }
		x_count ++;
		
		// CalcAdjustSize only sets the row and column counts. ReCreate then rebuilds the cells
		// from the current fields.
		if ( GUI.Button(new Rect( start_pos_x + x_count++ * 150, start_pos_y + ( gap_size * y_count ), 100, 25), "CalcAdjustSize") )
		{
			CalcAdjustGridSize();
		}
		
		if ( GUI.Button(new Rect( start_pos_x + x_count++ * 150, start_pos_y + ( gap_size * y_count ), 100, 25), "ReCreate") )
		{
			CreateGrid();
		}
		x_count ++;
		y_count ++;


		x_count                         = 0;
		
		GUI.color                   = Color.yellow;
		GUI.Label( new Rect( start_pos_x + x_count * 140, start_pos_y + ( gap_size * y_count ), text_width, text_height), "Lv : ");
		GUI.color                   = Color.white;
		// Two characters at most, and anything outside 1 to 10 becomes 1. Lv_Change rebuilds the
		// ship at this level with the current m_grid_data.
		m_level                     = GUI.TextField( new Rect( start_pos_x + text_width + x_count * 140, start_pos_y + ( gap_size * y_count ), field_width, field_height), m_level.ToString(), 2).ToInt();
		if ( 1 > m_level || 10 < m_level ) { m_level = 1; }
		x_count ++;
		
		if ( GUI.Button(new Rect( start_pos_x + x_count++ * 150, start_pos_y + ( gap_size * y_count ), 100, 25), "Lv_Change") )
		{
		    LoadShip();
		}

		
		//  失敗 or 成功 メッセージ
		if ( ((string)m_message).IsAny() )
		{
		    GUI.color           = Color.yellow;
            GUI.Label(new Rect(Screen.width / 2 - 200, 170, Screen.width - 400, 50), m_message);
		    GUI.color           = Color.white;
		}



		// Select Grid
		var select_width            = 300;
		var select_height           = 60;
		var scroll_count            = 0;
		
		// Switching ship selects that ship's first grid and reloads its grid, model and grid
		// labels. The scroll lists start at x = 100 and 350.
		BeginScrollArea("SHIP", scroll_count ++, select_width, select_height, 10, ref m_ship_names_pos);
		var new_ship_idx                = GUILayout.SelectionGrid(m_ship_idx, m_ship_names, 1, button_style);
		if ( new_ship_idx != m_ship_idx )
		{
		    m_message                       = string.Empty;
		    
			m_ship_idx                      = new_ship_idx;
			m_grid_idx                      = 0;
			
			ExtractWorkListByShipID();
			LoadGridData();
			LoadShip();
			CreateNameList();
		}
		EndScrollArea();


		// Selecting another level loads that grid and rebuilds the ship. Any unsaved cell edits on
		// the ship are dropped with it.
		BeginScrollArea("GRID", scroll_count ++, select_width, select_height, 10, ref m_grid_names_pos);
		var new_grid_idx                = GUILayout.SelectionGrid(m_grid_idx, m_grid_names, 1, button_style);
		if ( new_grid_idx != m_grid_idx )
		{
		    m_message                       = string.Empty;
			m_grid_idx                      = new_grid_idx;
			LoadGridData();
			LoadShip();
		}
		EndScrollArea();
		
		


		// Cell Data
		if ( 0 <= m_select_index )
		{
			start_pos_x                     = Screen.width - 300;
			start_pos_y                     = 200;
			
			var gap_y                       = 20;
			var y                           = 0;
			
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "Index     : " + m_select_index);
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "Pos: "          + m_ship.Grid.GetCellPosition(m_select_index));
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "Pass      : " + m_ship.Grid.ShipCells[m_select_index].m_pass_flg);

			if ( EditMode.SET_HEIGHT_LV == m_edit_mode )
			{
				GUI.color                   = Color.yellow;
			}
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "HeightLv  : " + m_ship.Grid.ShipCells[m_select_index].m_height_level);
			if ( EditMode.SET_HEIGHT_LV == m_edit_mode )
			{
				GUI.color                   = Color.white;
			}

			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "JumpUp    : " + m_ship.Grid.ShipCells[m_select_index].m_jump_up);
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "JumpDown  : " + m_ship.Grid.ShipCells[m_select_index].m_jump_down);
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "Landing   : " + m_ship.Grid.ShipCells[m_select_index].m_landing);
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "Type      : " + m_ship.Grid.ShipCells[m_select_index].m_cell_type);
			GUI.Label( new Rect( start_pos_x, start_pos_y + ( gap_y * y++ ), 350, 50), "IsShip    : " + m_ship.Grid.ShipCells[m_select_index].IsShip);
		}
	}

	#endregion OnDraw



	/// <summary>
	/// Floors a value to a multiple of 10 to the power digit. With digit -2, 3.456 becomes 345.6,
	/// then 345, then 3.45. Negative values floor downward: -0.123 becomes -0.13. Float arithmetic
	/// can leave a tiny residue.
	/// </summary>
	static float FloorFloat(float value, int digit = -2)
	{
		var raise_value         = value * Mathf.Pow(10, -digit);
		var floor_value         = Mathf.Floor(raise_value);
		var result              = floor_value * Mathf.Pow(10, digit);
		
		return result;
	}


	/// <summary>
	/// float.TryParse uses the current culture. Text that does not parse yields 0, which OnGUI then
	/// turns into 1.0.
	/// </summary>
	static float ParseCellSize(string text)
	{
		float value;
		return float.TryParse(text, out value) ? value : 0.0f;
	}


	/// <summary>
	/// Opens a labelled list at x = 100 + 250 * scroll_count and y = half the screen height plus
	/// 250, with a 250 by 200 scroll view inside. Every call must be followed by EndScrollArea,
	/// which closes the view and the area in reverse order.
	/// </summary>
	static void BeginScrollArea(string label, int scroll_count, int scroll_w, int scroll_h, int elem_count, ref Vector2 scroll_pos)
	{
		var start_pos_x         = RAY_POS_Y + ( scroll_count * 250 );
		var star_pos_y          = Screen.height * 0.5f + 250.0f;

		GUI.color               = Color.yellow;
		GUI.Label( new Rect( start_pos_x, star_pos_y, scroll_w, scroll_h), label);
		GUI.color               = Color.white;

		GUILayout.BeginArea(new Rect( start_pos_x, star_pos_y + 20, scroll_w, scroll_h * elem_count ));

		scroll_pos              = GUILayout.BeginScrollView(scroll_pos, GUILayout.Width(250.0f), GUILayout.Height(200.0f));
	}

	static void EndScrollArea()
	{
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}


	/// <summary>
	/// The values are 0 to 3 in this order, and m_mode_captions and OnGUI's cast depend on that.
	/// </summary>
	private enum EditMode
	{
		None,
		SET_PASS,
		SET_LANDING,
		SET_HEIGHT_LV,
	}


	/// <summary>
	/// Pairs a GridDataManager key with its grid data, so that Save and Remove can address the
	/// stored grid by id.
	/// </summary>
	private class ShipGridDataWrapper
	{
		public int              id;
		public ShipGridData     data;


		public ShipGridDataWrapper(int id, ShipGridData data)
		{
			this.id             = id;
			this.data           = data;
		}
	}
}
