/*
 * Runs a Unity integration test that builds one test battle, then walks every ClHeroData id in
 * [start_hero, end_hero] and checks that hero's skill. Start is a coroutine: it waits for
 * TestNetWorkAccessor, builds the battle through createBtlStartData, and calls SetTestDefine. For
 * each hero that passes IsCheckChara, it then primes the player-side soldiers and runs the virtual
 * CheckAttack. Any break clears test_result; when the loop ends is_test drops and Update reports
 * Pass or Fail. SkillUseCheckCannoneer swaps in a two-ship side and limits the run to cannoneers
 * whose color matches the SHIP_ID ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using TinyJSON;


//	SKILLテストクラス
public class SkillUseCheck : MonoBehaviour {
	/// <summary>
	/// Doubles as the index into btl_start_data.player_data, so PLAYER must stay 0 and ENEMY 1 to
	/// fit that two-element array.
	/// </summary>
	public	enum	PlayerSide {
		PLAYER = 0,
		ENEMY,
		MAX
	}

	protected const	int	SHIP_MOTHER_ID				= 10010000;
	protected const	int	SHIP_LEVEL					= 4;

	/// <summary>
	/// Set in the inspector; SkillUseCheckCannoneer uses it as the second ship's id and as the
	/// source of the color that heroes must match.
	/// </summary>
	public int			SHIP_ID;
	protected	int		SKILL_USE_CHARA_IDX;		// スキルを使用するキャラのidx
	protected	int		ENEMY_IDX;					// 敵のidx

	/// <summary>
	/// Inclusive bounds on ClHeroData ids; ids outside [start_hero, end_hero] are skipped before
	/// any other check.
	/// </summary>
	public int			start_hero;					// テスト開始 hero_id
	public int			end_hero;					// テスト終了 hero_id

	/// <summary>
	/// Compared against hero_id / 10 in IsIgnoreHero, so one entry skips every hero id that shares
	/// all digits but the last.
	/// </summary>
	public int[]		ignore_hero_personal_ids;	// skillまだ実装できてないのでスキップ

	/// <summary>
	/// Starts true, and every assignment in these classes sets it to false, so a single failed
	/// check fails the whole run.
	/// </summary>
	public bool	test_result = true;					// テスト結果
	bool		is_test	=		true;				// テスト実行中

	//-------------------------------------------------------------------------
	// テスト開始
	IEnumerator Start() {
		// Raised for the length of the run and lowered again in Update once the test ends.
		TestDefine.TEST_BREAK_INVALID = true;

		gameObject.AddComponent<TestNetWorkAccessor>();
		// Polls every 0.2 s with no timeout; the battle is not built until the accessor reports
		// ready.
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}
		// Built once before the loop; every hero is checked in this same battle, and CheckAttack
		// rebuilds it only after a break.
		yield return StartCoroutine(createBtlStartData());
		yield return new WaitForSeconds(1.0f);

		// Runs after the battle exists, so switches a subclass sets here are in place for every
		// hero.
		SetTestDefine();

		// herosのデータを持ってくる
		var hero_datas = DataTableManager.GetDatas<ClHeroData>();
		foreach (IdKey key in hero_datas.Keys) {
			if (key.id < start_hero || key.id > end_hero) {
				continue;
			}
			// Called for each id in range, including ids that IsCheckChara then rejects.
			TestNetWorkAccessor.ExtendTime(40.0f);
			var hero_data = hero_datas[key] as ClHeroData;
			if (!IsCheckChara(hero_data, key.id)) {
				continue;
			}

			yield return new WaitForSeconds(1.0f);
			// Primes every player-side soldier with 0.1 s skill and wait timers and half HP; e.g.
			// max_hp 1000 gives hp 500. Soldiers without a skill controller still get the HP
			// change.
			foreach (var soldier in BtlMain.GetBtlMain().m_player[0].m_soldier) {
				if( soldier.m_skill_controller != null ) {
					soldier.m_skill_controller.m_skill_timer = 0.1f;
					soldier.m_skill_controller.m_wait_timer = 0.1f;
				}
				soldier.m_param.hp = soldier.m_param.max_hp / 2;
			}
			yield return new WaitForSeconds(0.5f);
			// CheckAttack runs to completion before the next hero, so its waits set the pace of
			// the loop.
			yield return StartCoroutine(CheckAttack(key));
		}
		yield return new WaitForSeconds(3);
		// Returns to the sim scene and waits before clearing is_test, so Update reports only after
		// the scene change.
		SceneManager.ChangeScene("sim", SceneManager.Type.Object);
		yield return new WaitForSeconds(3f);
		is_test	=	false;
	}

	//-------------------------------------------------------------------------
	//	スキルチェック
	public virtual void SetTestDefine() { }
	/// <summary>
	/// Takes the player-side soldier at SKILL_USE_CHARA_IDX, taps it, and looks up the name of its
	/// slot-0 skill for the log. The break flag is read right after the tap and 7 s pass
	/// afterwards, so a break raised during that wait is picked up by the next call.
	/// </summary>
	public virtual IEnumerator CheckAttack(IdKey key) {
		CharaHero hero = BtlMain.GetBtlMain().m_player[0].m_soldier[SKILL_USE_CHARA_IDX] as CharaHero;
		BtlUI.Instance.touchOperator.TapChara(hero, true);
		ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
		string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
		UnityEngine.Debug.Log("   ----------- " + skill_name + " ------ ");
		//	スキルチェック実行中にアサートが出た
		if (TestDefine.TEST_BREAK_FLAG) {
			Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name +
								" : SKILL_ID = " + skill_data.key.id.ToString() + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
			TestDefine.TEST_BREAK_FLAG = false; // フラグ落として再開します
			test_result = false;
			yield return new WaitForSeconds(3);
			yield return StartCoroutine(createBtlStartData());  // ブレイクにかかったらデータダミーを作り直す
		} else {
			UnityEngine.Debug.Log("          OK");
		}
		yield return new WaitForSeconds(7.0f);
	}
	//	スキル使用チェック対象者
	public virtual bool IsCheckChara(ClHeroData cl_hero_data, int hero_id) {
		if (IsIgnoreHero(hero_id)) {
			Debug.LogWarning(hero_id + "はスキルチェックの対象から外します.実装確認後にinore設定を解除してください");
			return false;
		}
		return true;
	}



	//-------------------------------------------------------------------------
	//	チェック終了
	void Update() {
		//	TEST終了
		if (!is_test) {
			// Runs on every frame after is_test clears, so Pass or Fail is reported repeatedly
			// rather than once.
			TestDefine.TEST_BREAK_INVALID = false;
            if ( test_result ) {
                IntegrationTest.Pass(gameObject);
            } else {
                IntegrationTest.Fail(gameObject);
            }
		}
	}
	//-------------------------------------------------------------------------
	//	BtlStartData, SvShipAllDataデータ作成
	protected	IEnumerator	createBtlStartData() {
		// Both sides get separately built arrays from the same virtual createSvShipAllData, so an
		// override changes player and enemy alike.
		SvShipAllData[]	sv_ship_all_data_pl = createSvShipAllData();
		SvShipAllData[]	sv_ship_all_data_en = createSvShipAllData();
		BtlStartData	btl_start_data = new BtlStartData();
		btl_start_data.player_data = new BtlStartPlayerData[2];
		btl_start_data.player_data[(int)PlayerSide.PLAYER] = createBtlStartPlayerData(PlayerSide.PLAYER, sv_ship_all_data_pl);
		btl_start_data.player_data[(int)PlayerSide.ENEMY] = createBtlStartPlayerData(PlayerSide.ENEMY, sv_ship_all_data_en);
		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.star_ship_idx = 0;
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";
		// Even with this limit, m_timer_infinity is switched on at the end of this method once the
		// battle is running.
		btl_start_data.time_limit = 300;	// ５分で時間切れ
        QuestUtil.SetLastQuest(101);
        // Stored in a static before the scene change below.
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

        // The timed waits are the only sync with the scene: GetBtlMain() on the last line relies
        // on the battle being up after 3 s plus 2 s.
        SceneManager.ChangeScene("battle", SceneManager.Type.Object);
		yield return new WaitForSeconds(3f);
		ButtonClickUtil.OnClickBattleStart();
		yield return new WaitForSeconds(2);
		// Each call inverts both flags rather than setting them, so a rebuild after a break flips
		// them back to their state before the previous build.
		BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI	= !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;
		BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI	= !BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI;
		BtlMain.GetBtlMain().m_game_param.m_timer_infinity	= true;
	}
	/// <summary>
	/// Wraps each ship record in a BtlStartShipData named SHIP0, SHIP1 and so on, with fixed speed
	/// 15 and curve 0. The player starts at the origin and the enemy at BtlDef.PvP_ENEMY_INIT_POS,
	/// both with ship 0 active.
	/// </summary>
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
		sv_ship_all_data[ii].soldiers		= new SvSoldierTeamObj[1];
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
		return	sv_ship_all_data;
	}
	//-------------------------------------------------------------------------
	private bool IsIgnoreHero(int hero_id) {
		foreach (int id in ignore_hero_personal_ids) {
			if ((hero_id/10) == id) { return true; }
		}
		return false;
	}
}
//	SKILLテストクラス[砲手版]
public class SkillUseCheckCannoneer : SkillUseCheck {
    /// <summary>
    /// Filled by createSvShipAllData, which createBtlStartData runs before Start's hero loop, so
    /// IsCheckChara always sees it set.
    /// </summary>
    private ColorTypeDef ship_color;

    /// <summary>
    /// スキルをチェック対象のキャラか
    /// </summary>
    public override bool IsCheckChara( ClHeroData cl_hero_data, int hero_id ) {
        // Three gates in order: the hero's color must equal ship_color, the unit type must be
        // CANNONEER, and then the base ignore list applies. Failing either of the first two
        // returns false without a warning.
        bool result = false;
        SvHeroData sv_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        if ( ship_color == (ColorTypeDef)sv_hero_data.color ) {
            ClUnitTypeData cl_unit_type_data = DataTableManager.GetData<ClUnitTypeData>(cl_hero_data.unit_type);
            if (cl_unit_type_data.unit_type == UNIT_TYPE.CANNONEER) {
                result = base.IsCheckChara(cl_hero_data, hero_id);
            }
        }
        return result;
    }
    /// <summary>
    /// The player side becomes two ships: index 0 is the mother ship with hero 10100020, and index
    /// 1 is SHIP_ID with hero 10201012. This also sets SKILL_USE_CHARA_IDX to 1 for CheckAttack and
    /// reads SHIP_ID's color into ship_color. Because it runs once per side, both fields are
    /// written twice with the same values.
    /// </summary>
    protected override SvShipAllData[] createSvShipAllData() {
        SvShipAllData[]	sv_ship_all_data = new SvShipAllData[2];
        int ii = 0;
        //	味方
        sv_ship_all_data[ii] = new SvShipAllData();
        sv_ship_all_data[ii].sortie_index	= ii;
        sv_ship_all_data[ii].level			= SHIP_LEVEL;
        sv_ship_all_data[ii].ship_id		= SHIP_MOTHER_ID;
        sv_ship_all_data[ii].soldiers		= new SvSoldierTeamObj[1];
        //	プレイヤー毎に起動キャラ
        sv_ship_all_data[ii].soldiers[0] = new SvSoldierTeamObj();
        sv_ship_all_data[ii].soldiers[0].hero = new SvUserHeroData();
        sv_ship_all_data[ii].soldiers[0].hero.hero_id = 10100020;		//キャスカ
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
        ii++;
        sv_ship_all_data[ii] = new SvShipAllData();
        sv_ship_all_data[ii].sortie_index	= ii;
        sv_ship_all_data[ii].level			= SHIP_LEVEL;
        sv_ship_all_data[ii].ship_id		= SHIP_ID;
        sv_ship_all_data[ii].soldiers		= new SvSoldierTeamObj[1];
        sv_ship_all_data[ii].soldiers[0] = new SvSoldierTeamObj();
        sv_ship_all_data[ii].soldiers[0].hero = new SvUserHeroData();
        sv_ship_all_data[ii].soldiers[0].hero.hero_id = 10201012;		//ジョージ
        sv_ship_all_data[ii].soldiers[0].hero.level = 1;
        sv_ship_all_data[ii].soldiers[0].crew_list = new SvUserCrewData[0];
        sv_ship_all_data[ii].objdata = new SvShipObjectOne[1];
        sv_ship_all_data[ii].objdata[0] = new SvShipObjectOne();
        sv_ship_all_data[ii].objdata[0].index = 0;
        sv_ship_all_data[ii].objdata[0].level = 1;
        sv_ship_all_data[ii].objdata[0].obj_id = 25;
        sv_ship_all_data[ii].objdata[0].hp = 100;
        sv_ship_all_data[ii].objdata[0].atk = 0;
        SKILL_USE_CHARA_IDX= ii;
        SvShipData sv_ship_data = BaseDataManager.GetBaseData().shipList[SHIP_ID];
        ship_color = (ColorTypeDef)sv_ship_data.color;
        return	sv_ship_all_data;
    }
}
