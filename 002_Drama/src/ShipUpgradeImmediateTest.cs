/*
 * Starts a ship upgrade and then completes it immediately, checking that the ship is no longer
 * building and has the expected level. TestMethod sends the upgrade, which CallBack validates, and
 * refetches the ship into m_ship_all_data. If the ship is building, it sends the immediate-build
 * request, whose result CallBackImmediateBuild checks. m_Done links each request to its callback;
 * TEST_SUCCESS gathers failures for Update to assert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipUpgradeImmediateTest : MonoBehaviour
{

    bool test_finish = false;

    float end_time = 0;
    long start_time = 0;

    bool m_Done = false;

    SvShipObjectOne m_ship_obj_data = null;
    SvShipAllData m_ship_all_data;

    bool TEST_SUCCESS = true;
    // Use this for initialization
    void Start()
    {
        StartCoroutine("TestMethod");
    }

    // Update is called once per frame
    void Update()
    {
        if (test_finish)
        {
            // check on main thread.
            Debug.Log("TEST FINISH!");

            IntegrationTest.Assert(gameObject, TEST_SUCCESS, "テスト失敗");
        }
    }

    IEnumerator TestMethod()
    {
        while (!TestNetWorkAccessor.ReadyToTest)
        {
            yield return new WaitForSeconds(0.2f);
        }

        //shipの取得(船は増えないからShipsLoaded見ても取れない、ShippyardのSequenceも見れないのでは)
        m_ship_all_data = null;
        // Dictionary order decides which ship is used.
        foreach (KeyValuePair<long, SvShipAllData> pair in UserDataManager.Ships)
        {
            SvShipAllData data = pair.Value;
            if (data != null)
            {
                m_ship_all_data = data;
                break;
            }
        }

        ConnectBase m_Connector = new ConnectBase();
        m_Connector.Request(GameUpgradeUserShipRequest.Create(m_ship_all_data.key,0,0,1), CallBack, false, false, null, null);
        while (!m_Done)
        {
            yield return null;
        }

        m_Done = false;
        m_Connector.Request(GameGetUserShipRequest.Create("", m_ship_all_data.key), CallBackGetUserShipOne, false, false, null, null);

        while (!m_Done)
        {
            yield return null;
        }

        if (m_ship_all_data.is_building == 1)
        {
            //ここでtime指定した場合は引数変える
            m_Done = false;
            m_Connector.Request(GameImmediateBuildUserShipRequest.Create(m_ship_all_data.key, 1, 0, 0), CallBackImmediateBuild, false, false, null, null);
        }

        // If no immediate build was sent, m_Done is still true from the fetch and this wait ends
        // at once.
        while (!m_Done)
        {
            yield return null;
        }

        test_finish = true;

        //終了
    }

    void CallBackImmediateBuild(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameImmediateBuildUserShipResponse data = response as GameImmediateBuildUserShipResponse;
            // After an immediate build the ship must be out of the building state, with a level
            // equal to the refetched ship's level.
            if (data.ships[0].is_building == 1)
            {
                TEST_SUCCESS = false;
            }
            if (data.ships[0].level != m_ship_all_data.level)
            {
                TEST_SUCCESS = false;
            }
            m_Done = true;
        }
    }

    void CallBack(bool success, ServerWebResponse response)
    {
        // m_Done is set before the checks, so the coroutine resumes whatever they find.
        m_Done = true;
        GameUpgradeUserShipResponse responseData = response as GameUpgradeUserShipResponse;
        //失敗してないか、時刻が変にならないか
        if ((responseData.ships[0] == null) ||
            (responseData.ships[0].key <= 0 || responseData.ships[0].last_build_start_time <= 0 || responseData.ships[0].last_build_end_time <= 0))
        {
            TEST_SUCCESS = false;
        }
    }

    void CallBackGetUserShipOne(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameGetUserShipResponse responseData = response as GameGetUserShipResponse;
            if (responseData.ships.Length > 0 && responseData.ships[0] != null)
            {
                // Replaces m_ship_all_data with the server's copy, so the is_building test and the
                // level comparison in CallBackImmediateBuild use the state after the upgrade
                // request.
                m_ship_all_data = responseData.ships[0];
            }
            m_Done = true;
        }
    }
}
