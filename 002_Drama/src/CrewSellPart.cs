/*
 * Runs a crew-list sell panel with two modes: Set, for normal browsing, and Sell, for picking
 * several crews to sell. Setup must run before any mode change, because both mode handlers and the
 * count check read the crew part it stores. A sale moves through a chain of steps. The sell button
 * collects the selected ids, then a price confirmation dialog opens, then a second dialog if any
 * crew is high rarity. After that comes the server request, analytics tracking, and finally a
 * completion dialog that deletes the sold crews locally and rebuilds the list. Each selection
 * change calls SelectCrewIcon, which refreshes the count label, the sell button state and the info
 * dialog.
 */
using UnityEngine;

public class CrewSellPart : MonoBehaviour
{
    #region Enum

    public enum SelectMode
    {
        Set,
        Sell
    }

    #endregion Enum

    #region Fields

    [SerializeField]
    private UIEventListener m_select_button;

    [SerializeField]
    private UIEventListener m_auto_select_button;

    [SerializeField]
    private UIButton m_clear_button;

    [SerializeField]
    private UIButton m_sell_button;

    [SerializeField]
    private UILabel m_sell_title_label;

    [SerializeField]
    private UILabel m_select_label;

    [SerializeField]
    private UILabel m_auto_select_label;

    [SerializeField]
    private UILabel m_clear_label;

    [SerializeField]
    private UILabel m_sell_label;

    [SerializeField]
    private GameObject m_select_crew_count_root;

    [SerializeField]
    private UILabel m_select_crew_count_label;

    [SerializeField]
    private GameObject m_gray_obj;

    [SerializeField]
    private UILabel m_gray_label;
    /// <summary>
    /// Holds the last mode passed to ChangeMode.
    /// </summary>
    public SelectMode m_select_mode;
    /// <summary>
    /// Assigned only by Setup; before that, ChangeMode would fail on the first CrewList access.
    /// </summary>
    private CrewSettingCrewPart m_crew_part;
    /// <summary>
    /// A single connector instance is reused for every sell request.
    /// </summary>
    private ConnectBase m_Connector = new ConnectBase();
    /// <summary>
    /// Rarity threshold: crews at or above it trigger the extra high-rarity dialog and are skipped
    /// by auto-select; for example, rarity 2 qualifies for auto-select and rarity 3 does not.
    /// </summary>
    private int limit_rarity = 3;

    #endregion Fields

    #region Properties

    public GameObject MultiSelectButton
    {
        get { return this.m_select_button.gameObject; }
    }

    public GameObject AutoSelectButton
    {
        get { return this.m_auto_select_button.gameObject; }
    }

    public GameObject SellButton
    {
        get { return this.m_sell_button.gameObject; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The select and auto-select fields are listeners already, while clear and sell are buttons,
    /// so their listeners are fetched through UIEventListener.Get.
    /// </summary>
    private void Awake()
    {
        m_sell_title_label.text = Localization.Get("CREW_SELL_TITLE");
        m_select_label.text = Localization.Get("CREW_SELL_MULTI_SELL");
        m_auto_select_label.text = Localization.Get("CREW_SELL_AUTO_SELECT");
        m_clear_label.text = Localization.Get("CREW_SELL_CLEAR");
        m_sell_label.text = Localization.Get("CREW_SELL_DISMISSAL");

        m_select_button.onClick = OnMultiSellButton;

        m_auto_select_button.onClick = OnAutoSelectButton;

        UIEventListener.Get(m_clear_button.gameObject).onClick = OnClearButton;

        UIEventListener.Get(m_sell_button.gameObject).onClick = OnSellButton;
    }

    /// <summary>
    /// Starts in Set mode, which also closes the window's dialog.
    /// </summary>
    public void Setup(CrewSettingCrewPart crew_part)
    {
        m_crew_part = crew_part;
        ChangeMode(CrewSellPart.SelectMode.Set);
    }

    /// <summary>
    /// The mode is stored before the handler runs, so anything reading m_select_mode during the
    /// switch sees the new value.
    /// </summary>
    public void ChangeMode(SelectMode mode)
    {
        m_select_mode = mode;

        switch (mode)
        {
            case SelectMode.Set:
                SetDefault();
                break;

            case SelectMode.Sell:
                SetMultiSell();
                break;
        }
    }

    /// <summary>
    /// Reverses SetMultiSell: hides the overlay, shows the entry buttons, hides clear and sell, and
    /// passes false where Sell mode passes true.
    /// </summary>
    private void SetDefault()
    {
        m_gray_obj.SetActive(false);

        m_select_button.gameObject.SetActive(true);
        m_auto_select_button.gameObject.SetActive(true);
        m_clear_button.gameObject.SetActive(false);
        m_sell_button.gameObject.SetActive(false);

        m_crew_part.CrewList.ChangeSelectMax(false);

        m_crew_part.SetSelectFrame(false);

        m_select_crew_count_root.SetActive(false);

        CrewSettingWindow.Instance.Dialog.Close();
    }

    private void SetMultiSell()
    {
        // The gray overlay with its "can't select" text is shown only in Sell mode.
        m_gray_obj.SetActive(true);
        m_gray_label.text = Localization.Get("CREW_SELL_CANT_SELECT");

        m_select_button.gameObject.SetActive(false);
        m_auto_select_button.gameObject.SetActive(false);
        m_clear_button.gameObject.SetActive(true);
        m_sell_button.gameObject.SetActive(true);

        m_crew_part.CrewList.ChangeSelectMax(true);

        m_crew_part.SetSelectFrame(true);

        m_select_crew_count_root.SetActive(true);

        // Runs immediately so the label, the sell button and the info dialog match any selection
        // that already exists.
        CheckSelectCount();
    }

    /// <summary>
    /// The icon argument is unused; any selection change simply re-evaluates the whole selection.
    /// </summary>
    public void SelectCrewIcon(CrewIcon icon)
    {
        CheckSelectCount();
    }

    private void CheckSelectCount()
    {
        // The sell button is enabled only when at least one crew is selected.
        int select_count = m_crew_part.CrewList.SelectOpt.m_selected_crews.Count;
        if (select_count > 0)
        {
            m_sell_button.isEnabled = true;
        }
        else
        {
            m_sell_button.isEnabled = false;
        }

        string count_format = Localization.Get("CREW_SELL_SELECT_COUNT");
        int select_max = m_crew_part.CrewList.SelectOpt.m_select_max;
        // The format receives the selected count and the maximum, for example 2 and 10.
        m_select_crew_count_label.text = string.Format(count_format, select_count, select_max);

        // 下段表示用IDセット
        if (select_count > 0)
        {
            // Looks for the crew whose SelectedNum equals the selection count; with three
            // selected, that is the one numbered 3. If none matches, the id stays 0 and is still
            // passed to the dialog.
            long set_user_crew_id = 0;
            foreach (var crew in m_crew_part.CrewList.SelectOpt.m_selected_crews)
            {
                if (crew.SelectedNum == m_crew_part.CrewList.SelectOpt.m_selected_crews.Count)
                {
                    set_user_crew_id = crew.UserData.user_crew_id;
                    break;
                }
            }

            CrewSettingWindow.Instance.Dialog.OpenSellCrewInfo(set_user_crew_id);
        }
        else
        {
            CrewSettingWindow.Instance.Dialog.Close();
        }
    }

    /// <summary>
    /// Picks single or multi wording by array length; an empty array leaves the text empty but
    /// still opens the dialog. The price comes from CrewUtil.GetSellPrice over all the ids.
    /// </summary>
    public void SellConfirm(long[] user_crew_ids)
    {
        string text = string.Empty;
        if (user_crew_ids.Length == 1)
        {
            // 選択した艦装の売却価格を算出
            string format = Localization.Get("CREW_SELL_CONFIRM_TEXT");
            SvUserCrewData data = UserDataManager.Crews[user_crew_ids[0]];
            int sell_price = CrewUtil.GetSellPrice(user_crew_ids);
            text = string.Format(format, data.rarity, data.name, sell_price);
        }
        else if (user_crew_ids.Length > 1)
        {
            // 選択した艦装の売却価格を算出
            string format = Localization.Get("CREW_SELL_MULTI_SELL_CONFIRM_TEXT");
            int sell_price = CrewUtil.GetSellPrice(user_crew_ids);
            text = string.Format(format, user_crew_ids.Length, sell_price);
        }

        UIDialogData dialog_data = new UIDialogData(string.Empty, text, DialogBase.Type.Confirm, Localization.Get("CREW_SELL_DISMISSAL"), Localization.Get("CREW_SELL_DISMISSAL"));

        // Only a Confirm reply continues the sale; any other reply ends it, and the panel stays in
        // Sell mode.
        System.Action<WindowResponse.Reply> c = (rep) =>
        {
            switch (rep)
            {
                case WindowResponse.Reply.Confirm:
                    // 選択した艦装が高レア艦かチェック
                    ConfirmHighRare(user_crew_ids);
                    break;
            }
        };

        DialogBase dialog = DialogMessage.Open(dialog_data, null, c);

        // Restyles the dialog's confirm button with a different sprite.
        UIButton button = dialog.m_confirm.m_button_confirm.GetComponentInChildren<UIButton>();
        button.normalSprite = "common_button_05";
    }
    /// <summary>
    /// Ids missing from UserDataManager.Crews are skipped by the ContainsKey check. The first id at
    /// or above limit_rarity opens a second confirmation; otherwise the sale proceeds at once.
    /// </summary>
    private void ConfirmHighRare(long[] user_crew_ids)
    {
        // 選択した艦装が高レア艦かチェック
        bool isHighRare = false;
        foreach (long user_crew_id in user_crew_ids)
        {
            if (UserDataManager.Crews.ContainsKey(user_crew_id) && UserDataManager.Crews[user_crew_id].rarity >= limit_rarity)
            {
                isHighRare = true;
                break;
            }
        }

        if (isHighRare)
        {
            // 確認ダイアログ2を表示
            string rare_text = string.Empty;
            if (user_crew_ids.Length == 1)
            {
                rare_text = Localization.Get("CREW_SELL_CONFIRM_HIGH_RARE_TEXT");
            }
            else if (user_crew_ids.Length > 1)
            {
                rare_text = Localization.Get("CREW_SELL_MULTI_SELL_CONFIRM_HIGH_RARE_TEXT");
            }

            UIDialogData dialog_data = new UIDialogData(string.Empty, rare_text, DialogBase.Type.Confirm, Localization.Get("CREW_SELL_DISMISSAL"), Localization.Get("CREW_SELL_DISMISSAL"));

            System.Action<WindowResponse.Reply> c = (rep) =>
            {
                switch (rep)
                {
                    case WindowResponse.Reply.Confirm:
                        // 売却
                        SellCrew(user_crew_ids);
                        break;
                }
            };

            DialogBase dialog = DialogMessage.Open(dialog_data, null, c);

            UIButton button = dialog.m_confirm.m_button_confirm.GetComponentInChildren<UIButton>();
            button.normalSprite = "common_button_05";
        }
        else
        {
            // 売却
            SellCrew(user_crew_ids);
        }
    }

    private void SellCrew(long[] user_crew_ids)
    {
        // On a failed request nothing happens here, so the selection and Sell mode remain as they
        // were.
        m_Connector.Request(
            GameSellUserCrewsRequest.Create(user_crew_ids),
            (success, response) =>
            {
                if (success)
                {
                    GameSellUserCrewsResponse responseObject = (GameSellUserCrewsResponse)response;
                    // The completion step uses the server's total_price, not the client-side
                    // estimate shown in the confirmation.
                    CallbackSellCrew(user_crew_ids, responseObject.total_price);
                }
            }
        );
    }
    /// <summary>
    /// Tracking is sent before the completion dialog and the local deletion.
    /// </summary>
    private void CallbackSellCrew(long[] user_crew_ids, int total_price)
    {
        // アナリティクス送信(艦装売却)
        SingletonBase<Valletor.Scripts.Trackers.ValletorTrackingController>.Instance.trackSellCrew(user_crew_ids, total_price);
        CompSellCrew(user_crew_ids, total_price);
    }

    /// <summary>
    /// 売却完了
    /// </summary>
    /// <param name="user_crew_ids"></param>
    private void CompSellCrew(long[] user_crew_ids, int price)
    {
        // 売却完了ダイアログ表示
        string text = string.Empty;
        // Reads the crew's rarity and name before the deletion loop below, because that loop
        // removes the crew from UserDataManager.Crews.
        if (user_crew_ids.Length == 1)
        {
            string format = Localization.Get("CREW_SELL_COMP_TEXT");
            SvUserCrewData data = UserDataManager.Crews[user_crew_ids[0]];
            int rarity = data.rarity;
            string name = data.name;
            text = string.Format(format, rarity, name, price);
        }
        else if (user_crew_ids.Length > 1)
        {
            string format = Localization.Get("CREW_SELL_MULTI_SELL_COMP_TEXT");
            text = string.Format(format, user_crew_ids.Length, price);
        }

        UIDialogData dialog_data = new UIDialogData(string.Empty, text, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));

        // Runs whenever the completion dialog closes, whatever the reply, and returns the panel to
        // Set mode.
        System.Action<WindowResponse.Reply> c = (rep) =>
        {
            // 選択モードを通常にする
            this.ChangeMode(SelectMode.Set);
        };

        DialogBase dialog = DialogMessage.Open(dialog_data, null, c);

        // 売却した艦装を削除
        foreach (long user_crew_id in user_crew_ids)
        {
            // Removes each sold crew from the local user data, after which ResetCrews rebuilds the
            // list without them.
            UserDataManager.DeleteCrew(UserDataManager.Crews[user_crew_id]);
        }

        // 艦装一覧リセット
        CrewSettingWindow.Instance.ResetCrews();
    }

    #region UI Callbacks
    /// <summary>
    /// Enters Sell mode with nothing picked automatically.
    /// </summary>
    private void OnMultiSellButton(GameObject go)
    {
        this.ChangeMode(SelectMode.Sell);
    }

    private void OnAutoSelectButton(GameObject go)
    {
        // Switches to Sell mode first so that the selection maximum read below reflects the mode
        // that passed true to ChangeSelectMax.
        this.ChangeMode(SelectMode.Sell);

        int max_select_count = m_crew_part.CrewList.SelectOpt.m_select_max; // 選択できる艦装の数

        // レア度が低い物を一覧の順に選択していく
        int select_count = 0;
        // Walks the list in display order, clicking each crew below limit_rarity until the maximum
        // is reached; with a maximum of 10 and only 4 such crews, 4 get selected.
        foreach (var crew in m_crew_part.CrewList.Crews)
        {
            if (crew.UserData.rarity < limit_rarity)
            {
                crew.eventClicked(crew);

                select_count++;
                if (select_count >= max_select_count)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cancels multi-sell by returning to Set mode.
    /// </summary>
    private void OnClearButton(GameObject go)
    {
        this.ChangeMode(SelectMode.Set);
    }

    private void OnSellButton(GameObject go)
    {
        // 選択されている艦装を保存
        CrewSettingCrewList.CrewListIcon[] array = m_crew_part.CrewList.SelectOpt.m_selected_crews.ToArray();
        long[] user_crew_ids = new long[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            user_crew_ids[i] = array[i].UserData.user_crew_id;
        }

        // 売却確認
        SellConfirm(user_crew_ids);
    }

    #endregion UI Callbacks
    #endregion Methods
}
