/*
 * Builds a two-sided test battle and runs the path-finding check described below, leaving virtual
 * hooks for subclasses. Start waits for the network helper, yields createBtlStartData, moves the
 * soldier, then polls CharaPathFinding for up to 30 frames. Afterwards it returns to the sim scene
 * and clears is_test, which Update turns into a pass or fail every frame. createSvShipAllData,
 * SetTestDefine, CheckAttack and IsCheckChara are virtual. createSvShipAllData writes
 * SKILL_USE_CHARA_IDX, which CheckAttack uses to pick the soldier it taps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Starts a test battle, places the ship 1 soldier on cell 120 and asks for a path to cell 135; the
/// path result is logged and a failed or unfinished search sets test_result to false.
/// </summary>
public class PathFindCheck : MonoBehaviour 
{
	/// <summary>
	/// Ship 0 of each fleet uses this ID and SHIP_LEVEL; ship 1 takes the public ship_id and
	/// ship_lv.
	/// </summary>
	protected const int SHIP_MOTHER_ID = 10010000;
	protected const int SHIP_LEVEL = 4;
    /// <summary>
    /// Indexes BtlStartData.player_data: PLAYER is 0 and ENEMY is 1, and MAX equals the side count.
    /// </summary>
    public enum PlayerSide
    {
        PLAYER = 0,
        ENEMY,
        MAX,
    };
    public int ship_id;
    public int ship_lv;
    public int SHIP_ID;
    /// <summary>
    /// Set to 1 by createSvShipAllData and used by CheckAttack to index player 0's m_soldier array.
    /// </summary>
    protected int SKILL_USE_CHARA_IDX;
    protected int ENEMY_IDX;
    public int start_hero;
    public int end_hero;
    /// <summary>
    /// IsIgnoreHero matches these against hero_id divided by 10.
    /// </summary>
    public int[] ignore_hero_personal_ids;
	public bool test_result = true;
    /// <summary>
    /// Stays true until the very end of Start, so Update reports nothing before then.
    /// </summary>
    bool is_test = true;

	IEnumerator Start()
    {
        // Held true for the whole run; Update sets it back to false when it reports.
        TestDefine.TEST_BREAK_INVALID = true;

		// ネット通信用のクラスを追加する
		gameObject.AddComponent<TestNetWorkAccessor>();
		
		// ネットワークが使用できる状態になるまで待機
		while(TestNetWorkAccessor.ReadyToTest == false) {
			yield return new WaitForSeconds(0.2f);
		}

        // createBtlStartData switches to the battle scene and waits 3 seconds itself, then one
        // more second passes before the hook runs.
        yield return StartCoroutine(createBtlStartData());
        yield return new WaitForSeconds(1);
        SetTestDefine();

        Dictionary<IPrimaryKey, object> hero_datas = DataTableManager.GetDatas<ClHeroData>();

        // Player index 0 and ship index 1, the same pair passed to RequestCalcFindPath through
        // ship_pl_idx and ship_idx.
        CharaBase chara = BtlMain.GetBtlMain().GetCharaSoldier(0, 1);
        ShipGrid grid = BtlMain.GetBtlMain().GetShip(0, 1).Grid;
        Vector3 start_pos = grid.GetCellCenter(120);
        Vector3 end_pos = grid.GetCellCenter(135);
        int ship_pl_idx = 0;
        int ship_idx = 1;

        // The soldier is moved to the start cell before the request, so its position matches the
        // path's start point.
        chara.transform.position = start_pos;
        CharaPathFinding chara_path_finding = chara.m_move_cont_ground.m_chara_path_finding;
        chara_path_finding.RequestCalcFindPath(start_pos, end_pos, ship_pl_idx, ship_idx);

        bool is_ok = false;
        // At most 30 polls. While a request is pending it waits one frame; on the first frame it
        // is no longer pending it reads IsCheckMove and stops. If it is still pending after 30
        // frames, is_ok stays false.
        for (int i = 30; i > 0; i--)
        {
            if (chara_path_finding.IsRequested())
            {
                yield return null;
                continue;
            }
            int cell_idx = -1;
            // Only the boolean result is kept; cell_idx receives a cell from IsCheckMove.
            is_ok = chara_path_finding.IsCheckMove(out cell_idx);
            Debug.LogWarning(">>>>>>>>>> TEST_RESULT:" + is_ok);
            break;
        }
        if (!is_ok)
        {
            test_result = false;
        }

        // Waits 3 seconds, returns to the sim scene, then waits 3 more seconds before clearing
        // is_test so that Update reports.
        yield return new WaitForSeconds(3);
        SceneManager.ChangeScene(
            "sim", SceneManager.Type.Object,
            false, true, false, true, true, true);
        yield return new WaitForSeconds(3);
        is_test = false;
    }

    public virtual void SetTestDefine()
    {
    }

    /// <summary>
    /// Taps the soldier at SKILL_USE_CHARA_IDX, logs the name of its first soldier skill and waits
    /// 7 seconds. If TEST_BREAK_FLAG was raised, it also logs the hero and skill, clears the flag,
    /// marks the test failed and rebuilds the battle.
    /// </summary>
    public virtual IEnumerator CheckAttack(IdKey key)
    {
        CharaHero hero = (CharaHero)BtlMain.GetBtlMain().m_player[0].m_soldier[SKILL_USE_CHARA_IDX];
        BtlUI.Instance.touchOperator.TapChara(hero, true);

        ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
        // The skill name is looked up in heroSkillList by the skill key's id.
        string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
        Debug.Log("   ----------- " + skill_name + " ------ ");

        if (TestDefine.TEST_BREAK_FLAG)
        {
            Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name + " : SKILL_ID = " + skill_data.key.id + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
            TestDefine.TEST_BREAK_FLAG = false;
            test_result = false;
            yield return new WaitForSeconds(3);
            yield return StartCoroutine(createBtlStartData());
        }
        else
        {
            Debug.Log("          OK");
        }
        yield return new WaitForSeconds(7);
    }

    /// <summary>
    /// Returns false, with a warning, for heroes matched by IsIgnoreHero, and true for all others.
    /// </summary>
    public virtual bool IsCheckChara(ClHeroData cl_hero_data,int hero_id)
    {
        if (IsIgnoreHero(hero_id))
        {
            Debug.LogWarning(hero_id + "はスキルチェックの対象から外します.実装確認後にinore設定を解除してください");
            return false;
        }
        return true;
    }

    // Update is called once per frame
    void Update()
    {
        // Once is_test is false, this runs every frame: it restores TEST_BREAK_INVALID and reports
        // pass or fail from test_result.
        if (!is_test)
        {
            TestDefine.TEST_BREAK_INVALID = false;
            if (test_result)
                IntegrationTest.Pass(gameObject);
            else
                IntegrationTest.Fail(gameObject);
        }
    }

    /// <summary>
    /// Each side gets its own arrays from createSvShipAllData. The filled BtlStartData is stored in
    /// GameWork.s_btl_start_data, campaign handling starts with the filter below, and the battle
    /// scene is loaded. After 3 seconds the debug flags and the timer are set.
    /// </summary>
    protected IEnumerator createBtlStartData()
    {
        SvShipAllData[] sv_ship_all_data_pl = createSvShipAllData();
        SvShipAllData[] sv_ship_all_data_en = createSvShipAllData();
        BtlStartData btl_start_data = new BtlStartData();
        btl_start_data.player_data = new BtlStartPlayerData[2];
        btl_start_data.player_data[0] = createBtlStartPlayerData(PlayerSide.PLAYER, sv_ship_all_data_pl);
        btl_start_data.player_data[1] = createBtlStartPlayerData(PlayerSide.ENEMY, sv_ship_all_data_en);
        btl_start_data.battle_id = BATTLE_ID.TEST;
        btl_start_data.star_ship_idx = 0;
        btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
        btl_start_data.bgm_name = "RTS_02";
        btl_start_data.time_limit = 300;
        QuestUtil.SetLastQuest(101);
        GameWork.s_btl_start_data = btl_start_data;

        // Eight quest campaign types are passed to CampaignUtil.StartBattle.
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
        CampaignUtil.StartBattle(campaign_filter, false);
        SceneManager.ChangeScene(
			"battle", SceneManager.Type.Object,
			false, true, false, true, true, true);
        yield return new WaitForSeconds(3);
        // These flags are toggled, not set: if both start false, the first call turns them on and
        // a second call from CheckAttack turns them off again.
        BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;
        BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI;
        // Relies on BtlMain existing after the 3-second wait following the scene change.
        BtlMain.GetBtlMain().m_game_param.m_timer_infinity = true;
    }
    /// <summary>
    /// The player side starts at the origin and the enemy side at BtlDef.PvP_ENEMY_INIT_POS. Each
    /// ship gets one BtlStartShipData entry named SHIP0, SHIP1 and so on, with speed 15 and curve
    /// 0, and ship 0 is active.
    /// </summary>
    protected BtlStartPlayerData createBtlStartPlayerData(PlayerSide player_side, SvShipAllData[] sv_ship_all_data)
    {
        BtlStartPlayerData player_data = new BtlStartPlayerData();
        if (player_side == PlayerSide.PLAYER)
        {
            player_data.init_pos = Vector3.zero;
        }
        else
        {
            player_data.init_pos = BtlDef.PvP_ENEMY_INIT_POS;
        }
        player_data.active_ship_idx = 0;
        player_data.ship_data = new BtlStartShipData[sv_ship_all_data.Length];
        for (int i = 0; i < sv_ship_all_data.Length; i++)
        {
            SvShipAllData ship_all_data = sv_ship_all_data[i];
            BtlStartShipData ship_data = new BtlStartShipData();
            ship_data.btl_ship_id = ship_all_data.ship_id;
            ship_data.name = "SHIP" + i;
            ship_data.ship_all_data = ship_all_data;
            ship_data.speed = 15;
            ship_data.curve = 0;

            player_data.ship_data[i] = ship_data;
        }

        return player_data;
    }

    /// <summary>
    /// Ship 0 is the mother ship at SHIP_LEVEL 4, and ship 1 uses ship_id and ship_lv. Each ship
    /// has one level 1 soldier hero with no crew and one object at index 0 with obj_id 25, hp 100
    /// and atk 0.
    /// </summary>
    protected virtual SvShipAllData[] createSvShipAllData()
    {
        SvShipAllData[] sv_ship_all_data = new SvShipAllData[2];

        int ship_idx = 0;
        sv_ship_all_data[ship_idx] = new SvShipAllData();
        sv_ship_all_data[ship_idx].sortie_index = ship_idx;
        sv_ship_all_data[ship_idx].level = SHIP_LEVEL;
        sv_ship_all_data[ship_idx].ship_id = SHIP_MOTHER_ID;
        sv_ship_all_data[ship_idx].soldiers = new SvSoldierTeamObj[1];
        sv_ship_all_data[ship_idx].soldiers[0] = new SvSoldierTeamObj();
        sv_ship_all_data[ship_idx].soldiers[0].hero = new SvUserHeroData();
        sv_ship_all_data[ship_idx].soldiers[0].hero.hero_id = 10100030;
        sv_ship_all_data[ship_idx].soldiers[0].hero.level = 1;
        sv_ship_all_data[ship_idx].soldiers[0].crew_list = new SvUserCrewData[0];
        sv_ship_all_data[ship_idx].objdata = new SvShipObjectOne[1];
        sv_ship_all_data[ship_idx].objdata[0] = new SvShipObjectOne();
        sv_ship_all_data[ship_idx].objdata[0].index = 0;
        sv_ship_all_data[ship_idx].objdata[0].level = 1;
        sv_ship_all_data[ship_idx].objdata[0].obj_id = 25;
        sv_ship_all_data[ship_idx].objdata[0].hp = 100;
        sv_ship_all_data[ship_idx].objdata[0].atk = 0;

        ship_idx = 1;
        sv_ship_all_data[ship_idx] = new SvShipAllData();
        sv_ship_all_data[ship_idx].sortie_index = ship_idx;
        sv_ship_all_data[ship_idx].level = ship_lv;
        sv_ship_all_data[ship_idx].ship_id = ship_id;
        sv_ship_all_data[ship_idx].soldiers = new SvSoldierTeamObj[1];
        sv_ship_all_data[ship_idx].soldiers[0] = new SvSoldierTeamObj();
        sv_ship_all_data[ship_idx].soldiers[0].hero = new SvUserHeroData();
        sv_ship_all_data[ship_idx].soldiers[0].hero.hero_id = 10100030;
        sv_ship_all_data[ship_idx].soldiers[0].hero.level = 1;
        sv_ship_all_data[ship_idx].soldiers[0].crew_list = new SvUserCrewData[0];
        sv_ship_all_data[ship_idx].objdata = new SvShipObjectOne[1];
        sv_ship_all_data[ship_idx].objdata[0] = new SvShipObjectOne();
        sv_ship_all_data[ship_idx].objdata[0].index = 0;
        sv_ship_all_data[ship_idx].objdata[0].level = 1;
        sv_ship_all_data[ship_idx].objdata[0].obj_id = 25;
        sv_ship_all_data[ship_idx].objdata[0].hp = 100;
        sv_ship_all_data[ship_idx].objdata[0].atk = 0;

        // ship_idx is 1 here, so the skill user becomes the soldier of ship 1.
        SKILL_USE_CHARA_IDX = ship_idx;

        SvShipData sv_ship_data = BaseDataManager.GetBaseData().shipList[SHIP_ID];


        return sv_ship_all_data;
    }

    /// <summary>
    /// Drops the last digit before comparing: hero_id 10100030 becomes 1010003 and matches an
    /// ignore entry of 1010003. A null array throws NullReferenceException in the foreach.
    /// </summary>
    private bool IsIgnoreHero(int hero_id)
    {
        foreach (int ignore_hero_id in ignore_hero_personal_ids)
        {
            if ((hero_id / 10) == ignore_hero_id)
            {
                return true;
            }
        }
        return false;
    }
}
