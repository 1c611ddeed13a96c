using UnityEngine;

/// <summary>
/// HP gauge of one side's fleet in the battle UI (BtlUI.m_ship_life, one per player index).
/// </summary>
public class UIShipLife : BtlUIComponent
{
	public UISprite m_gauge;
	public UILabel m_label;
	public int m_pl_idx;

	private ShipLifePoint m_life = new ShipLifePoint();

	/// <summary>
	/// Takes the fleet's HP now.
	/// </summary>
	public void SetHP()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null || btl_main.m_player == null || m_pl_idx < 0 || m_pl_idx >= btl_main.m_player.Length)
		{
			return;
		}
		m_life.Initialize(btl_main.m_player[m_pl_idx]);
		if (m_gauge != null)
		{
			m_gauge.fillAmount = m_life.GetRatio();
		}
		if (m_label != null)
		{
			m_label.text = string.Format("{0}/{1}", m_life.m_hp, m_life.m_max_hp);
		}
	}

	public float GetRatio()
	{
		return m_life.GetRatio();
	}

	public override void Exec()
	{
		SetHP();
	}
}
