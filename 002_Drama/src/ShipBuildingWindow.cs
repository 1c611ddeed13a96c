/*
 * Confirmation dialog that shows a ship before and after replacement, with an OK button.
 * CreateAndOpen loads the prefab, and Setup fills both sides from user ship data, stores the
 * callback and opens the window. The reply starts as Cancel and only OK changes it to Accept, so
 * any other way of closing reports Cancel. OnClosed hands the reply to the callback and then
 * destroys the window.
 */
using UnityEngine;

using System;

/// <summary>
/// シミュレーションの艦を建築するダイアログ
/// </summary>
public class ShipBuildingWindow : WindowContentBase
{
    [SerializeField]
    private SetUIParam m_before_ship_param;
    [SerializeField]
    private SimShipIcon m_before_ship_icon;
    [SerializeField]
    private UILabel m_before_ship_name;
    [SerializeField]
    private SetUIParam m_after_ship_param;
    [SerializeField]
    private SimShipIcon m_after_ship_icon;
    [SerializeField]
    private UILabel m_after_ship_name;
    [SerializeField]
    private UILabel m_text;
    [SerializeField]
    private UIEventListener m_button;
    [SerializeField]
    private UILabel m_button_text;

    private WindowResponse m_response = new WindowResponse();
    /// <summary>
    /// Reported to the callback on close. It stays Cancel unless OnOK runs.
    /// </summary>
    private WindowResponse.Reply m_reply = WindowResponse.Reply.Cancel;

    public static ShipBuildingWindow CreateAndOpen(long before_ship_id, long after_ship_id, Action<WindowResponse.Reply> closed)
    {
        ShipBuildingWindow script = Create<ShipBuildingWindow>("Assets/Resources/Prefabs/Interfaces/Sim/ship_building_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
        script.Setup(before_ship_id, after_ship_id, closed);
        return script;
    }

    public void Setup(long before_ship_id, long after_ship_id, Action<WindowResponse.Reply> closed)
    {
        SetTitle(Localization.Get("SHIP_REPLACE_DIALOG_TITLE"));

        // Both ids must exist in UserDataManager.Ships; each side's labels, icon and decoration
        // come from its entry.
        SvShipAllData before_ship_data = UserDataManager.Ships[before_ship_id];
        SvShipAllData after_ship_data = UserDataManager.Ships[after_ship_id];
        SetBeforeShip(before_ship_data);
        SetAfterShip(after_ship_data);
        // Ship names come from master data and fill the format in the order before, then after.
        SetText(before_ship_data, after_ship_data);

        m_response.eventClosed = closed;
        m_button.onClick = OnOK;
        m_button_text.text = Localization.Get("SHIP_REPLACE_DIALOG_OK");
        Open();
    }

    private void SetBeforeShip(SvShipAllData ship_data)
    {
        m_before_ship_param.SetShip(ship_data.ship_id, ship_data.level);
        m_before_ship_icon.SetTexture(ship_data.ship_id, ship_data.level);
    }

    private void SetAfterShip(SvShipAllData ship_data)
    {
        m_after_ship_param.SetShip(ship_data.ship_id, ship_data.level);
        m_after_ship_icon.SetTexture(ship_data.ship_id, ship_data.level);
    }

    private void SetText(SvShipAllData before_ship_data, SvShipAllData after_ship_data)
    {
        string name_before = BaseDataManager.GetSvShipData(before_ship_data.ship_id).ship_name;
        string name_after = BaseDataManager.GetSvShipData(after_ship_data.ship_id).ship_name;
        string format = Localization.Get("SHIP_REPLACE_DIALOG_TEXT");
        m_text.text = string.Format(format, name_before, name_after);
    }

    private void OnOK(GameObject go)
    {
        // Set before Close so that OnClosed reports Accept.
        m_reply = WindowResponse.Reply.Accept;
        Close();
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        // Called unconditionally, so the closed argument must be non-null.
        m_response.eventClosed(m_reply);
        DestroyWindow();
    }
}
