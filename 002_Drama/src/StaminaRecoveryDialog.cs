using UnityEngine;

/// <summary>
/// Offered when stamina (or the PvP cost) runs short: recover it fully for gems, or with a held
/// recovery item. The gem price is shown after the running discount campaign; the item button is
/// shown only while such an item is held. Closing without choosing replies Cancel.
/// </summary>
public class StaminaRecoveryDialog : WindowContentBase
{
	public enum Reply
	{
		Cancel,
		UseCp,
		UsePotion,
	}

	/// <summary>
	/// Item categories of the stamina and PvP cost recovery items.
	/// </summary>
	private const int ITEM_STAMINA_POTION = 8;
	private const int ITEM_PVP_COST_POTION = 9;

	[SerializeField] private UILabel m_text;
	[SerializeField] private UIEventListener m_btn_cp;
	[SerializeField] private CampaignPartsPercent m_cp_price;
	[SerializeField] private UIEventListener m_btn_potion;
	[SerializeField] private UILabel m_potion_num;

	private System.Action m_opened;
	private System.Action<Reply> m_closed;
	private Reply m_reply = Reply.Cancel;

	/// <summary>
	/// cp is the full recovery's gem price before the campaign. potion_disabled leaves only the
	/// gem choice; is_pvp makes it the PvP cost dialog.
	/// </summary>
	public static StaminaRecoveryDialog Open(int cp, System.Action opened, bool potion_disabled, bool is_pvp, System.Action<Reply> closed)
	{
		StaminaRecoveryDialog dialog = WindowBase.Create<StaminaRecoveryDialog>(CUIPrefabName.STAMINA_RECOVERY_DIALOG,
			PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_stamina_recovery");
		dialog.Setup(cp, opened, potion_disabled, is_pvp, closed);
		dialog.Open();
		return dialog;
	}

	private void Setup(int cp, System.Action opened, bool potion_disabled, bool is_pvp, System.Action<Reply> closed)
	{
		m_opened = opened;
		m_closed = closed;

		SetTitle(Localization.Get(is_pvp ? "DIALOG_RECOVERY_PVP_COST_TITLE" : "DIALOG_RECOVERY_STAMINA_TITLE"));
		m_text.text = Localization.Get(is_pvp ? "DIALOG_RECOVERY_PVP_COST_CONTEXT" : "DIALOG_RECOVERY_STAMINA_CONTEXT");

		// The consumers charge the price after the same campaign.
		m_cp_price.m_campaign_type = is_pvp ? CampaignTypeDef.PVPCOST_DISCOUNT_RATE : CampaignTypeDef.STAMINA_DISCOUNT_RATE;
		m_cp_price.SetNumber("<icon=font_gem_icon_32>{0}", cp);
		m_btn_cp.onClick = (GameObject go) => Answer(Reply.UseCp);

		SvItemData potion = UserDataManager.GetItemData(is_pvp ? ITEM_PVP_COST_POTION : ITEM_STAMINA_POTION, 0);
		int potion_num = (potion == null) ? 0 : potion.num;
		m_potion_num.text = "×" + potion_num.ToString();
		// The consumers use the item only while one is held.
		m_btn_potion.gameObject.SetActive(!potion_disabled && 0 < potion_num);
		m_btn_potion.onClick = (GameObject go) => Answer(Reply.UsePotion);
	}

	private void Answer(Reply rep)
	{
		SeManager.PlaySelect();
		m_reply = rep;
		Close();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		if (m_opened != null)
		{
			m_opened();
		}
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		System.Action<Reply> closed = m_closed;
		m_closed = null;
		if (closed != null)
		{
			closed(m_reply);
		}
		DestroyWindow();
	}
}
