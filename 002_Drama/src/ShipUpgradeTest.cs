/*
 * Sends one ship upgrade request for the first non-null ship and fails the test if the reply lacks
 * a valid ship key or build start and end times. TestMethod waits for the network accessor, sends
 * the request and waits on m_Done, which CallBack sets; Update then asserts TEST_SUCCESS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipUpgradeTest : MonoBehaviour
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
        while (!m_Done){
            yield return null;
        }

        test_finish = true;

    }

    void CallBack(bool success, ServerWebResponse response)
    {
        // m_Done is set before the checks, so the coroutine finishes whatever they find.
        m_Done = true;
        // Every check targets the first returned ship: it must exist and have a positive key,
        // build start time and build end time.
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
                if (responseData.ships[0].level != m_ship_all_data.level + 1)
                {
                    TEST_SUCCESS = false;
                }
            }
            m_Done = true;
        }
    }


}
