/*
 * Shows the month's login bonus calendar with today's entry marked, then after half a second opens
 * the got window for today's rewards. The close button is disabled right after opening and
 * re-enabled only when the got window closes, so the calendar cannot be dismissed first. Closing
 * destroys the window and runs the stored close action once, which is how LoginBonus sets its done
 * flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

public class LoginBonusWindow : WindowContentBase
{
	public event Action m_closed_delegate;
	[SerializeField] protected UIGrid m_calendar_grid;
	[SerializeField] protected UILabel m_chain_text;
	[SerializeField] protected UILabel m_attention_text;

	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();

		if( m_closed_delegate != null)
		{
			m_closed_delegate();
			m_closed_delegate = null;
		}
	}

	public static LoginBonusWindow Open(SvLoginBonus today_bonus, SvLoginBonus[] bonus_calendar, Action closed)
	{
		LoginBonusWindow w = WindowBase.Create<LoginBonusWindow>("Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_window.prefab");
		w.SetupInfo(today_bonus, bonus_calendar);
		if (closed != null)
		{
			w.m_closed_delegate = closed;
		}
		w.Open();
		w.m_window.EnableCloseButton = false; // ボーナス授与後は×ボタン無効化
		return w;
	}

	public void SetupInfo(SvLoginBonus today_bonus, SvLoginBonus[] bonus_calendar)
	{
		// The year and day only make a valid DateTime, so that the month can be formatted as a
		// full name in the player's language.
		DateTime month_dt = new DateTime(2000, today_bonus.month, 1);
		m_window.TitleText = string.Format(Localization.Get("LOGIN_BONUS_CAPTION"), month_dt.ToString("MMMM", CultureInfo.CreateSpecificCulture(LocalizationManager.GetPlayerPrefLanguageCode())));
		m_attention_text.text = Localization.Get("LOGIN_BONUS_ATTENTION");


		int login_num = 0;
		int current_cell_local_index = 0;
		int next_item_day = 0;
		SvLoginBonus next_item_bonus = null;
		
		foreach (var bonus in bonus_calendar)
		{
			var icon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);
			var icon_go = icon.gameObject;
			var tran = icon_go.transform;
			tran.parent = m_calendar_grid.transform;
			tran.localScale = Vector3.one;
			icon.SetDepth(m_window.WindowSprite);
			
			// An entry counts as today's when its seq_no equals today's seq_no.
			var is_done = today_bonus.seq_no == bonus.seq_no;
			icon.SetLoginBonus(bonus, is_done, bonus.is_featured == 1);
			
			login_num++;
			// login_num is the 1-based position in the calendar, and this test runs before today's
			// position is recorded, so today's own cell is skipped. With today at position 3 and
			// featured entries at 2 and 7, next_item_day becomes 7. If no featured entry follows
			// today, it stays 0 and next_item_bonus stays null, which hides the next section in
			// the got window.
			if (current_cell_local_index != 0 && next_item_day == 0 && bonus.is_featured == 1)
			{
				next_item_day = login_num;
				next_item_bonus = bonus;
			}
			
			if (is_done)
			{
				current_cell_local_index = login_num;
			}
		}

		// The chain count shown is today's seq_no.
		m_chain_text.text = string.Format(Localization.Get("LOGIN_BONUS_CHAIN"), today_bonus.seq_no);
		
		m_calendar_grid.repositionNow = true;
		
		StartCoroutine(OpenGotWindow(today_bonus, next_item_bonus, next_item_day));
	}

	private IEnumerator OpenGotWindow(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day)
	{
		// The got window opens only after this half-second delay.
		yield return new WaitForSeconds(0.5f);
		LoginBonusGotWindow.Open(today_bonus, next_bonus, next_day, () =>
		{
			m_window.EnableCloseButton = true; // ボーナス授与後は×ボタン有効化
		});
	}
}
