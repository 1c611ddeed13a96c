/*
 * Fills the level, maximum level and name labels for a ship or a landmark. Each label is optional
 * and is skipped when it is unassigned. The maximum level is the length of the master data's level
 * array.
 */
using UnityEngine;

public class SetUIParam : MonoBehaviour
{
    [SerializeField]
    public UILabel m_level;
    [SerializeField]
    public UILabel m_level_value;
    [SerializeField]
    public UILabel m_max_level_value;
    [SerializeField]
    public UILabel m_name;
    [SerializeField]
    public UISprite m_level_deco;

    public void SetShip(int ship_id, int now_level)
    {
        // Clamps the level, so 0 (unbuilt) shows as 1 and values above SHIP_LEVEL_MAX are capped.
        int n_level = Mathf.Clamp(now_level, 1, SimDef.SHIP_LEVEL_MAX);
        SvShipData ship = BaseDataManager.GetSvShipData(ship_id);
        // This local shadows the m_level label field; it holds the number of level entries.
        int m_level = ship.level.Length;
        Set(n_level, m_level, ship.ship_name);
        SetDeco(ship.color);
    }

    public void SetLandmark(int landmark_id, int now_level)
    {
        SvLandmarkData landmark_master = BaseDataManager.GetBaseData().landmarkList[landmark_id];
        int m_level = landmark_master.level.Length;
        // Landmark levels are not clamped, and the decoration always uses color entry 0.
        Set(now_level, m_level, landmark_master.landmark_name);
        SetDeco(0);
    }

    public void Set(int now_level, int max_level, string name)
    {
        // Activates the object, so a hidden parameter panel appears once it is filled.
        this.gameObject.SetActive(true);
        if ( m_level != null )
        {
            m_level.text = Localization.Get("SHIP_SET_UI_LEVEL");
        }
        if ( m_level_value != null )
        {
            m_level_value.text = now_level.ToString();
        }
        if ( m_max_level_value != null )
        {
            string format = Localization.Get("SHIP_SET_UI_MAX_LEVEL");
            m_max_level_value.text = string.Format(format, max_level);
        }
        if ( m_name != null )
        {
            m_name.text = name;
        }
    }

    private void SetDeco(int color_id)
    {
        if (m_level_deco != null )
        {
            ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>(color_id);
            m_level_deco.spriteName = color_data.level_deco_tex_name;
        }
    }
}
