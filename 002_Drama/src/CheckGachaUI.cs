/*
 * Integration test for the gacha screen. TestMethod waits until the test network is ready, clicks
 * through to the gacha screen and fetches the gacha list from the server. It then checks each
 * server pack against the buttons, remaining-count label and term titles of the premium and free
 * contents. After adding gems it draws the welcome gacha twice, checking the welcome buttons and
 * the content order. Every check ANDs into test_result, and Update reports pass or fail to
 * IntegrationTest once test_finish is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GachaIntegrationTest;

public class CheckGachaUI : MonoBehaviour
{
    /// <summary>
    /// Priority value that marks the welcome gacha pack. It is used both to click that content in
    /// ExecWelcomeGacha and to find its content after the first draw.
    /// </summary>
    private static class Priority
    {
        public const int WELOCOM = 100;
    }

    /// <summary>
    /// Amount passed to TestUserDataUpdateUtil.AddGem before the welcome gacha draws.
    /// </summary>
    private const int ADD_GEM = 100000;

    /// <summary>
    /// Set as the last step of TestMethod; Update polls it every frame.
    /// </summary>
    private bool test_finish = false;

    /// <summary>
    /// Serialized so the inspector can choose the button for the first draw. MULTI_10 makes the
    /// first draw expect 10 heroes; any other choice expects 1.
    /// </summary>
    [SerializeField]
    private ButtonClickUtil.GachaBtnType welcom_gacha_first_click_btn = ButtonClickUtil.GachaBtnType.MULTI_01;

    /// <summary>
    /// Starts true and is only ANDed or set to false, so one failing check fails the whole test.
    /// </summary>
    private bool test_result = true;

    private ConnectBase m_connect = new ConnectBase();

    void Start()
    {
        // Started by name so that Update can stop it with StopCoroutine("TestMethod").
        StartCoroutine("TestMethod");
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    void Update()
    {
        // Once the flag is set, each frame logs and reports the outcome to IntegrationTest based
        // on test_result.
        if (test_finish)
        {
            Debug.Log("TEST FINISH!");
            StopCoroutine("TestMethod");
            if (test_result)
            {
                IntegrationTest.Pass(gameObject);
            }
            else
            {
                IntegrationTest.Fail(gameObject);
            }
        }
    }

    private System.Collections.IEnumerator TestMethod()
    {
        // Adding the component starts the test network setup. The static ReadyToTest flag is
        // polled every 0.2 seconds before any click is made.
        TestNetWorkAccessor net_work_accssor = gameObject.AddComponent<TestNetWorkAccessor>();
        while (!TestNetWorkAccessor.ReadyToTest)
        {
            yield return new WaitForSeconds(0.2f);
        }
        // Fixed waits give the UI time to settle after each step before the next click.
        yield return new WaitForSeconds(2);

        ButtonClickUtil.OnClickInfoWindowBackButton();
        yield return new WaitForSeconds(2);

        ButtonClickUtil.OnClickSim2Sakaba();
        yield return new WaitForSeconds(2);

        // Polls isDone every frame. GetGachaList throws in its callback on failure, so this loop
        // only ends after a successful response.
        GetGachaList get_gacha_list = new GetGachaList(m_connect);
        get_gacha_list.Request();
        while (!get_gacha_list.isDone)
        {
            yield return null;
        }

        // The server packs are the expected values for every UI check that follows.
        GameGachaResponse response = get_gacha_list.response as GameGachaResponse;
        SvGachaPack[] packs = response.packs;

        // Both pages are checked before any gems are added or any gacha is drawn.
        CheckPremiumGachaUI(packs);
        CheckFreeGachaUI(packs);

        TestUserDataUpdateUtil user_data_upd_util = gameObject.AddComponent<TestUserDataUpdateUtil>();
        user_data_upd_util.AddGem(ADD_GEM);
        while (!user_data_upd_util.isDone)
        {
            yield return null;
        }

        // Worked example: with MULTI_10 the first draw handles 10 hero screens and the second draw
        // 1; with MULTI_01 the first handles 1 and the second 10.
        int first_exec_gacha_hero_cnt = (welcom_gacha_first_click_btn == ButtonClickUtil.GachaBtnType.MULTI_10) ? 10 : 1;
        int second_exec_gacha_hero_cnt = (welcom_gacha_first_click_btn == ButtonClickUtil.GachaBtnType.MULTI_10) ? 1 : 10;

        // 最初のガチャを引く
        yield return StartCoroutine(ExecWelcomeGacha(welcom_gacha_first_click_btn, first_exec_gacha_hero_cnt));

        // ウェルカムガチャコンテンツの存在チェックを行う
        GachaMain gacha_main = SingletonBase<SceneObject>.Instance as GachaMain;
        GachaUI gacha_ui = gacha_main.m_ui_main;
        // Reads the m_gacha_premium field of GachaUI by name through TestUtil.GetValue. The same
        // lookup is repeated in CheckPremiumGachaUI and CheckContentsOrder.
        GachaPage_Premium premium = (GachaPage_Premium)TestUtil.GetValue<GachaUI>(gacha_ui, "m_gacha_premium");
        GachaContent_Rare[] contents = premium.GetComponentsInChildren<GachaContent_Rare>();
        GachaContent_Rare welcome_content = null;
        // Scans every pack of every content. A content linked to any pack with the welcome
        // priority is kept; if several match, the last one wins, and if none match it stays null.
        foreach (GachaContent_Rare content in contents)
        {
            foreach (SvGachaPack pack in content.GachaPack)
            {
                if (pack.priority == Priority.WELOCOM)
                {
                    welcome_content = content;
                }
            }
        }

        // After the first draw the welcome content must show only its ticket button, with the 1
        // and 10 buttons hidden.
        bool btn_check_ok = true;
        btn_check_ok &= !welcome_content.m_button_1.m_button.gameObject.activeSelf;
        btn_check_ok &= !welcome_content.m_button_10.m_button.gameObject.activeSelf;
        btn_check_ok &= welcome_content.m_button_ticket.m_button.gameObject.activeSelf == true;
        if (btn_check_ok == false)
        {
            Debug.LogError("ウェルカムガチャを引いた後のボタン数が正しくありません");
        }
        test_result &= btn_check_ok;

        // The order is checked after each draw, because drawing can change which contents are
        // shown.
        test_result &= CheckContentsOrder();

        // 2回目のガチャを引く
        yield return StartCoroutine(ExecWelcomeGacha(ButtonClickUtil.GachaBtnType.SINGLE, second_exec_gacha_hero_cnt));

        // ウェルカムガチャが非表示になっている事を確認する
        test_result &= welcome_content == null;

        test_result &= CheckContentsOrder();

        test_finish = true;
    }

    // ウェルカム
    private System.Collections.IEnumerator ExecWelcomeGacha(ButtonClickUtil.GachaBtnType btn_type, int hero_cnt)
    {
        // Clicks the welcome content's button of the given type, confirms the dialog and skips the
        // drama. Then, for each hero, it waits 5 seconds, sends OnClick to the
        // "hero_get_direction" UI object and closes the full window.
        ButtonClickUtil.OnClickGachaRareMulti(Priority.WELOCOM, btn_type);
        yield return new WaitForSeconds(2);

        ButtonClickUtil.OnClickConfirmDialogOK();
        yield return new WaitForSeconds(2);

        ButtonClickUtil.OnClickDramaSkip();

        // hero_cnt must match the number of hero screens the draw produces, or later clicks land
        // on the wrong screen.
        for (int i = 0; i < hero_cnt; i++)
        {
            yield return new WaitForSeconds(5);
            UIManager.GetUIObject("hero_get_direction").SendMessage("OnClick");
            yield return new WaitForSeconds(2);
            ButtonClickUtil.OnClickFullWindowClose();
        }
        yield return new WaitForSeconds(2);
    }

    private void CheckPremiumGachaUI(SvGachaPack[] packs)
    {
        GachaMain gacha_main = SingletonBase<SceneObject>.Instance as GachaMain;
        GachaUI gacha_ui = gacha_main.m_ui_main;
        GachaPage_Premium premium = (GachaPage_Premium)TestUtil.GetValue<GachaUI>(gacha_ui, "m_gacha_premium");
        // Only GachaContent_Rare is collected from the premium page.
        GachaContent_Rare[] rare_contents = premium.GetComponentsInChildren<GachaContent_Rare>();

        CheckGachaContent_Rare(packs, rare_contents);
    }

    private void CheckFreeGachaUI(SvGachaPack[] packs)
    {
        GachaMain gacha_main = SingletonBase<SceneObject>.Instance as GachaMain;
        GachaUI gacha_ui = gacha_main.m_ui_main;
        GachaPage_Free free = (GachaPage_Free)TestUtil.GetValue<GachaUI>(gacha_ui, "m_gacha_free");
        GachaContent_Rare[] rare_contents = free.GetComponentsInChildren<GachaContent_Rare>();
        // The free page holds both rare and free contents, and each kind is checked against all
        // packs.
        GachaContent_Free[] free_contents = free.GetComponentsInChildren<GachaContent_Free>();

        CheckGachaContent_Rare(packs, rare_contents);
        CheckGachaContent_Free(packs, free_contents);
    }

    private void CheckGachaContent_Rare(SvGachaPack[] packs, GachaContent_Rare[] contents)
    {
        foreach (SvGachaPack pack in packs)
        {
            int gacha_id = pack.id;

            int group_id = pack.group_gacha_id;
            // Packs with a positive group_gacha_id are skipped here. They are only counted, by
            // CheckActiveButtonCount and CheckRemainGachaCount, for the pack whose id they name.
            if (group_id > 0)
            {
                continue;
            }

            // A pack linked to several contents is checked in each of them, and every failing
            // check logs its own error.
            foreach (GachaContent_Rare content in contents)
            {
                // コンテンツとガチャパックが紐付いているか
                if (content.GachaPack.Exists(item => item.id == gacha_id))
                {
                    // All three checks run even when an earlier one fails, so one pack can log up
                    // to three errors.
                    if (CheckActiveButtonCount(gacha_id, content, packs) == false)
                    {
                        test_result = false;
                        string message = string.Format("gacha_id:{0} name:{1}のボタンが正しくありません.",
                            gacha_id, pack.name);
                        Debug.LogError(message);
                    }
                    if (CheckRemainGachaCount(gacha_id, pack.message, content, packs) == false)
                    {
                        test_result = false;
                        string message = string.Format("gacha_id:{0} name:{1} message:{2}のメッセージが一致しません.",
                            gacha_id, pack.name, pack.message);
                        Debug.LogError(message);
                    }
                    if (CheckTerm(pack, content.m_title, content.m_title_2, content.m_title_2_term) == false)
                    {
                        test_result = false;
                        string message = string.Format("gacha_id:{0} name:{1} message:{2}の期間が一致しまません.",
                            gacha_id, pack.name, pack.term_message);
                        Debug.LogError(message);
                    }
                }
            }
        }
    }

    private void CheckGachaContent_Free(SvGachaPack[] packs, GachaContent_Free[] contents)
    {
        foreach (SvGachaPack pack in packs)
        {
            int gacha_id = pack.id;

            int group_id = pack.group_gacha_id;
            if (group_id > 0)
            {
                continue;
            }

            foreach (GachaContent_Free content in contents)
            {
                // コンテンツとガチャパックが紐付いているか
                if (content.GachaPack.Exists(item => item.id == gacha_id))
                {
                    // Same three checks as the rare path, using the GachaContent_Free overloads.
                    if (CheckActiveButtonCount(gacha_id, content, packs) == false)
                    {
                        test_result = false;
                        string message = string.Format("gacha_id:{0} name:{1}のボタンが正しくありません.",
                            gacha_id, pack.name);
                        Debug.LogError(message);
                    }
                    if (CheckRemainGachaCount(gacha_id, pack.message, content, packs) == false)
                    {
                        test_result = false;
                        string message = string.Format("gacha_id:{0} name:{1} message:{2}のメッセージが一致しません.",
                            gacha_id, pack.name, pack.message);
                        Debug.LogError(message);
                    }
                    if (CheckTerm(pack, content.m_title, content.m_title_2, content.m_title_2_term) == false)
                    {
                        test_result = false;
                        string message = string.Format("gacha_id:{0} name:{1} message:{2}の期間が一致しまません.",
                            gacha_id, pack.name, pack.term_message);
                        Debug.LogError(message);
                    }
                }
            }
        }
    }

    // アクティブなボタン数を調べるメソッド(guroupがあったときのチェック)
    private bool CheckActiveButtonCount(int id, GachaContent_Rare content, SvGachaPack[] packs)
    {
        bool active = true;

        bool result = true;
        // group_cnt counts packs that name this id as their group. Example: pack 5 with two packs
        // whose group_gacha_id is 5 gives 2, so the 1 and 10 buttons must be shown and the ticket
        // button hidden. With 0, only the ticket button may show.
        int group_cnt = packs.Where(item => item.group_gacha_id == id).Count();
        if (group_cnt > 0)
        {
            result &= content.m_button_1.m_button.gameObject.activeSelf == active;
            result &= content.m_button_10.m_button.gameObject.activeSelf == active;
            result &= content.m_button_ticket.m_button.gameObject.activeSelf == false;
        }
        else
        {
            result &= content.m_button_1.m_button.gameObject.activeSelf == false;
            result &= content.m_button_10.m_button.gameObject.activeSelf == false;
            result &= content.m_button_ticket.m_button.gameObject.activeSelf == active;
        }

        return result;
    }

    // アクティブなボタン数を調べるメソッド(renewalFree)
    private bool CheckActiveButtonCount(int id, GachaContent_Free content, SvGachaPack[] packs)
    {
        bool active = true;

        bool result = true;
        // Same rule as the rare overload, with the single button in place of the ticket button.
        int group_cnt = packs.Where(item => item.group_gacha_id == id).Count();
        if (group_cnt > 0)
        {
            result &= content.m_button_1.m_button.gameObject.activeSelf == active;
            result &= content.m_button_10.m_button.gameObject.activeSelf == active;
            result &= content.m_button_single.m_button.gameObject.activeSelf == false;
        }
        else
        {
            result &= content.m_button_1.m_button.gameObject.activeSelf == false;
            result &= content.m_button_10.m_button.gameObject.activeSelf == false;
            result &= content.m_button_single.m_button.gameObject.activeSelf == active;
        }

        return result;
    }

    // 残り枚数のメッセージをチェックするメソッド
    private bool CheckRemainGachaCount(int id, string message, GachaContent_Rare content, SvGachaPack[] packs)
    {
        bool result = true;

        // For a grouped pack or an empty message, the label must be empty or null. Otherwise the
        // label text must equal the pack message exactly.
        int group_cnt = packs.Where(item => item.group_gacha_id == id).Count();
        if (group_cnt > 0 || string.IsNullOrEmpty(message))
        {
            // あまり検証内容が思いつかないため、空の場合はメソッドが呼ばれていなければ通す
            result = string.IsNullOrEmpty(content.m_ticket_possess.text);
        }
        else
        {
            result = (message == content.m_ticket_possess.text);
        }

        return result;
    }

    // 残り枚数のメッセージをチェックするメソッド(renewalFree)
    private bool CheckRemainGachaCount(int id, string message, GachaContent_Free content, SvGachaPack[] packs)
    {
        // ラベルがないので、仕様変更があるまでスキップ
        bool result = true;

        return result;
    }

    // 期間をチェックするメソッド
    private bool CheckTerm(SvGachaPack pack, UILabel title, UILabel title_2, UILabel title_2_term)
    {
        // Empty or null term_message: only the plain title may be active. Otherwise the plain
        // title must be hidden, and the second title and term label must be active with the pack
        // name and the term text.
        bool active = true;
        string term_message = pack.term_message;

        bool result = true;
        if (string.IsNullOrEmpty(term_message))
        {
            result &= title.gameObject.activeSelf == active;
            result &= title_2.gameObject.activeSelf == false;
            result &= title_2_term.gameObject.activeSelf == false;
        }
        else
        {
            result &= title.gameObject.activeSelf == false;
            result &= title_2.gameObject.activeSelf == active;
            result &= title_2_term.gameObject.activeSelf == active;
            result &= title_2.text == pack.name;
            result &= title_2_term.text == term_message;
        }

        return result;
    }

    // コンテンツが正しい順序で表示されているかのチェック
    private bool CheckContentsOrder()
    {
        GachaMain gacha_main = SingletonBase<SceneObject>.Instance as GachaMain;
        GachaUI gacha_ui = gacha_main.m_ui_main;
        GachaPage_Premium premium = (GachaPage_Premium)TestUtil.GetValue<GachaUI>(gacha_ui, "m_gacha_premium");
        GachaContent_Rare[] contents = premium.GetComponentsInChildren<GachaContent_Rare>();

        // チェックを楽にするために、priorityの小さい順に並んでいるものを用意する
        GachaContent_Rare[] temp_contents_priority = contents.OrderBy(content => content.GachaPack[0].priority).ToArray();
        // 配置順序順に並んでいるものを用意する
        GachaContent_Rare[] temp_contents_siblingIndex = contents.OrderBy(content => content.transform.GetSiblingIndex()).ToArray();

        // チェック
        for (int i = 0; i < temp_contents_priority.Length; i++)
        {
            // The two sorted arrays must hold the same object at every position, meaning the
            // on-screen order is ascending priority. The first mismatch logs and returns false; an
            // empty page returns true.
            if (temp_contents_priority[i] != temp_contents_siblingIndex[i])
            {
                Debug.LogError("コンテンツの並び順が正しくありません");
                return false;
            }
        }
        return true;
    }
}
