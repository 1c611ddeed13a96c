/*
 * Starts a ship upgrade, cancels it, and checks that the ship matches its state before the
 * upgrade. TestMethod takes the first non-null ship as the before snapshot and sends the upgrade,
 * which CallBack checks. It then fetches the ship to see whether it is building, sends a cancel if
 * so, fetches the ship again and compares it with TestUtil.FieldEqual. m_Done pairs each request
 * with its callback; TEST_SUCCESS collects failed checks, and Update asserts it once test_finish
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipUpgradeCancelTest : MonoBehaviour
{

    bool test_finish = false;

    float end_time = 0;
    long start_time = 0;

    bool m_Done = false;

    SvShipObjectOne m_ship_obj_data = null;
    SvShipAllData m_ship_all_data;
    SvShipAllData m_response_ship_data;
    SvShipAllData m_before_data;
    SvShipAllData m_after_data;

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
        m_before_data = null;
        // Dictionary order decides which ship is used.
        foreach (KeyValuePair<long, SvShipAllData> pair in UserDataManager.Ships)
        {
            SvShipAllData data = pair.Value;
            if (data != null)
            {
                m_before_data = data;
                break;
            }
        }

        ConnectBase m_Connector = new ConnectBase();
        m_Connector.Request(GameUpgradeUserShipRequest.Create(m_before_data.key, 0, 0,1), CallBack, false, false, null, null);
        while (!m_Done)
        {
            yield return null;
        }

        m_Done = false;
        m_Connector.Request(GameGetUserShipRequest.Create("", m_before_data.key), CallBackGetUserShipOne, false, false, null, null);

        while (!m_Done)
        {
            yield return null;
        }

        // A cancel is sent only for a ship still building; the cancel request has no callback, so
        // its result is not examined.
        if (m_response_ship_data.is_building == 1)
        {
            //ここでtime指定した場合は引数変える
            m_Done = false;
            // Clearing m_Done before this makes the wait after the final fetch block until
            // CallBackGetUserShipAfter answers; without a cancel, m_Done is still true from the
            // previous fetch.
            m_Connector.Request(GameCancelUserShipRequest.Create(m_response_ship_data.key, 0, 0), null, false, false, null, null);
        }

        // Gives the cancel time to take effect on the server before the ship is read again.
        yield return new WaitForSeconds(2f);

        m_Connector.Request(GameGetUserShipRequest.Create("", m_response_ship_data.key), CallBackGetUserShipAfter, false, false, null, null);

        while (!m_Done)
        {
            yield return null;
        }

        // Fields excluded from the comparison; every other field of the ship after the cancel must
        // equal the before snapshot.
        string[] argument = { "soldiers", "objdata", "last_build_start_time","last_build_end_time" };
        if (!TestUtil.FieldEqual<SvShipAllData>(m_after_data, m_before_data, argument))
        {
            TEST_SUCCESS = false;
            Debug.Log("ShipUpgradeCancel failed");
            
        }
        test_finish = true;

        //終了
    }

    /// <summary>
    /// Flags a failure when the first returned ship is missing or has a non-positive key, build
    /// start time or build end time.
    /// </summary>
    void CallBack(bool success, ServerWebResponse response)
    {
        m_Done = true;
        GameUpgradeUserShipResponse responseData = response as GameUpgradeUserShipResponse;
        //失敗してないか、時刻が変にならないか
        if ((responseData.ships[0] == null) ||
            (responseData.ships[0].key <= 0 || responseData.ships[0].last_build_start_time <= 0 || responseData.ships[0].last_build_end_time <= 0))
        {
            TEST_SUCCESS = false;
            Debug.Log("ShipUpgrade failed");
            
        }
    }

    /// <summary>
    /// Stores the first returned ship; m_Done is set only when the request succeeds.
    /// </summary>
    void CallBackGetUserShipOne(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameGetUserShipResponse responseData = response as GameGetUserShipResponse;
            if (responseData.ships.Length > 0 && responseData.ships[0] != null)
            {
                m_response_ship_data = responseData.ships[0];
            }
            m_Done = true;
        }
    }

    void CallBackGetUserShipAfter(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameGetUserShipResponse responseData = response as GameGetUserShipResponse;
            if (responseData.ships.Length > 0 && responseData.ships[0] != null)
            {
                m_after_data = responseData.ships[0];
            }
            m_Done = true;
        }
    }


}
