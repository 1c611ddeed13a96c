/*
 * Drives a crew-sell flow through the UI as an integration test. A coroutine started in Start
 * waits for the test network accessor, closes the startup windows, adds seven crews, opens the
 * crew settings window, multi-selects the first three listed crews and sells them, confirming
 * twice. Fixed waits between clicks give the UI time to settle. The crew list is then checked for
 * the expected count and for the absence of the sold IDs, and setting test_finish lets Update
 * report the final assertion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CrewSellTest : MonoBehaviour {
    bool test_finish;
    float end_time;
    long start_time;
    SvShipObjectOne m_ship_obj_data;
    SvShipAllData m_ship_all_data;

    bool TEST_SUCCESS = true;

    void Start() {
        StartCoroutine("TestMethod");
    }

    void Update() {
        if (test_finish) {
            Debug.Log("TEST FINISH!");
            IntegrationTest.Assert(this.gameObject, TEST_SUCCESS, "テスト失敗");
        }
    }

    IEnumerator TestMethod()
    {
        gameObject.AddComponent<TestNetWorkAccessor>();

        while(!TestNetWorkAccessor.ReadyToTest)
        {
            yield return new WaitForSeconds(0.2f);
        }

        ButtonClickUtil.OnClickLoginBonusWindowBackButton();
        yield return new WaitForSeconds(1.0f);

        ButtonClickUtil.OnClickInfoWindowBackButton();
        yield return new WaitForSeconds(1.0f);

        TestUserDataAddtionUtil add_util = gameObject.AddComponent<TestUserDataAddtionUtil>();

        int[] crew_ids = {
            1, 2, 3, 4, 5, 6, 7    
        };

        add_util.AddUserDaraCrew(crew_ids);

        // AddUserDaraCrew finishes asynchronously, so isDone is polled every frame to make sure
        // the crews exist before the crew list is built.
        while(!add_util.isDone)
        {
            yield return null;
        }

        ButtonClickUtil.OnClickSim2Yadoya();
        yield return new WaitForSeconds(1.0f);

        SimMain.GetSimMain().GetSimUI.m_hero_list_new.HeroInfo.Attachment.CrewSlot.eventSlotClicked();

        yield return new WaitForSeconds(1.0f);

        CrewSettingCrewPart crew_part = CrewSettingWindow.Instance.CrewPart;

        CrewSellPart sell_part = crew_part.SellPart;

        CrewSettingCrewList crew_list = crew_part.CrewList;

        GameObject button = sell_part.MultiSelectButton;

        UIEventListener.Get(button).onClick(button);

        yield return new WaitForSeconds(2.0f);

        // Snapshot of the icons taken before selling. It needs at least three entries, and the
        // sold IDs are read from it so they can still be looked up after the list refreshes.
        CrewSettingCrewList.CrewListIcon[] icons = crew_list.Crews.ToArray();

        int sell_crew_num = 3;
        long[] sell_crew_ids = new long[sell_crew_num];

        for (int i = 0; i < sell_crew_num; i++)
        {
            icons[i].eventClicked(icons[i]);
            sell_crew_ids[i] = icons[i].UserData.user_crew_id;
            yield return new WaitForSeconds(0.5f);
        }

        // Computed from the snapshot: for example, 10 icons before selling means 7 are expected
        // afterwards.
        int expected_crew_list_length = icons.Length - sell_crew_num;

        yield return new WaitForSeconds(2.0f);

        UIEventListener.Get(sell_part.SellButton).onClick(sell_part.SellButton);

        yield return new WaitForSeconds(1.0f);

        // Two OK presses close the two dialogs that follow the sell button; the longer wait gives
        // the second dialog time to appear.
        ButtonClickUtil.OnClickConfirmDialogOK();

        yield return new WaitForSeconds(3.0f);

        ButtonClickUtil.OnClickConfirmDialogOK();

        yield return new WaitForSeconds(2.0f);

        IntegrationTest.Assert(gameObject, crew_list.Crews.Count == expected_crew_list_length,
                               "売却後の子分数が期待値と異なります");

        IntegrationTest.Assert(gameObject, IsNotContainSoldCrew(sell_crew_ids), "売られたはずの子分がいます");

        test_finish = true;
    }

    /// <summary>
    /// Rereads the list from the current window instance and returns false at the first crew whose
    /// user_crew_id matches a sold ID. An empty list or an empty ID array gives true.
    /// </summary>
    bool IsNotContainSoldCrew(long[] sold_crew_ids)
    {
        var current_crew_list = CrewSettingWindow.Instance.CrewPart.CrewList;

        foreach (var crew in current_crew_list.Crews.ToArray())
        {
            foreach (long sold_id in sold_crew_ids)
            {
                if (crew.UserData.user_crew_id == sold_id)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
