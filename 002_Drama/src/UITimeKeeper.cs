using UnityEngine;

/// <summary>
/// Battle clock of the battle UI: the time left of the battle (mm:ss, "--:--" without a limit),
/// or the countdown after the start button.
/// </summary>
public class UITimeKeeper : BtlUIComponent
{
	public UILabel m_time_label;

	private bool m_wait_mode;

	public override void Init()
	{
		m_wait_mode = false;
		UpdateLabel();
	}

	/// <summary>
	/// Shows the battle time.
	/// </summary>
	public void SetBattleMode()
	{
		m_wait_mode = false;
		UpdateLabel();
	}

	/// <summary>
	/// Starts the countdown from the start button to the battle.
	/// </summary>
	public void SetBattleWaitMode()
	{
		m_wait_mode = true;
		BtlMain.GetBtlMain().StartBattleWaitTimer();
		UpdateLabel();
	}

	public override void Exec()
	{
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		if (m_time_label == null)
		{
			return;
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null || btl_main.m_game_param == null)
		{
			return;
		}
		GameParam param = btl_main.m_game_param;
		if (m_wait_mode && !param.m_is_battle_wait_end)
		{
			m_time_label.text = Mathf.CeilToInt(Mathf.Max(0f, param.m_battle_wait_timer)).ToString();
			return;
		}
		if (param.m_timer_infinity)
		{
			m_time_label.text = "--:--";
			return;
		}
		int sec = Mathf.CeilToInt(param.m_is_timer_start ? param.GetRemainTime() : param.m_time_limit);
		m_time_label.text = string.Format("{0:00}:{1:00}", sec / 60, sec % 60);
	}
}
