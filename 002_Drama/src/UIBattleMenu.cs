using UnityEngine;

/// <summary>
/// The battle menu window (battle_menu.prefab): switches the battle between normal and double
/// speed, and closes. Only one is open at a time.
/// </summary>
public class UIBattleMenu : MonoBehaviour
{
	public const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Battle/battle_menu.prefab";

	public UIButton m_speed_btn;
	public UILabel m_speed_label;
	public UIButton m_close_btn;

	private static UIBattleMenu s_instance;

	public static bool IsOpen
	{
		get { return s_instance != null; }
	}

	/// <summary>
	/// Opens the menu unless it is open.
	/// </summary>
	public static void Open()
	{
		if (s_instance != null)
		{
			return;
		}
		GameObject go = UIManager.Create(PREFAB_PATH, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		if (go != null)
		{
			s_instance = go.GetComponent<UIBattleMenu>();
		}
	}

	public static void CloseWindow()
	{
		if (s_instance != null)
		{
			Destroy(s_instance.gameObject);
			s_instance = null;
		}
	}

	private void Start()
	{
		if (m_speed_btn != null)
		{
			UIEventListener.Get(m_speed_btn.gameObject).onClick = OnClickSpeed;
		}
		if (m_close_btn != null)
		{
			UIEventListener.Get(m_close_btn.gameObject).onClick = go => CloseWindow();
		}
		UpdateLabel();
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	private void OnClickSpeed(GameObject go)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null || btl_main.m_stop_mode || btl_main.m_mode != BATTLE_MODE.BATTLE)
		{
			return;
		}
		BtlFunc.SetTimeSpeed(BtlDef.TIME_SPEED == 1 ? 2 : 1);
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		if (m_speed_label != null)
		{
			m_speed_label.text = "x" + BtlDef.TIME_SPEED;
		}
	}
}
