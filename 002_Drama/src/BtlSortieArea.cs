/*
 * Builds two translucent box areas from one prefab, a yellow sortie area and a blue waiting area,
 * each placed at a fixed offset from the position given to Load and scaled to fixed sizes. After
 * placement it caches each area's collider bounds in world space. It uses them to test whether a
 * point lies in the sortie area and to lay out a 2 by 5 grid of waiting slots. Load must build the
 * wait area and its bounds before computing the slots, since the grid is derived from
 * m_wait_bounds. Slots are handed out one after another by GetWaitAreaPos, and Show reveals the
 * waiting area only after at least one slot has been taken.
 */
using UnityEngine;

// 出撃エリア表示制御クラス
public class BtlSortieArea : MonoBehaviour
{
	/// <summary>
	/// Sizes are localScale factors applied to the prefab; offsets are added to the position passed
	/// to Load.
	/// </summary>
	private static class SortieAreaDef
	{
		public static float AREA_SIZE_X = 150f;

		public static float AREA_SIZE_Y = 1f;

		public static float AREA_SIZE_Z = 170f;

		public static float AREA_POS_OFFSET_Z = 0f;

		public static float AREA_POS_OFFSET_X = -20f;

		public static float AREA_POS_OFFSET_Y = -3f;
	}

	private static class WaitAreaDef
	{
		public static float AREA_SIZE_X = 75f;

		public static float AREA_SIZE_Y = 1f;

		public static float AREA_SIZE_Z = 170f;

		public static float AREA_POS_OFFSET_Z = 0f;

		public static float AREA_POS_OFFSET_X = -130f;

		public static float AREA_POS_OFFSET_Y = -2f;
	}

	private const string PREFAB_PATH = "Prefabs/BtlSortieArea";

	/// <summary>
	/// 5 rows by 2 columns gives the 10 slots that CreateWaitSlot builds.
	/// </summary>
	private const int WAIT_SLOT_ROW = 5;

	private const int WAIT_SLOT_COLUMN = 2;

	private GameObject m_sorite_mdl;

	private GameObject m_wait_mdl;

	private Bounds m_sortie_bounds;

	private Bounds m_wait_bounds;

	private Vector3[] m_wait_slot;

	private int m_current_slot_idx;

	public void Load(Vector3 pos)
	{
		GameObject prefab = Resources.Load(BtlSortieArea.PREFAB_PATH) as GameObject;
		this.m_sorite_mdl = this.CreateSortieArea(pos, prefab);
		// Bounds are read once, after position and scale are set, so they stay a fixed snapshot
		// even if the area moves later.
		this.m_sortie_bounds = this.m_sorite_mdl.GetComponentInChildren<BoxCollider>().bounds;
		this.m_wait_mdl = this.CreateWaitArea(pos, prefab);
		this.m_wait_bounds = this.m_wait_mdl.GetComponentInChildren<BoxCollider>().bounds;
		// Must come after the wait bounds are stored on the line above, because CreateWaitSlot
		// reads m_wait_bounds.
		this.m_wait_slot = this.CreateWaitSlot();
		// Load leaves both areas hidden until Show is called.
		this.Hide();
	}

	private GameObject CreateSortieArea(Vector3 pos, GameObject prefab)
	{
		GameObject gameObject = SceneManager.Instantiate(prefab) as GameObject;
		gameObject.transform.parent = base.transform;
		gameObject.transform.position = pos;
		gameObject.transform.position += new Vector3(BtlSortieArea.SortieAreaDef.AREA_POS_OFFSET_X, BtlSortieArea.SortieAreaDef.AREA_POS_OFFSET_Y, BtlSortieArea.SortieAreaDef.AREA_POS_OFFSET_Z);
		gameObject.transform.localScale = new Vector3(BtlSortieArea.SortieAreaDef.AREA_SIZE_X, BtlSortieArea.SortieAreaDef.AREA_SIZE_Y, BtlSortieArea.SortieAreaDef.AREA_SIZE_Z);
		gameObject.layer = 13;
		Color color = Color.yellow;
		color.a = 0.2f;
		// A new material is built for each area so each keeps its own color.
		gameObject.GetComponentInChildren<MeshRenderer>().material = BtlSortieArea.CreateLineMaterial(color);
		return gameObject;
	}

	private GameObject CreateWaitArea(Vector3 pos, GameObject prefab)
	{
		GameObject gameObject = SceneManager.Instantiate(prefab) as GameObject;
		gameObject.transform.parent = base.transform;
		gameObject.transform.position = pos;
		gameObject.transform.position += new Vector3(BtlSortieArea.WaitAreaDef.AREA_POS_OFFSET_X, BtlSortieArea.WaitAreaDef.AREA_POS_OFFSET_Y, BtlSortieArea.WaitAreaDef.AREA_POS_OFFSET_Z);
		gameObject.transform.localScale = new Vector3(BtlSortieArea.WaitAreaDef.AREA_SIZE_X, BtlSortieArea.WaitAreaDef.AREA_SIZE_Y, BtlSortieArea.WaitAreaDef.AREA_SIZE_Z);
		gameObject.layer = 13;
		Color color = Color.blue;
		color.a = 0.2f;
		gameObject.GetComponentInChildren<MeshRenderer>().material = BtlSortieArea.CreateLineMaterial(color);
		return gameObject;
	}

	/// <summary>
	/// The grid starts at the max corner of the wait bounds and steps toward smaller x and z.
	/// columnStep = -75/2 = -37.5 and rowStep = -170/5 = -34. The first slot sits half a step in,
	/// at (max.x - 18.75, max.z - 17). Slot 4 is at max.z - 17 - 4*34 = max.z - 153. Slot 5 starts
	/// the second column at max.x - 56.25.
	/// </summary>
	private Vector3[] CreateWaitSlot()
	{
		int slotCount = 10;
		float columnStep = -1f * (BtlSortieArea.WaitAreaDef.AREA_SIZE_X / 2f);
		float rowStep = -1f * (BtlSortieArea.WaitAreaDef.AREA_SIZE_Z / 5f);
		Vector3[] array = new Vector3[slotCount];
		Vector3 basePos = this.m_wait_bounds.max;
		basePos.x += columnStep * 0.5f;
		basePos.z += rowStep * 0.5f;
		int row = 0;
		int column = 0;
		for (int i = 0; i < array.Length; i++)
		{
			// With 10 slots and 5 rows this reset happens once, moving to the second column.
			if (i == BtlSortieArea.WAIT_SLOT_ROW)
			{
				row = 0;
				column++;
			}
			array[i] = basePos;
			array[i].x += columnStep * (float)column;
			array[i].z += rowStep * (float)row;
			// Height is set to the fixed size value rather than taken from the bounds.
			array[i].y = BtlSortieArea.WaitAreaDef.AREA_SIZE_Y;
			row++;
		}
		return array;
	}

	/// <summary>
	/// Each call uses up the next slot, and the index is not reset in this class. At most 10 calls
	/// are served before the array access goes out of range.
	/// </summary>
	public Vector3 GetWaitAreaPos()
	{
		Vector3 pos = this.m_wait_slot[this.m_current_slot_idx];
		this.m_current_slot_idx++;
		return pos;
	}

	/// <summary>
	/// Tests only x and z, with inclusive edges; the y of pos is ignored.
	/// </summary>
	public bool IsInBoundsSortieArea(Vector3 pos)
	{
		return this.m_sortie_bounds.min.x <= pos.x && this.m_sortie_bounds.min.z <= pos.z && this.m_sortie_bounds.max.x >= pos.x && this.m_sortie_bounds.max.z >= pos.z;
	}

	public void Show()
	{
		this.m_sorite_mdl.SetActive(true);
		// The waiting area becomes visible only once GetWaitAreaPos has handed out at least one
		// slot.
		this.m_wait_mdl.SetActive(this.m_current_slot_idx > 0);
	}

	public void Hide()
	{
		this.m_sorite_mdl.SetActive(false);
		this.m_wait_mdl.SetActive(false);
	}

	/// <summary>
	/// Compiles the material from ShaderLab source with the color written in as the default _Color.
	/// SrcAlpha blending makes the 0.2 alpha translucent.
	/// </summary>
	private static Material CreateLineMaterial(Color color)
	{
		return new Material(string.Concat(new object[]
		{
			"Shader \"Lines/Background\" { Properties { _Color (\"Main Color\", Color) = (",
			color.r,
			",",
			color.g,
			",",
			color.b,
			",",
			color.a,
			") } SubShader { Pass { ZWrite on Blend SrcAlpha OneMinusSrcAlpha Colormask RGBA Lighting Off Offset 1, 1 Color[_Color] }}}"
		}));
	}
}
