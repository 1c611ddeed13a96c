/*
 * Loads normal and "over" materials for a ship's hull, mast and flag, and swaps one set or the
 * other onto the ship's renderers. Asset paths come from the model base name: the text after
 * BASE_PREFIX up to the next underscore picks the folder, and the number and suffix pick the
 * variant. AddComponent chooses the mother-ship subclass, which also loads a cannon material and
 * puts it back on in the normal state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipMaterialSwitcher : MonoBehaviour
{
	protected enum SHIP_MATERIAL_TYPE
	{
		Normal	= 0,
		Over	= 1,
		Mast	= 2,
		MastOver= 3,
	}

	// =----------------------------------
	// マテリアルパス

	private static readonly string[] MATERIAL_SUFFIX =
	{
		"_",
		"_over_",
		"_mast_",
		"_mast_over_",
	};
	private static readonly string MATERIAL_PATH = "Assets/Download/Models/ship/";
	private static readonly string BASE_PREFIX = "_ship_";
	/// <summary>
	/// GetMaterialPath uses only the first number; GetMaterialPathAll covers both.
	/// </summary>
	private static readonly string[] MATERIAL_NUM = { "01", "02" };
	private static readonly string FLAG_MATERIAL_PATH = "Assets/Download/Models/common/Materials/";
	private static readonly string FLAG_MATERIAL_NORMAL = FLAG_MATERIAL_PATH + "_commomn_flag_all_01_01_.mat";
	private static readonly string FLAG_MATERIAL_OVER   = FLAG_MATERIAL_PATH + "_commomn_flag_all_01_01_over_.mat";
	// =----------------------------------

	[SerializeField] protected Material m_normal;
	[SerializeField] protected Material m_over;
	[SerializeField] protected Material m_mast_normal;
	[SerializeField] protected Material m_mast_over;
	[SerializeField] protected Material m_flag_normal;
	[SerializeField] protected Material m_flag_over;

	public virtual void Load(string mdl, PLAYER_TYPE pl_type)
	{
		List<string> path_list = GetMaterialPath(mdl, pl_type);
		// Indices 0 to 3 follow MATERIAL_SUFFIX order: normal, over, mast, mast over.
		m_normal		= ResourceLoader.Load(path_list[0]) as Material;
		m_over			= ResourceLoader.Load(path_list[1]) as Material;
		m_mast_normal	= ResourceLoader.Load(path_list[2]) as Material;
		m_mast_over		= ResourceLoader.Load(path_list[3]) as Material;
		m_flag_normal	= ResourceLoader.Load(FLAG_MATERIAL_NORMAL) as Material;
		m_flag_over		= ResourceLoader.Load(FLAG_MATERIAL_OVER) as Material;
	}

	public virtual void ChangeMaterial(bool is_over, Transform[] ship_nodes, Transform[] mast_nodes, Transform flag_node)
	{
		// 艦本体
		if (m_normal != null && m_over != null)
		{
			// The hull is switched only when both hull materials loaded. Null nodes and nodes
			// without a renderer are skipped.
			foreach (Transform tr in ship_nodes)
			{
				if (tr == null)
				{
					continue;
				}
				Renderer renderer = GetRenderer(tr);
				if (renderer)
				{
					renderer.material = is_over? m_over : m_normal;
				}
			}
		}

		// マスト
		if (mast_nodes != null && m_mast_normal != null && m_mast_over != null)
		{
			// Mast and flag are optional and change only when their nodes and both of their
			// materials exist.
			foreach (Transform tr in mast_nodes)
			{
				if (tr == null)
				{
					continue;
				}
				Renderer renderer = GetRenderer(tr);
				if (renderer)
				{
					renderer.material = is_over? m_mast_over : m_mast_normal;
				}
			}
		}

		// 艦旗
		if (flag_node != null && m_flag_normal != null && m_flag_over != null)
		{
			Renderer renderer = GetRenderer(flag_node);
			if (renderer)
			{
				renderer.material = is_over? m_flag_over : m_flag_normal;
			}
		}
	}

	protected Renderer GetRenderer(Transform node)
	{
		// Prefers a MeshRenderer and falls back to a SkinnedMeshRenderer; callers test the result
		// with Unity's object bool check before using it.
		MeshRenderer mesh_renderer = node.GetComponent<MeshRenderer>();
		if (mesh_renderer)
		{
			return mesh_renderer;
		}
		return node.GetComponent<SkinnedMeshRenderer>();
	}

	public static ShipMaterialSwitcher AddComponent(GameObject obj, int ship_id)
	{
		// Mother ships that are not enemy private ships get the subclass; every other ship gets
		// this base class.
		if (ShipUtil.IsMotherShip(ship_id) == true && ShipUtil.IsEnemyPrivateShip(ship_id) == false)
		{
			// マザーシップ
			return obj.AddComponent<ShipMaterialSwitcherForMother>();
		}
		else
		{
			return obj.AddComponent<ShipMaterialSwitcher>();
		}
	}

	public static List<string> GetMaterialPath(SvShipAllData ship_all_data, PLAYER_TYPE pl_type)
	{
		int ship_id = ship_all_data.ship_id;
		// Level 0 is read as level 1 for the table lookup. The list holds the four hull and mast
		// paths, then the cannon path for mother ships, then the two flag paths, so it has six or
		// seven entries.
		int level   = (ship_all_data.level != 0)? ship_all_data.level : 1;
		var exceldata = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);

		List<string> path_list	= GetMaterialPath(exceldata.base_mdl, pl_type);
		if (ShipUtil.IsMotherShip(ship_id) == true)
		{
			path_list.Add(ShipMaterialSwitcherForMother.GetMaterialPathForMother());
		}
		path_list.Add(FLAG_MATERIAL_NORMAL);
		path_list.Add(FLAG_MATERIAL_OVER);
		return path_list;
	}

	public static List<string> GetMaterialPath(string mdl_name, PLAYER_TYPE pl_type)
	{
		List<string> path_list = new List<string>();
		string root_path = GetMaterialRootPath(mdl_name);

		// 本体のみ取得
		string num = MATERIAL_NUM[0];
		foreach (string suffix in MATERIAL_SUFFIX)
		{
			// For example, for base name "_ship_abc_01_" the hull path is the folder plus
			// "_ship_abc_01_01_.mat".
			string fmt = root_path + mdl_name + num + suffix + ".mat";
			path_list.Add(fmt);
		}
		return path_list;
	}

	public static List<string> GetMaterialPathAll(string mdl_name)
	{
		List<string> path_list = new List<string>();
		string root_path = GetMaterialRootPath(mdl_name);

		// Eight paths: each number combined with each suffix, ordered by number first.
		foreach (string num in MATERIAL_NUM)
		{
			foreach (string suffix in MATERIAL_SUFFIX)
			{
				string fmt = root_path + mdl_name + num + suffix + ".mat";
				path_list.Add(fmt);
			}
		}
		return path_list;
	}

	private static string GetMaterialRootPath(string base_name)
	{
		// ベース名から艦名を取り出す mdl_ship_takao_01_d_ -> takao
		string ship_name = base_name.Substring(BASE_PREFIX.Length, base_name.Length - BASE_PREFIX.Length);
		// The first BASE_PREFIX.Length characters are skipped whatever they contain, and the text
		// up to the next underscore is kept. For example, "_ship_abc_01_" gives "abc" and the
		// folder Assets/Download/Models/ship/abc/Materials/. A name with no underscore at that
		// point makes Substring throw.
		int index = ship_name.IndexOf("_");
		ship_name = ship_name.Substring(0, index);
		return MATERIAL_PATH + ship_name + "/Materials/";
	}
}


/// <summary>
/// Mother-ship variant that also loads the cannon material and applies it when switching back to
/// normal.
/// </summary>
public class ShipMaterialSwitcherForMother : ShipMaterialSwitcher
{
	// =----------------------------------
	// 艤装ベースのオブジェクト名
	private const string BASE_OBJ_01 = "_baseobj_01_";
	// =----------------------------------

	[SerializeField] protected Material m_offence_cannon;

	public override void Load(string mdl, PLAYER_TYPE pl_type)
	{
		base.Load(mdl, pl_type);
		m_offence_cannon = ResourceLoader.Load(GetMaterialPathForMother()) as Material;
	}

	public override void ChangeMaterial(bool is_over, Transform[] ship_nodes, Transform[] mast_nodes, Transform flag_node)
	{
		base.ChangeMaterial(is_over, ship_nodes, mast_nodes, flag_node);

		// 対潜主砲は通常から変わらない
		if (is_over)
		{
			return;
		}

		// 対潜主砲色変更
		if (m_offence_cannon == null)
		{
			return;
		}
		if (ship_nodes == null)
		{
			return;
		}
		foreach (Transform tr in ship_nodes)
		{
			// Only the first node whose name contains BASE_OBJ_01 is used. Every MeshRenderer
			// under it, including inactive ones, gets the cannon material, replacing what the base
			// switch has just set.
			if (tr != null && tr.name.IndexOf(BASE_OBJ_01) > -1)
			{
				foreach (MeshRenderer m in tr.GetComponentsInChildren<MeshRenderer>(true))
				{
					m.material = m_offence_cannon;
				}
				break;
			}
		}
	}

	// 対潜主砲
	public static string GetMaterialPathForMother()
	{
		return BtlDef.SHIPOBJ_COMMON_MAT;
	}
}
