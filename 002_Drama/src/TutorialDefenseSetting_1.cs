/*
 * Guides two taps: the PvP button first, then the defense button of the sortie select window once
 * that window exists. Each focus callback passes the tap on by invoking the button's own onClick.
 */
using UnityEngine;

public class TutorialDefenseSetting_1 : TutorialDefenseSettingBase
{
    public TutorialDefenseSetting_1()
    {
        m_sim_main = SimMain.GetSimMain();
        CreateFocusArrow();
        m_proc.Func = TapPvp;
    }

    private void TapPvp()
    {
        var pvp_button = m_sim_main.GetSimUI.m_sim_main_ui.PvPButton;
        var col = pvp_button.GetComponent<BoxCollider>();

        // The circle is twice the collider size, truncated before doubling: a 100.6 x 40 collider
        // gives 200 x 80.
        m_focus.SetTarget(pvp_button, (int)col.size.x * 2, (int)col.size.y * 2, Vector3.zero, (obj) => { UIEventListener.Get(pvp_button).onClick.Invoke(pvp_button); });
        m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.zero);

        // From the next Execute onward, WaitSortieSelect is polled each frame.
        m_proc.Func = WaitSortieSelect;
    }

    private void WaitSortieSelect()
    {
        // Keeps returning until the window opened by the PvP tap exists.
        if (SortieSelectWindow.Instance == null)
            return;

        var pvp_menu = SortieSelectWindow.GetPvPMenu().GetComponent<PvPMenu>();
        var def_button = pvp_menu.m_defense_button.gameObject;

        var col = def_button.GetComponent<BoxCollider>();

        m_focus.SetTarget(def_button, (int)col.size.x * 2, (int)col.size.y * 2, Vector3.zero, (obj) =>
        {
            UIEventListener.Get(def_button).onClick.Invoke(def_button);
            DestroyFocusArrow();
            m_done = true;
        });
        m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Left, new Vector3(50.0f, 0.0f, 0.0f));

        // Stops polling; m_done is set only when the defense button is tapped.
        m_proc.Func = null;
    }
}
