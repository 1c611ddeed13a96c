using UnityEngine;

/// <summary>
/// The ship the grid editor (EditGrid) edits a grid on: a ship built from its tables like the
/// formation editor's, but standing on the grid data being edited instead of the one its level
/// names, with what the grid tools cast rays at and fit the grid to.
/// </summary>
public class EditGridShip : Ship
{
	// Layer of the model the grid's rays hit (the battle's ship tap layer).
	private const int MESH_LAYER = 9;

	/// <summary>
	/// The ship's model with colliders on the ray layer (its collision model where the level has
	/// one); kept inactive, and switched on only while the grid tools cast rays at it.
	/// </summary>
	public GameObject mesh_for_shipmdl;

	/// <summary>
	/// The renderer of the shown model; its bounds are what the grid is fitted to.
	/// </summary>
	public Renderer mesh_for_grid;

	/// <summary>
	/// The grid's origin node (its lower left corner).
	/// </summary>
	public Transform GridNode
	{
		get { return m_grid_base_node; }
	}

	/// <summary>
	/// The model's grid centre node.
	/// </summary>
	public Transform GridCenterNode
	{
		get { return m_grid_center_node; }
	}

	/// <summary>
	/// The model's facility nodes (null where the model has none).
	/// </summary>
	public Transform[] GetShipObjNode
	{
		get { return m_ship_obj_node_trans; }
	}

	/// <summary>
	/// Builds the ship and its facilities on grid_data. A ship data set before the call (the grid
	/// tool runs without the server's base data) is kept.
	/// </summary>
	public void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data, ShipGridData grid_data)
	{
		m_my_player = my_player;
		m_en_player = en_player;
		m_ship_id = ship_id;
		m_pl_idx = pl_idx;
		m_index = idx;
		m_ship_all_data = ship_all_data;
		m_level = ship_all_data.level;

		m_cl_ship_data = DataTableManager.GetData<ClShipData>(ship_id);
		if (m_sv_ship_data == null)
		{
			m_sv_ship_data = BaseDataManager.GetSvShipData(ship_id);
		}
		base.LoadLevelData();

		base.LoadModel();
		base.LoadNode();
		base.LoadMaterial();

		// The edited grid, laid out around the model's grid centre node.
		m_grid_base_node = ShipGrid.CreateGirdBaseNode(transform, m_grid_center_node, grid_data.m_numberOfColumns, grid_data.m_numberOfRows, grid_data.m_cellSize);
		m_grid = new ShipGrid(m_grid_base_node, grid_data);

		base.LoadShipObject();

		LoadMeshForGrid();
	}

	public void SetGrid(ShipGrid grid)
	{
		m_grid = grid;
	}

	private void LoadMeshForGrid()
	{
		string mdl_name = string.IsNullOrEmpty(m_cl_level_data.col_mdl) ? m_cl_level_data.base_mdl : m_cl_level_data.col_mdl;
		CModelBase mesh_model = new CModelBase();
		mesh_model.Load(GetMdlPath(mdl_name, m_cl_ship_data.ship_type), transform);
		mesh_for_shipmdl = mesh_model.m_mdl;
		if (mesh_for_shipmdl != null)
		{
			foreach (Transform node in mesh_for_shipmdl.GetComponentsInChildren<Transform>(true))
			{
				node.gameObject.layer = MESH_LAYER;
				MeshFilter filter = node.GetComponent<MeshFilter>();
				if (filter != null && node.GetComponent<Collider>() == null)
				{
					MeshCollider mesh_col = node.gameObject.AddComponent<MeshCollider>();
					mesh_col.sharedMesh = filter.sharedMesh;
				}
				Renderer mesh_renderer = node.GetComponent<Renderer>();
				if (mesh_renderer != null)
				{
					mesh_renderer.enabled = false;
				}
			}
			mesh_for_shipmdl.SetActive(false);
		}

		mesh_for_grid = m_model_ship.m_mdl.GetComponentInChildren<Renderer>();
	}
}
