/*
 * Checks that every ship model has the attachment nodes its facilities need at every level, for
 * each ship in the base data except those in ignore_ship_ids. Start waits for the test network
 * accessor and then walks the ship list. For each ship, GetPerLevelShipObjIdList builds the
 * cumulative facility list per level, and EvaluateShip loads the model for each level and looks up
 * one node per facility, adding each miss to errorLog. Once all ships are checked, Start sets
 * is_test_done, and Update turns errorLog into a failure or a pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class ShipObjNodeExistTest : MonoBehaviour {

	private const int SHIP_MOTHER_BASIC = 1;
	private const int SHIP_TRANS_BASIC_700 = 20070000;
	private const int SHIP_TRANS_BASIC_800 = 20080000;
	private const int SHIP_ARMED_BASIC_301 = 30030001;
	private const int SHIP_ARMED_SUPPORT_300 = 30070000;
	private const int SHIP_ENEMY_004 = 70050000;
	private const int MONSTER_01 = 50010000;

	/// <summary>
	/// Facility ids for the ram variants; they have no slot-based node name and always map to the
	/// shared ram node in EvaluateShip.
	/// </summary>
	private const int SHIP_OBJ_ID_RAM = 84;
	private const int SHIP_OBJ_ID_RAM_L = 112;

	bool is_test_done = false;
	List<string> errorLog = new List<string>();

	/// <summary>
	/// One facility on a ship level: index is its slot position in that level's obj_list (empty
	/// slots counted), id is the facility id.
	/// </summary>
	struct ShipObjPlacement
	{
		public int index;
		public int id;
	}

	int[] ignore_ship_ids = new int[] 
	{ 
		SHIP_MOTHER_BASIC, 
		SHIP_TRANS_BASIC_700,
		SHIP_TRANS_BASIC_800,
		SHIP_ARMED_BASIC_301,
		SHIP_ARMED_SUPPORT_300,
		SHIP_ENEMY_004,
		MONSTER_01,
	};

	IEnumerator Start()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();
		while (!TestNetWorkAccessor.ReadyToTest)
			yield return null;
		// Extra settle time after the accessor reports ready, before base data is read.
		yield return new WaitForSeconds(3f);

		// 母艦以外全ての船が、レベルアップ追加施設すべて有効化した時に必要なノードがあるかチェック
		foreach(var shipData in BaseDataManager.GetBaseData().shipList)
		{
			if (ignore_ship_ids.Contains(shipData.Key)) continue;
				
			EvaluateShip(shipData.Key);
		}

		is_test_done = true;
	}

	/// <summary>
	/// Builds a table from level to facilities where each level holds its own non-empty slots plus
	/// everything from the level below, so a facility built earlier still needs its node later.
	/// Level N reads entry N-1 from the table, so levels must arrive in ascending order from 1 with
	/// no gaps, or the lookup throws KeyNotFoundException.
	/// </summary>
	private Dictionary<int, List<ShipObjPlacement>> GetPerLevelShipObjIdList(int ship_id)
	{
		var level_ship_obj_placement_table = new Dictionary<int, List<ShipObjPlacement>>();

		var ship_data = BaseDataManager.GetSvShipData(ship_id);
		foreach (var shipLvData in ship_data.level)
		{
			int ship_level = shipLvData.level_id;
			var ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, ship_level);
			if (ship_level_data == null) {
				IntegrationTest.Fail (gameObject, "船レベルデータがない 船ID:" + ship_id + " レベル:" + ship_level);
			}

			var currentLvObjPlacement = new List<ShipObjPlacement>();
			if (ship_level != 1) {
				// 前のレベルのを引き継ぐ⇒今回のレベルで追加がなくても以前のレベルで作ってからすぐにレベルアップすることもある
				var prevLvObjPlacement = level_ship_obj_placement_table [(ship_level - 1)];
				foreach (var elem in prevLvObjPlacement) {
					currentLvObjPlacement.Add (elem);
				}
			}

			// Counts every slot, empty or not, so index stays the raw slot position; e.g. obj_list
			// {0, 84, 0, 15} yields (index 1, id 84) and (index 3, id 15).
			int disable_obj_number = 0;
			for (int i = 0; i < ship_level_data.obj_list.Length; i++)
			{
				if (ship_level_data.obj_list [i] != 0) {
					ShipObjPlacement o = new ShipObjPlacement ();
					o.id = ship_level_data.obj_list[i];
					o.index = disable_obj_number;
					currentLvObjPlacement.Add (o);
				}
				disable_obj_number++;
			}

			level_ship_obj_placement_table.Add (ship_level, currentLvObjPlacement);

		}
		return level_ship_obj_placement_table;
	}

	GameObject LoadShipModel(int ship_id, int level)
	{
		var ShipData = DataTableManager.GetData<ClShipData>(ship_id);
		var clShipLevelData = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);

		// 船のモデル
		string mdl_file = ShipBase.GetMdlPath(clShipLevelData.base_mdl, ShipData.ship_type);
		UnityEngine.Object ShipObject = ResourceLoader.Load(mdl_file);
		GameObject ship_mdl = (GameObject)Instantiate(ShipObject);

		return ship_mdl;
	}

	void EvaluateShip(int ship_id)
	{
		if (ship_id == 0) return;

		var level_ship_obj_placement_table = GetPerLevelShipObjIdList (ship_id);

		// ノードのチェック
		foreach (var t in level_ship_obj_placement_table) {
			var ship_mdl = LoadShipModel(ship_id, t.Key);	// 船のモデル
			// Every Transform under the instantiated model, root included, is searched below by
			// exact name.
			var children = ship_mdl.GetComponentsInChildren<Transform>();

			// Ram facilities use a slot but have no entry in the node-name table, so each ram seen
			// so far shifts later slot indices down by one: with a ram at index 0 and another
			// facility at index 1, the second uses name entry 0.
			int ram_obj_count = 0;
			foreach (var placement in t.Value) {
				string target_node_name = string.Empty;
				// ラムのときは位置は可変
				if (placement.id == SHIP_OBJ_ID_RAM || placement.id == SHIP_OBJ_ID_RAM_L) 
				{
					target_node_name = "_embolum_01_";
					++ram_obj_count;
				} 
				else 
				{
					// それ以外の施設のときはノードの名前は決まっており、レベルアップで追加する施設順に決まっている
					target_node_name = BtlFunc.s_btl_ship_obj_node_name [placement.index - ram_obj_count];
				}

				var node = children.FirstOrDefault (i => i.name == target_node_name);
				if (node == null) {
					errorLog.Add( string.Format("ShipId:{0} Level:{1} に ノード {2} がありません", ship_id , t.Key,target_node_name) );
				}
			}

			// Each level instantiates a fresh model, so it is destroyed once its nodes are
			// checked.
			UnityEngine.Object.Destroy(ship_mdl);
		}
	}

	void Update()
	{
		// Runs every frame; nothing is reported until Start has walked all ships.
		if (is_test_done) {
			if (0 < errorLog.Count) {
				foreach (var line in errorLog) {
					Debug.LogError( line );
				}
				IntegrationTest.Fail(gameObject, "追加施設ノードチェックが失敗しました" );
			} 
			else 
			{
				IntegrationTest.Pass (gameObject);
			}
		}
	}
}
