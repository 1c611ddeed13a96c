using System;
using UnityEngine;

/// <summary>
/// Confirms a ship upgrade: the ship now and at the next level side by side (level and hit points)
/// with the gold and design drawings it costs. The upgrade button answers OK, closing answers
/// Cancel. One window at a time, reached through Instance.
/// </summary>
public class ShipUpgradeInfoWindow : WindowContentBase
{
	const string PATH = "Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_level_up_window_2.prefab";

	private static ShipUpgradeInfoWindow s_instance;

	[SerializeField] protected UIEventListener	m_upgrade_button;
	[SerializeField] protected UILabel			m_upgrade_button_caption;
	[SerializeField] protected SimShipIcon		m_ship_icon;
	[SerializeField] protected UILabel			m_level_now;
	[SerializeField] protected UILabel			m_level_after;
	[SerializeField] protected UILabel			m_hp_caption;
	[SerializeField] protected UILabel			m_hp_now;
	[SerializeField] protected UICustomLabel	m_hp_after;
	[SerializeField] protected UICustomLabel	m_cost;
	[SerializeField] protected UICustomLabel	m_drawing_cost;

	private Action	m_on_ok;
	private Action	m_on_cancel;

	public static ShipUpgradeInfoWindow Instance
	{
		get { return s_instance; }
	}

	public GameObject UpgradeButton
	{
		get { return m_upgrade_button.gameObject; }
	}

	protected override void Awake()
	{
		base.Awake();
		s_instance = this;
		m_upgrade_button.onClick += OnClickUpgradeBtn;
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		if (s_instance == this)
		{
			s_instance = null;
		}
		m_on_ok = null;
		m_on_cancel = null;
	}

	/// <summary>
	/// ok runs when the player chooses to upgrade, cancel (may be null) when the window is closed
	/// otherwise.
	/// </summary>
	public static ShipUpgradeInfoWindow Open(long user_ship_id, Action ok, Action cancel = null)
	{
		ShipUpgradeInfoWindow window = WindowBase.Create<ShipUpgradeInfoWindow>(PATH, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		window.m_on_ok = ok;
		window.m_on_cancel = cancel;
		window.SetupInfo(user_ship_id);
		window.Open();
		return window;
	}

	private void OnClickUpgradeBtn(GameObject go)
	{
		SeManager.PlaySelect();
		Action ok = m_on_ok;
		m_on_ok = null;
		m_on_cancel = null;
		m_window.Close();
		if (ok != null)
		{
			ok();
		}
	}

	public override void Close()
	{
		Action cancel = m_on_cancel;
		m_on_ok = null;
		m_on_cancel = null;
		m_window.Close();
		if (cancel != null)
		{
			cancel();
		}
	}

	public void SetupInfo(long user_ship_id)
	{
		SvShipAllData ship = UserDataManager.Ships[user_ship_id];
		int level = ship.level;

		m_window.TitleText = ShipBase.GetName(ship.ship_id);
		m_upgrade_button_caption.text = Localization.Get("SHIP_SET_UI_UPGRADE");
		m_ship_icon.SetTexture(ship.ship_id, level + 1);

		m_level_now.text = "Lv." + level;
		m_level_after.text = "Lv." + (level + 1);

		// Hit points now, and with the hull's own objects one level up.
		ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship.ship_id, Mathf.Max(1, level));
		m_hp_caption.text = Localization.Get("SHIP_OBJ_HP");
		m_hp_now.text = SimFunc.GetShipHP(ship).ToString();
		int hp_after = SimFunc.GetHpAdd(ship) + SimFunc.GetHpBaseNext(level_data, level);
		m_hp_after.SetTagText("<icon=font_arrow_icon_20>" + hp_after);

		// Costs are shown red when the player has too little.
		string gold_text = SimFunc.ShipUpgradeCostTagText(ship.ship_id, level);
		if (!SimFunc.IsHaveEnoughGold(ship.ship_id, level))
		{
			SimFunc.ColloringResourceText(ref gold_text);
		}
		m_cost.SetTagText(gold_text);

		string drawing_text = SimFunc.ShipUpgradeDrawingCostText(ship.ship_id, level);
		if (!SimFunc.IsHaveEnoughDrawing(ship.ship_id, level))
		{
			SimFunc.ColloringResourceText(ref drawing_text);
		}
		m_drawing_cost.SetTagText("<icon=font_item_draught_icon_20>" + drawing_text);
	}
}
