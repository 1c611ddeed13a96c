/*
 * Sets up one battle ship as a Unity component. Load stores the owning and opposing players and
 * the server ship record, reads the level from that record, fetches master data, and then runs
 * LoadLevelData, LoadModel, LoadNode, LoadMaterial and LoadGrid in that order. Each step relies on
 * earlier ones: the model must be loaded before its nodes are scanned and before the material
 * switcher is attached to it, and the grid is placed on the centre node found during the node
 * scan. Static helpers build asset path lists, model paths, texture paths and names from the same
 * tables without needing a ship instance.
 */
using UnityEngine;
using System.Collections.Generic;

// 船基底クラス
public class ShipBase : MonoBehaviour
{
    public int m_pl_idx;                    // プレイヤーインデックス
    public int m_index;                     // 船のインデックス
    public int m_level;                     // 船の設定レベル

    public AD_TYPE m_ad_type;

    public BtlPlayer m_my_player;			// 自分のプレイヤー
    public BtlPlayer m_en_player;			// 敵のプレイヤー

    public int m_ship_id;                   // 船のID


    // マスタデータ
    public SvShipAllData m_ship_all_data;   // サーバーから送られる船データクラス
    public ClShipData m_cl_ship_data;       // 船種データ
    public SvShipData m_sv_ship_data;       // マスターデータから取得した船データ
    public ClShipLevelData m_cl_level_data; // 船レベルデータ
    public SvShipLevelData m_sv_level_data; // マスターデータから取得した船レベルデータ

    public CModelBase m_model_ship;         // 船モデル
    protected CModelBase m_model_fence;     // 防柵モデル

    protected Transform[] m_all_node_trans;             // 全ノード
    protected Transform[] m_base_obj_node_trans;        // 船にくっついているオブジェクトの親ノード
    protected Transform[] m_ship_obj_node_trans;        // 船オブジェクトの親ノード
    protected Transform[] m_cannon_node_trans;          // 砲台ノード
    protected Transform[] m_ram_node_trans;             // 衝角ノード
    protected Transform[] m_mast_node_trans;            // マストノード
    protected Transform m_flag_node_trans;              // 旗ノード
    protected Transform[] m_hero_node_trans;            // ヒーローノード

    protected Transform m_grid_center_node;             // グリッド中心ノード
    protected Transform m_grid_base_node;               // グリッドの親ノード（グリッドの書き換えで、ノードごとコピーするために使用）

    protected ShipMaterialSwitcher m_mat_switcher;      // マテリアル制御

    protected ShipGrid m_grid;                          // グリッド

    /// <summary>
    /// Degrees added to the transform's yaw in GetForward; for example, a yaw of 0 gives a forward
    /// angle of 90.
    /// </summary>
    public const float FORWARD_ANGLE = 90f;             // モデルの前部分として

    public int m_main_mast_idx; // マストの数字（？）
	
	/// <summary>
	/// The setter lets other code replace the grid that LoadGrid built.
	/// </summary>
	public ShipGrid Grid {
		get { return m_grid; }
		set { m_grid = value; }
	}

	// 初期化
	public virtual void Load (
		BtlPlayer my_player,
		BtlPlayer en_player,
		int ship_id,
		int pl_idx,
		int idx,
		SvShipAllData ship_all_data
	) {
		m_my_player		= my_player;
		m_en_player		= en_player;
		m_ship_id		= ship_id;
		m_pl_idx		= pl_idx;
		m_index			= idx;
		
		m_ship_all_data = ship_all_data;
		
		// The level comes straight from the server record, and LoadLevelData rejects values below
		// 1, so a record with level 0 makes Load throw.
		m_level			= m_ship_all_data.level;
			
		// GetBtlMain() is used here without a null check, so Load expects the battle's main object
		// to exist.
		m_ad_type		= BtlMain.GetBtlMain().GetPlayerAD(m_pl_idx);
		
		// データ読み込み
		m_cl_ship_data	= DataTableManager.GetData<ClShipData>(m_ship_id);
		m_sv_ship_data	= BaseDataManager.GetSvShipData(m_ship_id);
		
		// The order matters: the model needs level data, nodes come from the model's children,
		// materials and grid use those nodes.
		LoadLevelData();
		LoadModel();
		LoadNode();
		LoadMaterial();
		LoadGrid();
	}
	
    // 初期化
    public virtual void Init () {
    }

    // 演算
    public virtual void Exec () {
    }

	public virtual Vector3 GetShipPosition() {
		return transform.position;
	}

    public virtual float GetShipRotY() {
        // Reads the world yaw, which Unity reports in the range 0 to under 360.
        return transform.rotation.eulerAngles.y;
    }

	/// <summary>
	/// The base version ignores the node and returns the ship position; subclasses can override it
	/// to give per-node positions.
	/// </summary>
	public virtual Vector3 GetNodePos(BTL_NODE node) {
		return GetShipPosition();
	}
	
	public virtual Quaternion GetNodeRotation(BTL_NODE node) {
		return transform.rotation;
	}

    // モデルのノードを取得
    public virtual Transform GetMdlNode () {
        // Valid only after LoadModel has run; before Load, m_model_ship is null.
        return m_model_ship.m_mdl.transform;
    }


    // 船種を取得
    public virtual BTL_SHIP_TYPE GetShipType () {
        return m_cl_ship_data.ship_type;
    }

    // 船の前方角度をもらう奴
    public virtual float GetForward () {
        // The sum is not wrapped, so results run from 90 up to just under 450; for example, a yaw
        // of 300 gives 390.
        return transform.rotation.eulerAngles.y + FORWARD_ANGLE;
    }

    // 船の角度を強制的に設定
    public virtual void SetRotation (float rot_y) {
        // Keeps the current local x and z Euler angles and replaces only the yaw. Being local,
        // this angle is relative to any parent, while GetShipRotY reads the world rotation.
        transform.localRotation = Quaternion.Euler(
            transform.localRotation.eulerAngles.x,
            rot_y,
            transform.localRotation.eulerAngles.z
        );
    }
	
	protected float GetFrameTime() {
		// Scales the battle frame time by EXCEL_FRAME_RATE; with a rate of 30, a frame time of 0.5
		// gives 15.
		return BtlFunc.GetFrameTime(false) * BtlDef.EXCEL_FRAME_RATE;
	}

    // 船のモデルデータ読み込み
    protected virtual void LoadLevelData () {
        // Levels start at 1. A zero or negative level throws here before any table lookup, and the
        // message carries the ship ID and level.
        if ( m_level < 1 ) { throw new GeneralException( string.Format("レベルが正しくありません. SHIP_ID:{0} LV:{1}", m_ship_id, m_level) ); }
        m_cl_level_data = DataTableManager.GetLevelData<ClShipLevelData>(m_ship_id, m_level);
        m_sv_level_data = BaseDataManager.GetSvShipLevelData(m_ship_id, m_level);
    }

    // 船のモデル読み込み
    protected virtual void LoadModel () {
        m_model_ship = new CModelBase();
        // The model is parented under this object's transform, so LoadNode's
        // GetComponentsInChildren scan also finds the model's nodes.
        m_model_ship.Load( GetMdlPath( m_cl_level_data.base_mdl, m_cl_ship_data.ship_type ), gameObject.transform );
    }


    // ノード読み込み
    protected virtual void LoadNode () {
        // すべてのノード取得
        m_all_node_trans = GetComponentsInChildren<Transform>( true );
		
        // 使用するノードを取得。リストに空きがあった場合Nullが入っている
        m_base_obj_node_trans	= new Transform[ 5  ];
        // Each array size matches its loop bound below and lines up with the matching BtlFunc name
        // table by index.
        m_ship_obj_node_trans	= new Transform[ 31 ];
        m_cannon_node_trans	    = new Transform[ 14 ];
        m_ram_node_trans	    = new Transform[ 1  ];
        m_mast_node_trans	    = new Transform[ 3  ];
        m_hero_node_trans	    = new Transform[ 5  ];

        // The scan includes inactive children and this object itself. If several nodes share a
        // name, the last one in hierarchy order ends up in the slot.
        foreach ( Transform node in m_all_node_trans ) {
            // ベース付随オブジェクトの親ノード取得
            for ( int i = 0; i < 5; i ++ ) {
                // The break stops after the first matching index, so each node fills at most one
                // slot per table.
                if ( node.name == BtlFunc.s_btl_base_obj_node_name[i] ) {
                    m_base_obj_node_trans[i] = node;
                    break;
                }
            }
            // 船オブジェクトの親ノード取得
            for ( int i = 0; i < 31; i ++ ) {
                if ( node.name == BtlFunc.s_btl_ship_obj_node_name[i] ) {
                    m_ship_obj_node_trans[i] = node;
                    break;
                }
            }
            // 砲台ノード取得
            for ( int i = 0; i < 14; i ++ ) {
                if ( node.name == BtlFunc.s_btl_cannon_node_name[i] ) {
                    m_cannon_node_trans[i] = node;
                    break;
                }
            }
            // 衝角ノード取得
            for ( int i = 0; i < 1; i ++ ) {
                // Slot 0 can also be filled further down by a node named s_btl_ram; whichever of
                // the two names appears later in the scan holds the slot.
                if ( node.name == BtlFunc.s_btl_ram_node_name[i] ) {
                    m_ram_node_trans[i] = node;
                    break;
                }
            }
            // マストノード取得
            for ( int i = 0; i < 3; i ++ ) {
                if ( node.name == BtlFunc.s_btl_mast_node_name[i] ) {
                    m_mast_node_trans[i] = node;
                    break;
                }
            }
            // ヒーローノード取得
            for ( int i = 0; i < 5; i ++ ) {
                if ( node.name == BtlFunc.s_btl_hero_node_name[i] ) {
                    m_hero_node_trans[i] = node;
                    break;
                }
            }

            // 旗ノード取得
            if ( node.name.Contains ( BtlFunc.s_btl_flag ) ) { m_flag_node_trans = node; }

            // 衝角ノード取得
            if ( node.name == BtlFunc.s_btl_ram ) { m_ram_node_trans[0] = node; }
            
            // グリッド中心ノード取得
            if ( node.name == BtlFunc.s_btl_grid ) { m_grid_center_node = node; }
        }
    }



    // マテリアル読み込み
    protected virtual void LoadMaterial () {
        // コンポーネントアタッチ
        m_mat_switcher = ShipMaterialSwitcher.AddComponent( m_model_ship.m_mdl, m_ship_id );
        // マテリアル読み込み
        m_mat_switcher.Load( m_cl_level_data.base_mdl, BtlFunc.GetPlayerType( m_pl_idx ) );
        // マテリアル付け替え
        ChangeMaterial( false );
    }


    // グリッド読み込み
    protected virtual void LoadGrid () {
        // テーブルから取得したグリッドを作成する
        ShipGridData data = null;
        // A grid ID of 0 or less means no table grid. In that case a 1x1 grid with cell size 1 and
        // one empty cell is built on the ship transform instead, so m_grid is set on either path.
        if(m_cl_level_data.grid_id > 0)
        {
            data = GridDataManager.GetGridData(m_cl_level_data.grid_id);
            // グリッドの親ノードを作成する
            m_grid_base_node = ShipGrid.CreateGirdBaseNode(this.transform, m_grid_center_node, data.m_numberOfColumns, data.m_numberOfRows, data.m_cellSize);
            m_grid = new ShipGrid(m_grid_base_node, data);
        }
        else
        {
            data = new ShipGridData(1, 1, 1.0f, new ShipCell[] { new ShipCell() });
            m_grid = new ShipGrid(this.transform, data);
        }
    }


    // マテリアル付け替え
    public virtual void ChangeMaterial ( bool is_over ) {
        // Passes the full node list plus the mast and flag nodes, so it must run after LoadNode;
        // LoadMaterial calls it with false.
        m_mat_switcher.ChangeMaterial( is_over, m_all_node_trans, m_mast_node_trans, m_flag_node_trans );
    }

    // マテリアルカラー取得
    public int GetColorType () {
        return m_sv_ship_data.color;
    }

	// ロードするテクスチャ一覧
	public static List<string> GetAssetPathAll (
		SvShipAllData	ship_all_data,
		PLAYER_TYPE		pl_type
	) {
		var list = new List<string>();
		list.AddRange( GetAssetPath( ship_all_data ) );				// 船自体
		list.AddRange( ShipObject.GetAssetPath( ship_all_data, true ) );		// 船に付随するオブジェクト
		
		// 船以外はマテリアルを個別に変更しない
		if ( ShipUtil.IsShip ( ship_all_data.ship_id ) ) {
			// Only IDs that ShipUtil treats as ships get the switchable material paths; other IDs
			// add only the model and attached-object paths.
			list.AddRange( ShipMaterialSwitcher.GetMaterialPath( ship_all_data, pl_type ) );			// マテリアル変更用マテリアル
		}
		// Shrinks the list capacity down to its count before it is returned.
		list.TrimExcess();
		
		return list;
	}
	
	public static List<string> GetAssetPath(
		SvShipAllData ship_all_data
	) {
		var list = new List<string>();
		
		int ship_id		= ship_all_data.ship_id;
		// A level of 0 falls back to 1 so the level table lookup has a valid key; for example,
		// level 0 reads level 1 data. Other values pass through unchanged.
		int ship_level	= ship_all_data.level != 0 ? ship_all_data.level : 1;
		var ship_type	= ShipUtil.GetShipType (ship_id);
		
		ClShipLevelData cl_level_data = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, ship_level );
		list.Add	( GetMdlPath( cl_level_data.base_mdl, ship_type ) );
		if ( ! ShipUtil.IsShip ( ship_id ) ) {
			// IDs that are not ships also list their col_mdl prefab alongside the base model.
			list.Add( GetMdlPath( cl_level_data.col_mdl, ship_type ) );
		}
		
		// グリッド
		int grid_id = cl_level_data.grid_id;
		// The grid asset is listed only for a positive grid ID, the same rule LoadGrid uses.
		if ( 0 < grid_id ) {
			list.Add( GridDataManager.GetAssetPath( grid_id ) );
		}
		
		list.TrimExcess();
		return list;
	}
	
	public static string GetMdlPath(
		string				mdl_name,
		BTL_SHIP_TYPE		ship_type = BTL_SHIP_TYPE.MOTHER
	) {
		string base_path;
		// MONSTER uses the monster folder, while FORT and every other type use the ship folder.
		// For example, the name "abc" with MONSTER gives MONSTER_MDL_PATH followed by
		// "abc.prefab".
		switch ( ship_type ) {
		case BTL_SHIP_TYPE.MONSTER:	base_path = BtlDef.MONSTER_MDL_PATH;	break;
		case BTL_SHIP_TYPE.FORT:	base_path = BtlDef.SHIP_MDL_PATH;		break;
		default:					base_path = BtlDef.SHIP_MDL_PATH;		break;
		}
		return string.Format( "{0}{1}.prefab", base_path, mdl_name );
	}

    // 船カテゴリアイコンのURLと取る奴
    public static string GetShipCategoryIconTexPath ( ClShipData cl_ship_data ) {
        // Joins the icon folder, the table's icon name and ".png".
        string ship_tex_url = BtlDef.SHIP_CATEGORY_ICON_PATH + cl_ship_data.category_icon_name + ".png";
        return ship_tex_url;
    }

    // 船テクスチャパス取得
    public static string GetShipTexturePath ( int ship_id, int ship_level ) {
        // Clamps the level into 1 to SHIP_LEVEL_MAX; for example, 0 reads level 1, and any value
        // past the maximum reads the maximum level.
        int _ship_level = Mathf.Clamp( ship_level, 1, SimDef.SHIP_LEVEL_MAX );

        ClShipLevelData cl_ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, _ship_level );
        string ship_tex_url = BtlDef.SHIP_TEX_PATH + cl_ship_level_data.texture_name + ".png";
        return ship_tex_url;
    }

    // 船IDから名前
    public static string GetName (
		int ship_id
	) {
        string s = string.Empty;
        // A ship ID of 0 or below returns an empty string without any table lookup.
        if ( ship_id > 0 ) {
            SvShipData ship_data = BaseDataManager.GetSvShipData( ship_id );
            s = ship_data.ship_name;
        }
        return s;
    }
}
