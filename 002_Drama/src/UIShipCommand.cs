using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cannon buttons of the battle UI, one per cannon kind of the player's mother ship (copies of the
/// template cannon_btn). The first loaded cannon is kept selected; a tap on the sea or an enemy
/// ship then fires it (UIBtlTouchOperator), which uses a shot and starts its reload.
/// </summary>
public class UIShipCommand : BtlUIComponent
{
	public UICannonButton cannon_btn;		// template (the first button)
	public UIGrid m_grid;

	private List<UICannonButton> m_buttons = new List<UICannonButton>();
	private int m_selected = -1;

	public bool IsSelected
	{
		get { return GetSelected() != null; }
	}

	public int SelectedIndex
	{
		get { return m_selected; }
	}

	/// <summary>
	/// No cannon has a shot left.
	/// </summary>
	public bool IsBulletZero
	{
		get
		{
			ShipCannonManager mgr = GetCannonManager();
			return mgr == null || mgr.GetShotRemain() <= 0;
		}
	}

	/// <summary>
	/// Shots are left, but every cannon with shots is reloading.
	/// </summary>
	public bool IsBulletReloading
	{
		get
		{
			ShipCannonManager mgr = GetCannonManager();
			if (mgr == null || mgr.Operator == null) { return false; }
			bool any_shot = false;
			foreach (ShipCannonOperator op in mgr.Operator)
			{
				if (op.ShotRemain <= 0) { continue; }
				any_shot = true;
				if (op.ReloadTimeRemain <= 0f) { return false; }
			}
			return any_shot;
		}
	}

	private static ShipCannonManager GetCannonManager()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null || btl_main.m_player == null) { return null; }
		Ship mother = btl_main.GetMotherShip(PLAYER_TYPE.PLAYER);
		return (mother != null) ? mother.GetShipCannonManager() : null;
	}

	public override void Init()
	{
		foreach (UICannonButton btn in m_buttons)
		{
			if (btn != null && btn != cannon_btn) { Destroy(btn.gameObject); }
		}
		m_buttons.Clear();
		m_selected = -1;
		ShipCannonManager mgr = GetCannonManager();
		if (cannon_btn == null || mgr == null || mgr.Operator == null)
		{
			if (cannon_btn != null) { cannon_btn.gameObject.SetActive(false); }
			return;
		}
		for (int i = 0; i < mgr.Operator.Length; ++i)
		{
			UICannonButton btn = cannon_btn;
			if (i > 0)
			{
				GameObject obj = Instantiate(cannon_btn.gameObject) as GameObject;
				obj.transform.parent = cannon_btn.transform.parent;
				obj.transform.localScale = cannon_btn.transform.localScale;
				btn = obj.GetComponent<UICannonButton>();
			}
			btn.gameObject.name = "cannon_btn_" + i;
			btn.gameObject.SetActive(true);
			btn.Init(i, mgr.Operator[i].ShotRemain);
			btn.IsActive = mgr.Operator[i].ShotRemain > 0;
			m_buttons.Add(btn);
		}
		if (m_grid != null) { m_grid.repositionNow = true; }
		SelectUsable();
	}

	public override void Exec()
	{
		ShipCannonManager mgr = GetCannonManager();
		if (mgr == null || mgr.Operator == null)
		{
			return;
		}
		for (int i = 0; i < m_buttons.Count && i < mgr.Operator.Length; ++i)
		{
			float ratio = mgr.Operator[i].ShotRemain > 0 ? Mathf.Clamp01(mgr.GetCannonTimerRatio(i)) : 0f;
			m_buttons[i].SetReloadSecRatio(ratio);
		}
		if (!IsSelected)
		{
			SelectUsable();
		}
	}

	private UICannonButton GetSelected()
	{
		if (m_selected < 0 || m_selected >= m_buttons.Count)
		{
			return null;
		}
		ShipCannonManager mgr = GetCannonManager();
		if (mgr == null || mgr.Operator[m_selected].ShotRemain <= 0 || mgr.Operator[m_selected].ReloadTimeRemain > 0f)
		{
			return null;
		}
		return m_buttons[m_selected];
	}

	private void SelectUsable()
	{
		ShipCannonManager mgr = GetCannonManager();
		if (mgr == null || mgr.Operator == null) { return; }
		for (int i = 0; i < m_buttons.Count && i < mgr.Operator.Length; ++i)
		{
			if (mgr.Operator[i].ShotRemain > 0 && mgr.Operator[i].ReloadTimeRemain <= 0f)
			{
				m_selected = i;
				m_buttons[i].IsSelected = true;
				return;
			}
		}
	}

	/// <summary>
	/// The selected cannon has fired.
	/// </summary>
	public void UseSelected()
	{
		UICannonButton btn = GetSelected();
		if (btn != null)
		{
			btn.Use();
		}
		m_selected = -1;
	}

	/// <summary>
	/// Shots won (an enemy ship sank): they go to every cannon of the mother ship.
	/// </summary>
	public void AddBullet(int add, Vector3 pos)
	{
		ShipCannonManager mgr = GetCannonManager();
		if (mgr == null)
		{
			return;
		}
		mgr.RecoverCannon(add);
		foreach (UICannonButton btn in m_buttons)
		{
			btn.AddBulletNum(add);
		}
	}
}
