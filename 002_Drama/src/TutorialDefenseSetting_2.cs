/*
 * Closes the sortie select window and finishes inside its constructor.
 */
using UnityEngine;

public class TutorialDefenseSetting_2 : TutorialDefenseSettingBase
{
    public TutorialDefenseSetting_2()
    {
        SortieSelectWindow.CloseWindow();
        m_proc.Func = null;
        m_done = true;
    }
}
