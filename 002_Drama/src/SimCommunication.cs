/*
 * Sends the simulation screen's server requests through one shared connector and tracks completion
 * with a single m_Done flag. Public methods reset m_Done and issue a request with a callback. Most
 * success callbacks then set m_Done back to true and clear m_Proc.Func. Coroutines such as
 * MoveAllUserShip and CollectResourcesNow poll isDone each frame to wait for that reply. Ships
 * fetched from the server are appended to ships, and SetShipIndex picks which entry GetShipObjects
 * reads, while other callbacks write results into UserDataManager or open quest dialogs. Because
 * one flag serves every request, overlapping requests share it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// シミュレーション用通信
public class SimCommunication : SingletonBase<SimCommunication>
{
	/// <summary>
	/// One fetched ship: its key, the server data it came from, and a separate list of object
	/// copies built by AddUserShipObj.
	/// </summary>
	public class ShipAllDataList
	{
		public long key;
		public SvShipAllData ship_all_data;
		public List<SvShipObjectOne> objdata;
	}

	public bool isDone { get { return m_Done; } }

	#region define

	#endregion

	#region member variable

	private bool m_Done;
	
	/// <summary>
	/// Created in OnSingletonAwake and only ever appended to by CallbackGetUserShip, so a second
	/// fetch adds the same keys again.
	/// </summary>
	public List<ShipAllDataList> ships;
	
	/// <summary>
	/// Index into ships read by GetShipObjects; when set through SetShipIndex it stays below
	/// ships.Count.
	/// </summary>
	public int m_ship_index;
	
	public int ShipCount { get { return ships.Count; } }
	
	#endregion


	#region Monobehavior functions
	void Start()
	{
	}

	void Update()
	{
		// Steps m_Proc every frame; the callbacks below clear m_Proc.Func once their request
		// succeeds.
		m_Proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
        // Created here so the list exists before any fetch callback appends to it.
        ships = new List<ShipAllDataList>();
		m_Proc.FuncExec = null;
	}

	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
		// Aborts a request still in flight before the connector reference is dropped.
		if (null != m_Connector && m_Connector.IsConnecting == true)
		{
			m_Connector.Abort();
		}

		m_Connector = null;
	}

	#endregion

	#region web functions

	private ConnectBase m_Connector = new ConnectBase();

	private Procedure m_Proc = new Procedure();

	/// <summary>
	/// On success, appends every returned ship plus copies of its objects to ships and then marks
	/// the call done; on failure nothing changes and m_Done stays false.
	/// </summary>
	void CallbackGetUserShip(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			GameGetUserShipResponse res = response as GameGetUserShipResponse;
			// An empty result adds nothing but still reaches the m_Done step below.
			if (0 == res.ships.Length)
			{
			}
			else
			{
				foreach (SvShipAllData sd in res.ships)
				{
					ShipAllDataList ship_list = AddUserShip(sd);
					foreach (SvShipObjectOne objone in sd.objdata)
					{
						AddUserShipObj(ship_list, objone);
					}
				}
			}

			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/// <summary>
	/// Creates an entry with only a key and an empty object list; ship_all_data stays null.
	/// </summary>
	private ShipAllDataList AddUserShip(long ship_id)
	{
		ShipAllDataList ship_list = new ShipAllDataList();
		ship_list.key = ship_id;
		ship_list.objdata = new List<SvShipObjectOne>();
		ships.Add(ship_list);
		print("key=" + ship_list.key);

		return ship_list;
	}
	/// <summary>
	/// Keeps a reference to the server data and starts an empty object list; objects are added
	/// separately through AddUserShipObj.
	/// </summary>
	private ShipAllDataList AddUserShip(SvShipAllData ship_all_data)
	{
		ShipAllDataList ship_list = new ShipAllDataList();
		ship_list.key = ship_all_data.key;
		ship_list.objdata = new List<SvShipObjectOne>();
		ship_list.ship_all_data = ship_all_data;
		ships.Add(ship_list);
		print("key=" + ship_list.key);

		return ship_list;
	}
	private void AddUserShipObj(ShipAllDataList ship_list,	SvShipObjectOne one)
	{
		// Only these four fields are copied into a new object, so the entry does not hold the
		// server's instance.
		SvShipObjectOne instance = new SvShipObjectOne();
		instance.user_ship_obj_id = one.user_ship_obj_id;
		instance.index = one.index;
		instance.level = one.level;
		instance.obj_id = one.obj_id;
		ship_list.objdata.Add(instance);
		
		print("user_ship_obj_id=" + instance.user_ship_obj_id);
		print("index=" + instance.index);
		print("level=" + instance.level);
		print("obj_id=" + instance.obj_id);
	}

	void CallBackGetUserShipOne(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			// Only the first returned ship is used, and its key is looked up in
			// UserDataManager.Ships, so that ship must already be stored there.
			GameGetUserShipResponse res = (GameGetUserShipResponse)response;
			SvShipAllData sad = res.ships[0];
			if (sad != null)
			{
				// Updates the stored entry in place rather than replacing it, so other holders of
				// that object see the new level, build times and objects; objdata is shared with
				// the response.
				SvShipAllData target = UserDataManager.Ships[sad.key];
				target.level = sad.level;
				target.last_build_start_time = sad.last_build_start_time;
				target.last_build_end_time = sad.last_build_end_time;
				target.is_building = sad.is_building;
				target.objdata = sad.objdata;
			}
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackImmediateBuildUserShip(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackUpgradeUserShip(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			// The upgraded ship is passed to UserDataManager.UpdateShip, and afterwards the
			// moved-ship list is sent as a separate request.
			GameUpgradeUserShipResponse res = response as GameUpgradeUserShipResponse;
			SvShipAllData sad = res.ships[0];
			if(sad != null)
			{
				UserDataManager.UpdateShip(sad);
			}
			m_Done = true;
			m_Proc.Func = null;
			// StartCoroutine runs MoveAllUserShip up to its first yield at once, so when there are
			// moved ships m_Done is false again before this callback returns.
			StartCoroutine(MoveAllUserShip());
		}
	}
	void CallbackCancelUserShip(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
			// Same follow-up as after an upgrade: any moved ships are sent, and m_Done is held
			// false until that reply arrives.
			StartCoroutine(MoveAllUserShip());
		}
	}
	void CallbackMoveUserShip(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackCollectResource(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackUpgradeUserShipObj(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackPutUserHero(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackPutUserCrew(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackUpgradeUserCrew(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	void CallBackFireUserCrew(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}

	#endregion

	#region public function

	/// <summary>
	/// Requires ships to be non-empty; the index comes from SetShipIndex or from a direct write to
	/// m_ship_index.
	/// </summary>
	public List<SvShipObjectOne> GetShipObjects()
	{
		return ships[m_ship_index].objdata;
	}

	// ユーザーの艦を全て取得
	public void GetUserShip(string user_id = "", long user_ship_id = 0)
	{
		// With no server URL the call returns without touching m_Done, so a waiter sees whatever
		// state the flag already had.
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		
		m_Done = false;
		m_Connector.Request(
			GameGetUserShipRequest.Create(user_id, user_ship_id),
			CallbackGetUserShip, false, true);
		m_Proc.Func = null;
		
	}
	public void GetUserShipOne(long user_ship_id)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		
		m_Done = false;
		m_Connector.Request(
			GameGetUserShipRequest.Create(string.Empty, user_ship_id),
			CallBackGetUserShipOne);
		m_Proc.Func = null;
		
	}
	/// <summary>
	/// A null list or any index at or above ships.Count leaves the index at 0; for example, with 3
	/// ships SetShipIndex(5) selects ship 0.
	/// </summary>
	public void SetShipIndex(int index)
	{
		m_ship_index = 0;

		if (null != ships)
		{
			if (index < ships.Count)
			{
				m_ship_index = index;
			}
		}
	}

	public void UpgradeUserShip(long user_ship_id, int pos_x = 0, int pos_y = 0, int placement_id =1)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		
		m_Done = false;
		
		// サーバにレベルアップを命令する。
		m_Connector.Request(
			GameUpgradeUserShipRequest.Create(user_ship_id, pos_x, pos_y, placement_id),
			CallBackUpgradeUserShip, false, true);
		m_Proc.Func = null;
	}

	public void CancelUserShip(long user_ship_id)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		
		m_Done = false;
		
		m_Connector.Request(
			GameCancelUserShipRequest.Create(user_ship_id, 0, 0),
			CallbackCancelUserShip);
		m_Proc.Func = null;
	}

	/// <summary>
	/// Sends the fleet's moved-ship ids in one request and waits for the reply. With no moved ships
	/// or no server URL it ends at once.
	/// </summary>
	public IEnumerator MoveAllUserShip ()
	{
		string[] ship_id_list = SimMain.GetSimMain().GetFleetSetManager.GetMovedShipList();
		if (null != ship_id_list)
		{
			if (NetworkContext.commonURL == string.Empty)
			{
				yield break;
			}

			m_Done = false;
			// The list must hold at least four entries, one for each request argument.
			m_Connector.Request (
				GameMoveUserShipRequest.Create (
					ship_id_list [0], ship_id_list [1], ship_id_list [2], ship_id_list [3]
				),
				CallbackMoveUserShip);

			// Only a successful move callback ends this loop; until then it yields once per frame.
			while (isDone == false)
			{
				yield return null;
			}

		}

		yield break;
	}

	/// <summary>
	/// Pending collections kept as parallel lists, where the id and the value at the same index
	/// belong together.
	/// </summary>
	private List<long> m_resource_product_ids = new List<long>();
	private List<int> m_resource_values = new List<int>();

	/// <summary>
	/// Sends every pending id/value pair in one request and clears both lists right after sending,
	/// before the reply arrives. With nothing pending it marks m_Done at once. Unlike the other
	/// requests it does not check the server URL.
	/// </summary>
	public void CollectResources()
	{
		if(m_resource_product_ids.Count > 0) {
			m_Connector.Request (GameCollectResourcesRequest.Create (
				m_Connector.GetUnderScoreString<long>(m_resource_product_ids.ToArray()),
				m_Connector.GetUnderScoreString<int>(m_resource_values.ToArray()),
		        CampaignUtil.GetCampaignID(CampaignTypeDef.SIM_RESOURCE_SHIP_RATE)
			    ),
			                     (bool success, ServerWebResponse response) =>
			{
				// This callback sets m_Done but leaves m_Proc.Func as it is.
				if (success == true)
				{
					m_Done = true;
				}
			});
			
			m_resource_product_ids.Clear();
			m_resource_values.Clear();
		}
		else {
			m_Done = true;
		}
	}
	/// <summary>
	/// Queues one pair and sends it straight away, so each call from CorrectUserResource normally
	/// produces its own request.
	/// </summary>
	public void CollectResource(long user_product_id, int value)
	{
		m_resource_product_ids.Add(user_product_id);
		m_resource_values.Add(value);

		CollectResources();
	}

	/// <summary>
	/// m_Done is reset first so the loop waits for the collect reply; when nothing is pending,
	/// CollectResources sets it to true and the loop never yields.
	/// </summary>
	public IEnumerator CollectResourcesNow()
	{
		m_Done = false;

		CollectResources();

		while (isDone == false)
		{
			yield return null;
		}

	}

	/// <summary>
	/// The crew requests leave m_Done untouched before sending, although their callbacks still set
	/// it to true on success.
	/// </summary>
	public void PutUserCrew(long user_hero_id, long[] user_crew_ids)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		m_Connector.Request(
			GamePutUserCrewsRequest.Create(user_hero_id, user_crew_ids), CallBackPutUserCrew);
	}
	public void UpgradeUserCrew(long user_crew_id)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		m_Connector.Request(
			GameUpgradeUserCrewRequest.Create(user_crew_id), CallBackUpgradeUserCrew);
	}
	public void FireUserCrew(long[] user_crew_id)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		m_Connector.Request(
			GameFireUserCrewsRequest.Create(user_crew_id), CallBackFireUserCrew);
	}

	/// <summary>
	/// The callback ignores the reply, and m_Done is not touched.
	/// </summary>
	public void OpenDramaEncount (int hero_id)
	{
		m_Connector.Request (
			GameOpenDramaEncountRequest.Create (hero_id),
			delegate(bool success, ServerWebResponse resp) {
		});
	}

	
	// 修行クエストのロック解除
	public void OpenAwakeningQuest(int hero_id)
	{
		m_Connector.Request(
			GameOpenAwakeningQuestRequest.Create(hero_id), OnOpenAwakeningQuestOpened, false, true);
	}

	/// <summary>
	/// Looks up the unlocked quest and its map area. If the quest is playable now it offers a jump
	/// to the quest map; otherwise it shows a notice. In both cases the area title fills the
	/// localized text's first placeholder.
	/// </summary>
	private void OnOpenAwakeningQuestOpened(bool success, ServerWebResponse response) {
		if (success == false) { return; }
		GameOpenAwakeningQuestResponse resp = (GameOpenAwakeningQuestResponse)response;
		SvQuestData quest_data = BaseDataManager.GetBaseData ().questList [resp.quest_id];
		MapArea map_area = DataTableManager.GetData<MapArea>(quest_data.area_id);
		// QuestMapをOpenQuestMap
		if (QuestUtil.CanPlayQuest(resp.quest_id) == true) {
			string context = Localization.Get ("AWAKENING_QUEST_CONTEXT");
			UIDialogData dialog = new UIDialogData(
			        Localization.Get ("AWAKENING_QUEST_TITLE"),
			        string.Format (context, map_area.GetTitle()),
			        DialogBase.Type.NoYes,
			        Localization.Get ("AWAKENING_QUEST_OK"),
			        Localization.Get ("AWAKENING_QUEST_NO"));
			DialogMessage.Open (dialog,
			                    null,
			                    delegate(WindowResponse.Reply rep) {
				if(rep == WindowResponse.Reply.Yes) {
					// Only the Yes reply jumps; any other reply does nothing further here.
					QuestUtil.JumpQuestMap(resp.quest_id);
				}
			}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
		}
		else {
			string context = Localization.Get ("AWAKENING_QUEST_UNREACH_CONTEXT");
			// Both buttons carry the same OK text, and no reply handler is passed below.
			UIDialogData dialog = new UIDialogData(
			        Localization.Get ("AWAKENING_QUEST_UNREACH_TITLE"),
			        string.Format (context, map_area.GetTitle()), DialogBase.Type.Confirm,
			        Localization.Get ("AWAKENING_QUEST_UNREACH_OK"),
			        Localization.Get ("AWAKENING_QUEST_UNREACH_OK"));
			DialogMessage.Open (dialog, null, null, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
		}
	}

	/// <summary>
	/// Same flow as OnOpenAwakeningQuestOpened, using the special-quest text keys, with the handler
	/// written inline.
	/// </summary>
	public void OpenSpecialQuest(int sp_quest_id)
	{
		m_Connector.Request(
			GameOpenSpecialQuestRequest.Create(sp_quest_id),
			delegate(bool success, ServerWebResponse response) {
			if (success == false) { return; }
			GameOpenSpecialQuestResponse resp = (GameOpenSpecialQuestResponse)response;
			SvQuestData quest_data = BaseDataManager.GetBaseData ().questList [resp.quest_id];
			MapArea map_area = DataTableManager.GetData<MapArea>(quest_data.area_id);
			// QuestMapをOpenQuestMap
			if (QuestUtil.CanPlayQuest(resp.quest_id) == true) {
				string context = Localization.Get ("SP_QUEST_CONTEXT");
				UIDialogData dialog = new UIDialogData(
		                Localization.Get ("SP_QUEST_TITLE"),
					    string.Format (context, map_area.GetTitle()),
		                DialogBase.Type.NoYes,
					    Localization.Get ("SP_QUEST_OK"),
					    Localization.Get ("SP_QUEST_NO"));
				DialogMessage.Open (dialog,
				                    null,
				                    delegate(WindowResponse.Reply rep) {
					if(rep == WindowResponse.Reply.Yes) {
						QuestUtil.JumpQuestMap(resp.quest_id);
					}
				}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
			}
			else {
				string context = Localization.Get ("SP_QUEST_UNREACH_CONTEXT");
				UIDialogData dialog = new UIDialogData(
		                Localization.Get ("SP_QUEST_UNREACH_TITLE"),
						string.Format (context, map_area.GetTitle()), DialogBase.Type.Confirm,
						Localization.Get ("SP_QUEST_UNREACH_OK"),
						Localization.Get ("SP_QUEST_UNREACH_OK"));
				DialogMessage.Open (dialog, null, null, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
			}
		},false, true);
	}

	public void OpenUnitCommunication(long user_hero_id, int unit_commu_id)
	{
		m_Connector.Request(
			GameOpenUnitCommunicationRequest.Create (unit_commu_id, user_hero_id),
			delegate(bool success, ServerWebResponse resp) {
			// On success, the returned hero is stored through UpdateHero, keyed with the ship id
			// carried inside that hero data.
			if (success == true) {
				GameOpenUnitCommunicationResponse res = (GameOpenUnitCommunicationResponse)resp;
				UserDataManager.UpdateHero(res.hero,res.hero.user_ship_id);
			}
		});
	}

	public void CancelUserLandmark(long user_landmark_id)
	{
		// Sent with no callback, so nothing here reacts to the reply.
		m_Connector.Request(
			GameCancelUserLandmarkRequest.Create(user_landmark_id), null, false, true);
	}

	#endregion
}
