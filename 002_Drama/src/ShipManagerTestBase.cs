/*
 * Shared setup and teardown for battle ship-movement integration tests. A derived test calls
 * init_test from its Start to wait for the network test accessor and build battle start data for
 * the player and enemy from the inspector's PlayerData. init_test then loads the battle scene and
 * presses battle start. The test finds ships with convertToShip, sets is_success, and calls
 * end_test. end_test returns to the map scene and then sets is_done, which makes this class's
 * Update report Pass or Fail. Nested serializable classes describe the line-up ships and the ship
 * to check.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>戦闘シーンにて船の移動処理をテストする場合に使用する共通処理が記載されたクラス</summary>
/// <remarks>ShipManagerTestBase.cs</remarks>
public class ShipManagerTestBase : MonoBehaviour
{
	/// <summary>
	/// Inspector line-up for the player side. Each of its three arrays must be assigned, because
	/// createSvShipAllData reads their lengths.
	/// </summary>
	[SerializeField] protected PlayerData player_data;		// 自分の船情報
	[SerializeField] protected PlayerData enemy_data;		// 敵の船情報
	/// <summary>
	/// Set only by _end after the map scene has become current.
	/// </summary>
	protected bool is_done;
	/// <summary>
	/// Reset to false in init_test, so a test that never sets it ends in Fail.
	/// </summary>
	protected bool is_success;

	/// <summary>
	/// Once is_done is set, Pass or Fail is reported again on every frame.
	/// </summary>
	private void Update()
	{
		if(this.is_done)
		{
			if(this.is_success)
			{
				IntegrationTest.Pass(this.gameObject);
			}
			else
			{
				IntegrationTest.Fail(this.gameObject);
			}
		}
	}

	/// <summary>テストの初期化</summary>
	protected IEnumerator init_test()
	{
		this.is_done = false;
		this.is_success = false;

		gameObject.AddComponent<TestNetWorkAccessor>();
		// The accessor's static ReadyToTest flag is polled every 0.2 seconds before building
		// battle data.
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(3);
		
		// 戦闘開始用のデータを作る
		var sv_ship_all_data_pl = this.createSvShipAllData(this.player_data);
		// Both sides go through the same builder, so the enemy ships also get the fixed heroes and
		// turrets assigned there.
		var sv_ship_all_data_en = this.createSvShipAllData(this.enemy_data);
		
		var btl_start_data = new BtlStartData();
		// Index 0 holds the player and index 1 holds the enemy, matching the PLAYER_TYPE passed to
		// each builder call.
		btl_start_data.player_data = new BtlStartPlayerData[2];
		btl_start_data.player_data[0] = createBtlStartPlayerData(PLAYER_TYPE.PLAYER, sv_ship_all_data_pl);
		btl_start_data.player_data[1] = createBtlStartPlayerData(PLAYER_TYPE.ENEMY, sv_ship_all_data_en);
		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.star_ship_idx = 0;
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";

		// Stored in this static field before the battle scene change below.
		GameWork.s_btl_start_data = btl_start_data;
		
		CampaignTypeDef[] campaign_filter =
		{
			CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
			CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
			CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
			CampaignTypeDef.QUEST_EXP_RATE,
			CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
			CampaignTypeDef.QUEST_ITEM_DROP_RATE,
			CampaignTypeDef.QUEST_CREW_DROP_RATE
		};

		// Only the campaign types listed above are passed to StartBattle.
		CampaignUtil.StartBattle(campaign_filter, false);// キャンペーン補正は未取得にする

		SceneManager.ChangeScene("battle",
		                         SceneManager.Type.Object,
		                         false /*is_additive*/,
		                         true  /*return_last*/,
		                         false /*next_load_async*/,
		                         true  /*use_loading_ui*/,
		                         true  /*use warning message*/);
		
		yield return new WaitForSeconds(5f); // 戦闘シーン読み込み待ち
		// init_test returns right after the battle-start click, after a fixed 5-second wait for
		// the scene. Derived tests take over from this point.
		ButtonClickUtil.OnClickBattleStart();
	}

	/// <summary>
	/// Restarts _end, which requests the map scene and sets is_done once that scene is current.
	/// </summary>
	protected void end_test()
	{
		this.StopCoroutine(_end());
		this.StartCoroutine(_end());
	}

	/// <summary>マップシーンに飛んで終了</summary>
	private System.Collections.IEnumerator _end()
	{
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.map));
		
		// Waits frame by frame for the scene change, so Update cannot report before the map scene
		// is current.
		while(SceneManager.CurrentScene.name != "map")
		{
			yield return null;
		}

		this.is_done = true;
	}

	/// <summary>プレイヤーによって各船のデータを構築とか</summary>
	protected BtlStartPlayerData createBtlStartPlayerData(PLAYER_TYPE player_type, SvShipAllData[] sv_ship_all_data)
	{
		// Builds one BtlStartShipData per SvShipAllData, in the same order.
		var player_data = new BtlStartPlayerData();

		if(player_type == PLAYER_TYPE.PLAYER)
		{
			// The player starts at the origin, and the enemy starts at BtlDef.PvP_ENEMY_INIT_POS.
			player_data.init_pos = Vector3.zero;
		}
		else
		{
			player_data.init_pos = BtlDef.PvP_ENEMY_INIT_POS;
		}
		
		// Selects the first built ship. That is a back-line ship whenever the back line is
		// non-empty, because createSvShipAllData puts back-line ships first.
		player_data.active_ship_idx = 0;
		player_data.ship_data = new BtlStartShipData[sv_ship_all_data.Length];
		
		for(int i=0; i < sv_ship_all_data.Length; i++)
		{
			var sv_ship_all_dat = sv_ship_all_data[i];
			
			var ship_data = new BtlStartShipData();
			
			ship_data.btl_ship_id = sv_ship_all_dat.ship_id;
			// Ships are named SHIP0, SHIP1 and so on by array position. Every ship gets speed 15
			// and curve 0, whatever its type or level.
			ship_data.name = "SHIP" + i;
			ship_data.ship_all_data = sv_ship_all_dat;
			ship_data.speed = 15;
			ship_data.curve = 0;
			
			player_data.ship_data[i] = ship_data;
		}

		return player_data;
	}
	
	/// <summary>船の情報を構築</summary>
	protected SvShipAllData[] createSvShipAllData(PlayerData player_data)
	{
		var front_line = player_data.front_line_ships;
		var middle_line = player_data.middle_line_ships;
		var back_line = player_data.back_line_ships;

		// The array size is the total ship count across the three lines. A null line array throws
		// a NullReferenceException here.
		SvShipAllData[] result = new SvShipAllData[front_line.Length+middle_line.Length+back_line.Length];

		// A running index shared by the three loops, which fill the array in the order back,
		// front, middle. For example, 1 back, 2 front and 1 middle ship give index 0 with sortie
		// 0, indexes 1–2 with sortie 1, and index 3 with sortie 2.
		int cnt = 0;

		foreach(var i in back_line)
		{
			result[cnt] = new SvShipAllData();
			// Every back-line ship gets sortie_index 0, even when there are several of them.
			result[cnt].sortie_index	= 0;							// 出撃番号 本船:0,前衛:1,中衛:2,後衛3以降
			result[cnt].level			= i.level;						// 船レベル
			result[cnt].ship_id			= (int)i.id;					// 船ID（sv_ship_ship_id）
			// Each ship gets exactly one soldier team with a fixed level-1 hero and an empty crew
			// list, plus exactly one turret at index 0.
			result[cnt].soldiers		= new SvSoldierTeamObj[1];		// 部隊員情報
			result[cnt].soldiers[0]		= new SvSoldierTeamObj();		// 部隊員情報
			result[cnt].soldiers[0].hero	= new SvUserHeroData();			// 英雄情報
			result[cnt].soldiers[0].hero.hero_id	= 10201441;			// 英雄ID
			result[cnt].soldiers[0].hero.level		= 1;				// 英雄レベル
			result[cnt].soldiers[0].crew_list		= new SvUserCrewData[0];	// 乗組員情報
			result[cnt].objdata			= new SvShipObjectOne[1];		// 砲台情報
			result[cnt].objdata[0]		= new SvShipObjectOne();		// 砲台情報
			result[cnt].objdata[0].index		= 0;						// 船中のインデックス
			result[cnt].objdata[0].level		= 1;						// 砲台レベル
			result[cnt].objdata[0].obj_id		= 25;						// マスタデータ依存
			result[cnt].objdata[0].hp			= 100;						// マスタデータ依存
			result[cnt].objdata[0].atk			= 0;						// マスタデータ依存

			cnt++;
		}

		foreach(var i in front_line)
		{
			result[cnt] = new SvShipAllData();
			result[cnt].sortie_index	= 1;							// 出撃番号 本船:0,前衛:1,中衛:2,後衛3以降
			result[cnt].level			= i.level;						// 船レベル
			result[cnt].ship_id			= (int)i.id;					// 船ID（sv_ship_ship_id）
			result[cnt].soldiers		= new SvSoldierTeamObj[1];		// 部隊員情報
			result[cnt].soldiers[0]		= new SvSoldierTeamObj();		// 部隊員情報
			result[cnt].soldiers[0].hero		= new SvUserHeroData();			// 英雄情報
			result[cnt].soldiers[0].hero.hero_id	= 10201500;				// 英雄ID
			result[cnt].soldiers[0].hero.level		= 1;					// 英雄レベル
			result[cnt].soldiers[0].crew_list	= new SvUserCrewData[0];	// 乗組員情報
			result[cnt].objdata			= new SvShipObjectOne[1];		// 砲台情報
			result[cnt].objdata[0]		= new SvShipObjectOne();		// 砲台情報
			result[cnt].objdata[0].index		= 0;						// 船中のインデックス
			result[cnt].objdata[0].level		= 1;						// 砲台レベル
			result[cnt].objdata[0].obj_id		= 106;						// マスタデータ依存
			result[cnt].objdata[0].hp			= 100;						// マスタデータ依存
			result[cnt].objdata[0].atk			= 0;						// マスタデータ依存

			cnt++;
		}

		foreach(var i in middle_line)
		{
			result[cnt] = new SvShipAllData();
			result[cnt].sortie_index	= 2;							// 出撃番号 本船:0,前衛:1,中衛:2,後衛3以降
			result[cnt].level			= i.level;						// 船レベル
			result[cnt].ship_id			= (int)i.id;					// 船ID（sv_ship_ship_id）
			result[cnt].soldiers		= new SvSoldierTeamObj[1];		// 部隊員情報
			result[cnt].soldiers[0]		= new SvSoldierTeamObj();		// 部隊員情報
			result[cnt].soldiers[0].hero		= new SvUserHeroData();			// 英雄情報
			result[cnt].soldiers[0].hero.hero_id	= 10201532;				// 英雄ID
			result[cnt].soldiers[0].hero.level		= 1;					// 英雄レベル
			result[cnt].soldiers[0].crew_list	= new SvUserCrewData[0];	// 乗組員情報
			result[cnt].objdata			= new SvShipObjectOne[1];		// 砲台情報
			result[cnt].objdata[0]		= new SvShipObjectOne();		// 砲台情報
			result[cnt].objdata[0].index		= 0;						// 船中のインデックス
			result[cnt].objdata[0].level		= 1;						// 砲台レベル
			result[cnt].objdata[0].obj_id		= 1;						// マスタデータ依存
			result[cnt].objdata[0].hp			= 100;						// マスタデータ依存
			// Only the middle-line turret is given a non-zero atk. The front and back turrets have
			// atk 0.
			result[cnt].objdata[0].atk			= 100;						// マスタデータ依存
		
			cnt++;
		}
		
		return result;
	}

	/// <summary>CheckShipからバトルにいるShipを呼び出す</summary>
	protected Ship convertToShip(CheckShip check_ship_data)
	{
        // A null CheckShip returns null without touching the battle.
        if(check_ship_data != null)
        {
            // Looks up the player by PlayerType through GetBtlPlayer and reads that ship manager's
            // private m_line_data by reflection.
            List<ShipManager.ShipLineData> line_checks = (List<ShipManager.ShipLineData>)TestUtil.GetValue<ShipManager>(BtlMain.GetBtlMain().GetBtlPlayer(check_ship_data.PlayerType).m_ship_manager, "m_line_data");
            if(line_checks.Any())
            {
                foreach(var i in line_checks)
                {
                    if(i.m_line_type == check_ship_data.LineType)
                    {
                        // Returns the ship at ShipIndex in the first line whose type matches. An
                        // index beyond that line's ships throws.
                        return i.m_ship[check_ship_data.ShipIndex];
                    }
                }
            }
            else
            {
                // An empty line list throws an exception with an empty message, while a non-empty
                // list with no matching line falls through to return null.
                throw new System.Exception(string.Empty);
            }
        }

		return null;
	}

	#region Definition

	/// <summary>プレイヤー(自分：敵)</summary>
	[System.Serializable]
	protected class PlayerData
	{
		/// <summary>
		/// Each array lists one side's ships for one line. An empty array adds no ships to that
		/// line.
		/// </summary>
		public FrontLine[] front_line_ships;	// フロントラインにいる船
		public MiddleLine[] middle_line_ships;	// ミドルラインにいる船
		public BackLine[] back_line_ships;		// バックラインにいる船
	}
	
	/// <summary>フロントラインの船情報</summary>
	[System.Serializable]
	protected class FrontLine
	{
		/// <summary>
		/// Each value is cast to int and used directly as the ship_id in createSvShipAllData.
		/// </summary>
		public enum ID
		{
			SHIP_TRANS_BASIC_100 = 20010000,
			SHIP_TRANS_BASIC_101 = 20010001,
			SHIP_TRANS_BASIC_200 = 20020000,
			SHIP_TRANS_BASIC_300 = 20030000,
			SHIP_TRANS_BASIC_400 = 20040000,
			SHIP_TRANS_BASIC_500 = 20050000,
			SHIP_TRANS_BASIC_600 = 20060000,
			SHIP_TRANS_SUPPORT_900 = 20090000
		}
		
		public ID id;
		public int level;
	}
	
	/// <summary>ミドルラインの船情報</summary>
	[System.Serializable]
	protected class MiddleLine
	{
		public enum ID
		{
			SHIP_ARMED_BASIC_100 = 30010000,
			SHIP_ARMED_BASIC_200 = 30020000,
			SHIP_ARMED_BASIC_300 = 30030000,
			SHIP_ARMED_BASIC_400 = 30040000,
			SHIP_ARMED_SUPPORT_100 = 30050000,
			SHIP_ARMED_SUPPORT_200 = 30060000,
			SHIP_ARMED_BASIC_500 = 30080000
		}
		
		public ID id;
		public int level;
	}
	
	/// <summary>バックラインの船情報</summary>
	[System.Serializable]
	protected class BackLine
	{
		public enum ID
		{
			SHIP_MOTHER_BASIC_000 = 10010000,
			SHIP_MOTHER_BASIC_001 = 10010001,
			SHIP_MOTHER_BASIC_002TUTORIAL = 10010002,
			SHIP_RESOURCE_GOLD_000 = 40010000
		}
		
		public ID id;
		public int level;
	}

	/// <summary>対象の船</summary>
	[System.Serializable]
	protected class CheckShip
	{
		[SerializeField] private PLAYER_TYPE player_type;			// どっちのプレイヤーか(自分か敵か)
		[SerializeField] private BTL_SORTIE_LINE_TYPE line_type;	// 出したラインは
		/// <summary>
		/// Position of the target ship inside the matching line's m_ship collection, as used by
		/// convertToShip.
		/// </summary>
		[SerializeField] private int index;

		public PLAYER_TYPE PlayerType { get { return this.player_type; } }
		public BTL_SORTIE_LINE_TYPE LineType { get { return this.line_type; } }
		public int ShipIndex { get { return this.index; } }
	}

	#endregion

}
