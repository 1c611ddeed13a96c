/*
 * Runs a fixed list of master-data consistency checks one after another as a Unity integration
 * test, and reports pass or fail once all of them have run. Start queues seventeen check
 * coroutines and then launches a runner. The runner waits for a test network accessor to be ready
 * and then starts each check in turn. The checks share the test_wait flag and the test_sequence
 * counter: the runner starts a check only while test_wait is false, and each check calls
 * next_sequence at its end to clear the flag and advance. Failed lookups are logged and clear
 * TestSuccess, which Update turns into IntegrationTest.Pass or Fail once the counter reaches the
 * list length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cutt52;

public class AssetModelLoadTest : MonoBehaviour {


	public Dictionary<string, System.Object> default_data;

	BaseData base_data;

	BaseDataConnectMain baseDataConnectMain;

	/// <summary>
	/// Index of the check now running; it equals TestList.Count once every check has called
	/// next_sequence.
	/// </summary>
	int test_sequence = 0;

	/// <summary>
	/// True from the moment a check is started until it calls next_sequence; the runner starts
	/// nothing new while it is set.
	/// </summary>
	bool test_wait = false;

	/// <summary>
	/// Check coroutines in run order. Adding them here runs none of their bodies; each body starts
	/// only when the runner passes it to StartCoroutine.
	/// </summary>
	List<IEnumerator> TestList = new List<IEnumerator>();

	GameObject go_test_network_accessor;

	/// <summary>
	/// Only ever set to false in this class, so a single failed lookup decides the final result.
	/// </summary>
	public bool TestSuccess = true;

	void Start () {
		// 絵本依存でテストに失敗する為、ここで初期化
		PlayerPrefs.DeleteAll ();
		Debug.LogWarning ("Test Start : ");

		TestList.Add (AssetTestSvHeroData ());
		TestList.Add (AssetTestSvHeroPersonalData ());
		TestList.Add (AssetTestSvCrewData ());
		TestList.Add (AssetTestSvUnitTypeData ());
		TestList.Add (AssetTestSvHeroGrowthTypeData ());
		TestList.Add (AssetTestSvHeroRarityData ());
		TestList.Add (AssetTestSvCrewGrowthTypeData ());
		TestList.Add (AssetTestSvQuestData ());
		TestList.Add (AssetTestSvShipData ());
		TestList.Add (AssetTestSvLandmarkData ());
		TestList.Add (AssetTestSvMapHubData ());
		TestList.Add (AssetTestSvResCodeData ());
		TestList.Add (AssetTestSvResourceExchangeData ());
		TestList.Add (AssetTestSvResourceCpRateData ());
		TestList.Add (AssetTestSvShipObjectData ());
		TestList.Add (AssetTestSvShipCannonData ());
		TestList.Add (AssetTestSvDefine ());
		// The runner is started after all checks are queued, because its loop and Update both
		// compare against TestList.Count.
		StartCoroutine (BaseDataRerationTest());
	}

	// Update is called once per frame
	void Update () {
		// This stays true on every later frame, so the Pass or Fail report and the end log repeat
		// each frame after the last check.
		if (test_sequence == TestList.Count) {
			if (TestSuccess) {
				IntegrationTest.Pass (this.gameObject);
			} else {
				IntegrationTest.Fail (this.gameObject);
			}
			Debug.LogWarning ("Test End : ");
		}
	}

	public IEnumerator BaseDataRerationTest () {

		// Any accessor object already in the scene is removed, and a fresh TestNetWorkAccessor is
		// added to this object after a 2 s pause.
		GameObject go = GameObject.Find ("test_network_accessor");
		if (go != null) {
			Destroy (go);
		}
		yield return new WaitForSeconds (2.0f);

		this.gameObject.AddComponent<TestNetWorkAccessor> ();

		// Polls every frame until the accessor reports ready, then waits a further 3 s before
		// starting the first check.
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return null;
		}
		yield return new WaitForSeconds(3.0f);
		Debug.Log ("==-testStart-==");
		// StartCoroutine runs a check synchronously up to its first yield. A check that calls
		// next_sequence before yielding has therefore already advanced the counter when control
		// returns, and the loop starts the next check in the same frame. A check that yields
		// earlier, such as one loading a drama, leaves test_wait set, and the loop waits one frame
		// at a time.
		while (test_sequence < TestList.Count) {
			if (!test_wait) {
				Debug.Log ("--test_sequence is " + test_sequence + " -- ");
				test_wait = true;
				StartCoroutine(TestList [test_sequence]);
			} else {
				yield return null;
			}
		}
	}
	
	public IEnumerator AssetTestSvHeroData() {
		Debug.Log ("-- Testing for AssetTestSvHeroData");

		Dictionary<int, SvHeroData> heroList = 
			BaseDataManager.GetBaseData().heroList;

		foreach (var svhero in heroList.Values){

			// A personal_id of -1 means the hero has no personal data, so no lookup is made.
			if (svhero.personal_id != -1) {		
				if (!BaseDataManager.GetBaseData ().heroPersonalList.ContainsKey (svhero.personal_id)) {
					Debug.LogError ("Failed SvHeroPersonalData: '"
					+ svhero.personal_id + "' is not Found. from SvHeroData id:"
					+ svhero.id + "'s personal_id ");
					TestSuccess = false;
				}
			}

			// Only growth types other than 0 are looked up. An exception from the lookup is logged
			// and clears TestSuccess, while a null list fails the integration test directly.
			try {
				if (svhero.growth_type != 0) {
					var leveldata_list = BaseDataManager.GetHeroLevelDataList (svhero.growth_type);
					if (leveldata_list == null) {
						IntegrationTest.Fail (this.gameObject);
					}
				}
			} catch (System.Exception e) {
				Debug.LogError ("Failed SvHeroGrowthTypeData: '"
					+ svhero.growth_type + "' is Invalid. from SvHeroData id:"
					+ svhero.id + "'s growth_type " + e.ToString ());
				TestSuccess = false;
			}
		}
		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvHeroPersonalData() {
		Debug.Log ("-- Testing for AssetTestSvHeroPersonalData");

		Dictionary<int, SvHeroPersonalData> heroPersonalList = 
			BaseDataManager.GetBaseData().heroPersonalList;

		foreach (var svHeroPersonalData in heroPersonalList.Values){
			// The literal "NONE" marks an empty drama slot; any other name must load through
			// CheckDramaLoad.
			if (svHeroPersonalData.encount_drama != "NONE") {
				// Drama checks are awaited one at a time, so each finishes before the next load
				// starts and before next_sequence runs.
				yield return StartCoroutine (CheckDramaLoad(
					svHeroPersonalData.encount_drama,
					"encount_drama", "SvHeroPersonalData", svHeroPersonalData.id));
			}
			if (svHeroPersonalData.awaken_drama != "NONE") {
				yield return StartCoroutine (CheckDramaLoad (
					svHeroPersonalData.awaken_drama,
					"awaken_drama", "SvHeroPersonalData", svHeroPersonalData.id));
			}

			int quest_id = svHeroPersonalData.awaken_start_quest_id;
			// Both -1 and 0 mean there is no awakening quest; any other id must be a key of
			// questList.
			if (quest_id != -1 && quest_id != 0) {
				if (!BaseDataManager.GetBaseData ().questList.ContainsKey (quest_id)) {
					Debug.LogError ("Failed Quest: awaken_quest_ids '"
					+ quest_id + "' is not Found. from SvHeroPersonalData id:"
					+ svHeroPersonalData.id + ".");
					TestSuccess = false;
				}
			}

		}
		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvCrewData() {
		Debug.Log ("-- Testing for AssetTestSvCrewData");

		Dictionary<int, SvCrewData> crewList = BaseDataManager.GetBaseData().crewList;

		foreach (var crewData in crewList.Values){
			// For a nonzero growth type, every level listed under each SvCrewGrowthTypeData entry
			// with that growth type must also resolve through GetCrewLevelData. A null result
			// clears TestSuccess and fails the test at once.
			if(crewData.growth_type != 0){

				foreach(SvCrewGrowthTypeData grow_data in BaseDataManager.GetBaseData().crewGrowthTypeList){

					if(grow_data.growth_type == crewData.growth_type){

						foreach(SvCrewLevelData level in grow_data.level){

							SvCrewLevelData leveldata = BaseDataManager.GetCrewLevelData(
								crewData.growth_type, level.level_id);

							if(leveldata == null){
								TestSuccess = false;
								IntegrationTest.Fail (this.gameObject);
							}
						}
					}
				}
			}
		}
			
		next_sequence ();

		yield return null;
	}

	public IEnumerator AssetTestSvUnitTypeData() {
		Debug.Log ("-- Testing for AssetTestSvUnitTypeData");

		// This check and the others of the same shape only log their name and advance the
		// sequence.
		next_sequence ();
		yield return null;

	}

	public IEnumerator AssetTestSvHeroGrowthTypeData() {
		Debug.Log ("-- Testing for AssetTestSvHeroGrowthTypeData");

		next_sequence ();
		yield return null;

	}

	public IEnumerator AssetTestSvHeroRarityData() {
		Debug.Log ("-- Testing for AssetTestSvHeroRarityData");

		next_sequence ();
		yield return null;

	}

	public IEnumerator AssetTestSvCrewGrowthTypeData() {
		Debug.Log ("-- Testing for AssetTestSvCrewGrowthTypeData");

		next_sequence ();
		yield return null;

	}

	public IEnumerator AssetTestSvQuestData() {
		Debug.Log ("-- Testing for AssetTestSvQuestData");

		Dictionary<int, SvQuestData> questList = BaseDataManager.GetBaseData().questList;
		
		foreach (var svQuestData in questList.Values){
			// A null text for the achive_condition key is reported as a failure.
			string achive_condition = DataTableManager.GetText (svQuestData.achive_condition);
			if (achive_condition == null) {
				Debug.LogError ("Failed 勝利条件: '" + svQuestData.achive_condition + "' のテキストが取得できない. from SvQuestData id:" + svQuestData.id + ". ");
				TestSuccess = false;
			}

			// Nothing returned from building the ocean for the quest's bg_model is checked here.
			BtlFunc.CreateOcean(svQuestData.bg_model);

			// ドラマ
			if (SortieSelect.IsDrama(svQuestData.start_drama_name)) {
				yield return StartCoroutine (CheckDramaLoad(svQuestData.start_drama_name, "start_drama_name" ,"SvQuestData", svQuestData.id));
			}

			if (SortieSelect.IsDrama(svQuestData.end_drama_name)) {
				yield return StartCoroutine (CheckDramaLoad(svQuestData.end_drama_name, "end_drama_name" ,"SvQuestData", svQuestData.id));
			}

			// A cultivate_map_id of 0 is skipped; any other id must resolve to a MapArea row.
			if( svQuestData.cultivate_map_id != 0) {
				MapArea map_data = DataTableManager.GetData<MapArea> (svQuestData.cultivate_map_id);
				if (map_data == null) {
					TestSuccess = false;
					Debug.LogError ("Failed cultivate_map_id: '" + svQuestData.cultivate_map_id + "' is Invalid. from SvQuestData id:" + svQuestData.id + ". ");
				}
			}
		}
		next_sequence ();
		yield return null;

	}

	public IEnumerator AssetTestSvShipData() {
		Debug.Log ("-- Testing for AssetTestSvShipData");

		Dictionary<int, SvShipData> shipList = BaseDataManager.GetBaseData().shipList;

		foreach (var shipdata in shipList.Values){		
			// Each level entry on a ship is resolved again by ship id and level id, so a level
			// listed on the ship but missing from the level lookup is reported.
			foreach (var level in shipdata.level) {
				var level_data = BaseDataManager.GetSvShipLevelData (shipdata.id, level.level_id);
				if (level_data == null) {
					Debug.LogError ("Failed SvShipData level_id: '" + level.level_id + "' is Invalid. from SvShipData id:" + shipdata.id + ". ");
					TestSuccess = false;
				}
			}
		}
		next_sequence ();
		yield return null;

	}

	public IEnumerator AssetTestSvLandmarkData() {
		Debug.Log ("-- Testing for AssetTestSvLandmarkData");

		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvMapHubData() {
		Debug.Log ("-- Testing for AssetTestSvMapHubData");

		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvResCodeData() {
		Debug.Log ("-- Testing for AssetTestSvResCodeData");

		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvResourceExchangeData() {
		Debug.Log ("-- Testing for AssetTestSvResourceExchangeData");

		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvResourceCpRateData() {
		Debug.Log ("-- Testing for AssetTestSvResourceCpRateData");

		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvShipObjectData() {
		Debug.Log ("-- Testing for AssetTestSvShipObjectData");

		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvShipCannonData() {
		Debug.Log ("-- Testing for AssetTestSvShipCannonData");

		next_sequence ();
		yield return null;
	}

	public IEnumerator AssetTestSvDefine() {
		Debug.Log ("-- Testing for AssetTestSvDefine");

		next_sequence ();
		yield return null;
	}

	/// <summary>
	/// Loads one drama through the DramaDataManager singleton and treats a null parser afterwards
	/// as a failed load. The log names the data class, id and property that referenced the drama.
	/// </summary>
	IEnumerator CheckDramaLoad(string drama_name, string drama_property_name, string dataClassName, int dataClassKey) {

		Debug.Log ("drama file :" + drama_name + " => dataClassName:" + dataClassName);
		// m_parser is reset through reflection first, so a parser left over from an earlier load
		// cannot make this one look successful.
		TestUtil.SetValue<DramaDataManager> (SingletonBase<DramaDataManager>.Instance, "m_parser", null);
		SingletonBase<DramaDataManager>.Instance.Load (drama_name, true);
		// Waits in 0.2 s steps until the load has finished.
		while (DramaDataManager.IsLoading){
			yield return new WaitForSeconds (0.2f);
		}

		// Read back by reflection once loading ends; the cast expects the field to hold a
		// Drama.CommandParser or null.
		var m_parser = (Drama.CommandParser) TestUtil.GetValue<DramaDataManager>(SingletonBase<DramaDataManager>.Instance,"m_parser");

		if (m_parser == null) {
			Debug.LogError ("Failed Drama: " + drama_property_name +"'" + drama_name + "' is can't Load. from " + dataClassName + " id:" + dataClassKey + ". ");
			TestSuccess = false;
		}

		// Drama UI is cleared after every check, whether or not the load succeeded.
		UIManager.ClearGroup ("drama");

	}

	/// <summary>
	/// Yields false on each step until AssetBundleManager.IsDone is true, then yields true once.
	/// </summary>
	private IEnumerator WaitDramaLoad() {
		while( !AssetBundleManager.IsDone ) {
			yield return false;
		}
		yield return true;
	}

	/// <summary>
	/// Each check must call this exactly once. Without the call, the runner waits on test_wait
	/// forever. A second call skips the next check and can push test_sequence past TestList.Count.
	/// </summary>
	private void next_sequence() {
		test_wait = false;
		test_sequence ++;
	}
}
