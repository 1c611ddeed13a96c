/*
 * Shows the rewards received today and, when one is given, the next featured reward with its day
 * number. Open creates the window from its prefab, fills it via SetupInfo, stores the close action
 * and opens it. The OK button closes the window, closing destroys it, and destroying runs the
 * stored action once.
 */
using System;
using UnityEngine;

public class LoginBonusGotWindow : WindowContentBase
{
	public event Action m_closed_delegate;
	[SerializeField] protected UILabel m_got_item_text;
	[SerializeField] protected Transform m_got_item_icon_root;
	[SerializeField] protected UILabel m_next_item_caption;
	[SerializeField] protected UIGrid m_next_item_grid;
	[SerializeField] protected UIEventListener m_ok_button;
	[SerializeField] protected GameObject m_next_objects;

	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void OnOpend()
	{
		m_ok_button.onClick = delegate(GameObject go) {
			this.Close();
		};
		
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

		// The delegate is cleared after running, so a later DestroyWindow call does not invoke it
		// again.
		if( m_closed_delegate != null)
		{
			m_closed_delegate();
			m_closed_delegate = null;
		}
	}

	public static LoginBonusGotWindow Open(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day, Action closed)
	{
		LoginBonusGotWindow w = WindowBase.Create<LoginBonusGotWindow>("Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_got_window.prefab");
		w.SetupInfo(today_bonus, next_bonus, next_day);
		if (closed != null)
		{
			w.m_closed_delegate = closed;
		}
		w.Open();
		return w;
	}

	public void SetupInfo(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day)
	{
		m_window.TitleText = Localization.Get("LOGIN_BONUS_TODAY_CAPTION");

		// With no next bonus, the whole next-reward section is hidden instead of filled.
		if (next_bonus != null)
		{
			m_next_item_caption.text = string.Format(Localization.Get("LOGIN_BONUS_NEXT_DAY"), next_day);
			
			foreach (var item in next_bonus.reward_list)
			{
				var reward_icon = IconBase.Create<ItemIcon>(IconType.Item);
				reward_icon.SetItem(item);
				reward_icon.SetButtonStyle(false);
				var tran = reward_icon.transform;
				// Each icon is parented to the grid with zero position and unit scale, and the
				// grid is then told to reposition all of them.
				tran.parent = m_next_item_grid.transform;
				tran.localPosition = Vector3.zero;
				tran.localScale = Vector3.one;
			}
			m_next_item_grid.repositionNow = true;
		}
		else
		{
			m_next_objects.SetActive(false);
		}

		{
			var icon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);
			// The last argument marks the icon as featured when is_featured equals 1.
			icon.SetLoginBonus(today_bonus, false, today_bonus.is_featured == 1);
			icon.SetDepth(5);
			
			var tran = icon.transform;
			tran.parent = m_got_item_icon_root;
			tran.localPosition = Vector3.zero;
			tran.localScale = Vector3.one;
			
			string txt = string.Empty;
			foreach ( SvItemData item in today_bonus.reward_list )
			{
				// Each reward adds one line of name, multiplication sign and count; the trailing
				// newline is trimmed, so two rewards give exactly two lines.
				txt += ItemUtil.GetItemName( item.category, item.id) + "×" + item.num + "\n";
			}
			txt = txt.TrimEnd('\n');
			m_got_item_text.text = txt;
		}
	}
}
