/*
 * Runs a Unity integration test that, like SkillUseCheck, builds one test battle and walks
 * ClHeroData ids in [start_hero, end_hero]. Unlike SkillUseCheck, it leaves skill use to the
 * hero's skill AI instead of tapping. For each hero that passes IsCheckChara, Start primes the
 * player soldiers. CheckAttack then sets AI type TYPE_1 and polls for up to 7 s for
 * m_skill_ready_ok to read false; a miss or a break clears test_result. Healers and ignore-listed
 * heroes are skipped, and Update reports Pass or Fail once is_test drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using TinyJSON;


//	SKILLテストクラス
public class SkillAutoUseCheck : MonoBehaviour {
	public	enum	PlayerSide {
		PLAYER = 0,
		ENEMY,
		MAX
	}

	protected const	int	SHIP_MOTHER_ID				= 10010000;
	protected const	int	SHIP_LEVEL					= 4;

	public int			SHIP_ID;
	protected	int		SKILL_USE_CHARA_IDX;		// スキルを使用するキャラのidx
	protected	int		ENEMY_IDX;					// 敵のidx

	public int			start_hero;					// テスト開始 hero_id
	public int			end_hero;					// テスト終了 hero_id

	/// <summary>
	/// Matched against hero_id / 10; e.g. entry 1020101 skips ids 10201010 to 10201019.
	/// </summary>
	public int[]		ignore_hero_personal_ids;	// skillまだ実装できてないのでスキップ

	public bool	test_result = true;					// テスト結果
	bool		is_test	=		true;				// テスト実行中

	//-------------------------------------------------------------------------
	// テスト開始
	IEnumerator Start() {
		TestDefine.TEST_BREAK_INVALID = true;

		gameObject.AddComponent<TestNetWorkAccessor>();
		// Polls every 0.2 s with no timeout, and the battle is not built until the accessor
		// reports ready.
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}
		// Built once, so all heroes in range share this battle unless a break triggers a rebuild
		// in CheckAttack.
		yield return StartCoroutine(createBtlStartData());
		yield return new WaitForSeconds(1.0f);

		SetTestDefine();

		// herosのデータを持ってくる
		var hero_datas = DataTableManager.GetDatas<ClHeroData>();
		foreach (IdKey key in hero_datas.Keys) {
			if (key.id < start_hero || key.id > end_hero) {
				continue;
			}
			// Called for every in-range id, before IsCheckChara filters it.
			TestNetWorkAccessor.ExtendTime(40.0f);
			var hero_data = hero_datas[key] as ClHeroData;
			if (!IsCheckChara(hero_data, key.id)) {
				continue;
			}
			yield return new WaitForSeconds(1.0f);
			// もう一回削る
			foreach (var soldier in BtlMain.GetBtlMain().m_player[0].m_soldier) {
				// Halves HP for every player-side soldier; e.g. max_hp 800 gives hp 400. Only
				// soldiers with a skill controller get their timers set to 0.1 s.
				soldier.m_param.hp = soldier.m_param.max_hp / 2;
				if( soldier.m_skill_controller != null ) {
					soldier.m_skill_controller.m_skill_timer = 0.1f;
					soldier.m_skill_controller.m_wait_timer = 0.1f;
				}
			}
			yield return new WaitForSeconds(0.2f);
			yield return StartCoroutine(CheckAttack(key));
		}
		yield return new WaitForSeconds(3);
		// Changes scene and waits before clearing is_test, so Update reports only after the return
		// to sim.
		SceneManager.ChangeScene("sim", SceneManager.Type.Object);
		yield return new WaitForSeconds(3f);
		is_test	=	false;
	}

	//-------------------------------------------------------------------------
	//	スキルチェック
	public virtual void SetTestDefine() { }
	public virtual IEnumerator CheckAttack(IdKey key) {
		// This class never assigns SKILL_USE_CHARA_IDX, so unless a subclass does, the first
		// player-side soldier is used.
		CharaHero hero = BtlMain.GetBtlMain().m_player[0].m_soldier[SKILL_USE_CHARA_IDX] as CharaHero;
		ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
		string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
		// The AI type is set on every call, and no tap is issued, so the skill has to start
		// without input.
		hero.m_skill_ai.SetAIType(SKILL_AI_TYPE.TYPE_1);
		UnityEngine.Debug.Log("   ----------- " + skill_name + " ------ ");
		//	スキルチェック実行中にアサートが出た
		if (TestDefine.TEST_BREAK_FLAG) {
			Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name +
								" : SKILL_ID = " + skill_data.key.id.ToString() + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
			TestDefine.TEST_BREAK_FLAG = false; // フラグ落として再開します
			test_result = false;
			yield return new WaitForSeconds(3);
			yield return StartCoroutine(createBtlStartData());  // ブレイクにかかったらデータダミーを作り直す	
		}
		bool ok = false;
		// Makes up to seven 1-second waits, and ok is set at the first check where
		// m_skill_ready_ok is false. The worst case is 7 s here plus the 2 s below; if the flag
		// never reads false, the hero fails.
		for( int ii = 0; ii < 7; ii++ ) {
			yield return new WaitForSeconds(1.0f);
			if (hero.m_skill_controller.m_skill_ready_ok == false) {
				ok = true;
				break;
			}
		}
		yield return new WaitForSeconds(2.0f);
		if( ok) {
			UnityEngine.Debug.Log("          OK");
		}
		else {
			// A hero whose ready flag stayed true through all seven checks fails the whole run.
			test_result = false;
			UnityEngine.Debug.LogWarning("          NG!!!!!!!");
		}

	}
	//	スキル使用チェック対象者
	public virtual bool IsCheckChara(ClHeroData cl_hero_data, int hero_id) {
		if (IsIgnoreHero(hero_id)) {
			Debug.LogWarning(hero_id + "はスキルチェックの対象から外します.実装確認後にinore設定を解除してください");
			return false;
		}
		if( cl_hero_data.unit_type == (int)UNIT_TYPE.HEALER ) {
			Debug.LogWarning(hero_id + "はスキルチェックの対象から外します.ヒーラーは抜いています");
			return false;
		}
		return true;
	}


	//-------------------------------------------------------------------------
	//	チェック終了
	void Update() {
		//	TEST終了
		if (!is_test) {
			// Runs on every frame after is_test clears, reporting the result repeatedly.
			TestDefine.TEST_BREAK_INVALID = false;
			if (test_result) {
				IntegrationTest.Pass(gameObject);
			} else {
				IntegrationTest.Fail(gameObject);
			}
		}
	}
	//-------------------------------------------------------------------------
	//	BtlStartData, SvShipAllDataデータ作成
	protected	IEnumerator	createBtlStartData() {
		SvShipAllData[]	sv_ship_all_data_pl = createSvShipAllData();
		// Both sides come from the same virtual builder, so each gets its own copy of one layout.
		SvShipAllData[]	sv_ship_all_data_en = createSvShipAllData();
		BtlStartData	btl_start_data = new BtlStartData();
		btl_start_data.player_data = new BtlStartPlayerData[2];
		btl_start_data.player_data[(int)PlayerSide.PLAYER] = createBtlStartPlayerData(PlayerSide.PLAYER, sv_ship_all_data_pl);
		btl_start_data.player_data[(int)PlayerSide.ENEMY] = createBtlStartPlayerData(PlayerSide.ENEMY, sv_ship_all_data_en);
		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.star_ship_idx = 0;
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";
		btl_start_data.time_limit = 300;	// ５分で時間切れ
        QuestUtil.SetLastQuest(101);
		GameWork.s_btl_start_data = btl_start_data;

        CampaignTypeDef[] campaign_filter = {
            CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
			CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
			CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
			CampaignTypeDef.QUEST_EXP_RATE,
			CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
			CampaignTypeDef.QUEST_ITEM_DROP_RATE,
			CampaignTypeDef.QUEST_CREW_DROP_RATE
        };
        CampaignUtil.StartBattle(campaign_filter, true);

        SceneManager.ChangeScene("battle", SceneManager.Type.Object);
		yield return new WaitForSeconds(3f);
		ButtonClickUtil.OnClickBattleStart();
		yield return new WaitForSeconds(2);
		// Each call inverts both flags, so a rebuild after a break flips them back.
		BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI	= !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;
		BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI	= !BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI;
		// Relies on the battle being up after the 3 s and 2 s waits above.
		BtlMain.GetBtlMain().m_game_param.m_timer_infinity	= true;
	}
	protected BtlStartPlayerData createBtlStartPlayerData(PlayerSide player_side, SvShipAllData[]	sv_ship_all_data) {
		BtlStartPlayerData	player_data	= new BtlStartPlayerData();
		if (player_side == PlayerSide.PLAYER) {
			player_data.init_pos = Vector3.zero;
		} else {
			player_data.init_pos = BtlDef.PvP_ENEMY_INIT_POS;
		}
		player_data.active_ship_idx	= 0;
		player_data.ship_data = new BtlStartShipData[sv_ship_all_data.Length];
		for (int ii = 0; ii < sv_ship_all_data.Length; ii++) {
			SvShipAllData			data = sv_ship_all_data[ii];
			BtlStartShipData		ship_data = new BtlStartShipData();
			ship_data.btl_ship_id	= data.ship_id;
			ship_data.name			= "SHIP" + ii;
			ship_data.ship_all_data	= data;
			ship_data.speed			= 15.0f;
			ship_data.curve			= 0f;
			player_data.ship_data[ii]	= ship_data;
		}
		return	player_data;
	}
	//-------------------------------------------------------------------------
	protected	virtual SvShipAllData[]	createSvShipAllData() {
		SvShipAllData[]	sv_ship_all_data = new SvShipAllData[1];
		int ii = 0;
		//	味方
		sv_ship_all_data[ii] = new SvShipAllData();
		sv_ship_all_data[ii].sortie_index	= ii;
		sv_ship_all_data[ii].level			= SHIP_LEVEL;
		sv_ship_all_data[ii].ship_id		= SHIP_MOTHER_ID;
		//	プレイヤー毎に起動キャラ
		sv_ship_all_data[ii].soldiers		= new SvSoldierTeamObj[2];
		sv_ship_all_data[ii].soldiers[0]	= new SvSoldierTeamObj();
		sv_ship_all_data[ii].soldiers[0].hero = new SvUserHeroData();
		sv_ship_all_data[ii].soldiers[0].hero.hero_id = 10100030;	//魂
		sv_ship_all_data[ii].soldiers[0].hero.level = 1;
		sv_ship_all_data[ii].soldiers[0].crew_list = new SvUserCrewData[0];
		sv_ship_all_data[ii].objdata = new SvShipObjectOne[1];
		sv_ship_all_data[ii].objdata[0] = new SvShipObjectOne();
		sv_ship_all_data[ii].objdata[0].index = 0;
		sv_ship_all_data[ii].objdata[0].level = 1;
		sv_ship_all_data[ii].objdata[0].obj_id = 25;
		sv_ship_all_data[ii].objdata[0].hp = 100;
		sv_ship_all_data[ii].objdata[0].atk = 0;
		//	相手
		sv_ship_all_data[ii].soldiers[1] = new SvSoldierTeamObj();
		sv_ship_all_data[ii].soldiers[1].hero = new SvUserHeroData();
		sv_ship_all_data[ii].soldiers[1].hero.hero_id = 10201012;		//ジョージ
		sv_ship_all_data[ii].soldiers[1].hero.level = 1;
		sv_ship_all_data[ii].soldiers[1].crew_list = new SvUserCrewData[0];
		return	sv_ship_all_data;
	}
	//-------------------------------------------------------------------------
	private bool IsIgnoreHero(int hero_id) {
		foreach (int id in ignore_hero_personal_ids) {
			if ((hero_id / 10) == id) { return true; }
		}
		return false;
	}
}
