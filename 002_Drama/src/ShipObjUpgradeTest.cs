/*
 * Upgrades one ship facility through the server, waits out its build time, then fetches the ship
 * and checks that the facility rose exactly one level. TestMethod waits for the network accessor,
 * dismisses the login-bonus and info windows, picks the first ship with facilities, and sends the
 * upgrade. CallBack works out when the build should end, and CallBackGetUserShipOne sets
 * test_result. m_Done is the handshake between each request and its callback and is cleared before
 * the second request; Update reports once test_finish is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShipObjUpgradeTest : MonoBehaviour {
    
    bool test_finish = false;


    float end_time = 0;
    long start_time = 0;

    bool m_Done = false;

    SvShipObjectOne m_ship_obj_data = null;
    bool test_result = true;

    // Use this for initialization
    void Start () {
        StartCoroutine("TestMethod");

    }

    // Update is called once per frame
    void Update () {
        if (test_finish) {
            // check on main thread.
            Debug.Log("TEST FINISH!");
            StopCoroutine("TestMethod");
            IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
        }
    }

    /* 
     * 船の施設レベルコンプリートのテストです
     */

    IEnumerator TestMethod() {
        TestNetWorkAccessor testNetWorkAccessor = gameObject.AddComponent<TestNetWorkAccessor>();
        while (!(TestNetWorkAccessor.ReadyToTest))
        {
            yield return new WaitForSeconds(0.2f); ;
        }

        yield return new WaitForSeconds(1f);

        // ログインボーナス演出を飛ばす
        ButtonClickUtil.OnClickLoginBonusWindowBackButton();

        yield return new WaitForSeconds(1f);
        ButtonClickUtil.OnClickInfoWindowBackButton();

        
        //ShipObjectのDataを取得
        SvShipAllData ship_all_data = null;

        // Takes the first ship that has at least one facility; dictionary order decides which.
        foreach (KeyValuePair<long, SvShipAllData> pair in UserDataManager.Ships)
        {
            if (pair.Value != null && pair.Value.objdata.Length > 0)
            {
                ship_all_data = pair.Value;
                break;
            }
        }

        m_ship_obj_data = ship_all_data.objdata[0];

        //ShipObject 建造開始

        ConnectBase m_Connector = new ConnectBase();
        m_Connector.Request(GameUpgradeUserShipObjRequest.Create(m_ship_obj_data.user_ship_obj_id), CallBack, false, true, null, null);
        while (!m_Done)
        {
            yield return null;
        }

        // Waits for the build duration computed in CallBack: both values are milliseconds since
        // TimeUtil.GetDateTime(0), so a 30 s build gives 30000 / 1000 = 30 s.
        yield return new WaitForSeconds((float)((m_ship_obj_data.last_build_end_time - start_time) / 1000f));
        m_Done = false;
        m_Connector.Request(GameGetUserShipRequest.Create("", ship_all_data.key), CallBackGetUserShipOne, false, true, null, null);

        while (!m_Done)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        // 終了処理

        test_finish = true;

    }

    void CallBackGetUserShipOne(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameGetUserShipResponse responseData = response as GameGetUserShipResponse;
            if (responseData.ships.Length > 0)
            {
                foreach (SvShipObjectOne obj_data in responseData.ships[0].objdata)
                {
                    // Only the upgraded facility is checked; it must be exactly one level above
                    // the level held in m_ship_obj_data.
                    if(obj_data.user_ship_obj_id == m_ship_obj_data.user_ship_obj_id && obj_data.level != (m_ship_obj_data.level + 1))
                    {
                        test_result = false;
                    }
                }
            }
            m_Done = true;
        }
    }

    void CallBack(bool success, ServerWebResponse response)
    {
        m_Done = true;
        // Records the time the request completed as milliseconds since TimeUtil.GetDateTime(0),
        // the same base used for last_build_end_time below.
        var tmpTimeSpan = TimeUtil.Now - TimeUtil.GetDateTime(0);
        start_time = (long)tmpTimeSpan.TotalMilliseconds;

        // The next level's build time, in seconds, comes from base data, so the expected end is
        // computed locally rather than read from the response.
        SvShipObjectLevelData data = BaseDataManager.GetSvShipObjectLevelData(m_ship_obj_data.obj_id, m_ship_obj_data.level + 1);
        int time = data.time;
        DateTime endDateTime = TimeUtil.Now.AddSeconds(time);
        var tmpTimeSpan1 = endDateTime - TimeUtil.GetDateTime(0);
        m_ship_obj_data.last_build_end_time = (long)tmpTimeSpan1.TotalMilliseconds;
    }
}
