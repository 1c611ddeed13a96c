/*
 * Base class for gacha content panels. The owner calls Setup with itself and the executor, and
 * packs are added through GachaPack. Subclasses turn the packs into buttons in ApplyGachaPack and
 * refresh their labels in UpdateContent. Draws are sent to the executor through DoGacha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class GachaContentBase : MonoBehaviour
{
	public abstract GachaTypeDef GachaContentType { get; }

	protected GachaExecutor executor;
	protected GachaPageBase owner;

	public void Setup(GachaPageBase owner, GachaExecutor exec)
	{
		this.owner = owner;
		executor = exec;
	}

	/// <summary>
	/// GachaPack returns this list itself, not a copy. Callers add packs to it directly, and
	/// subclasses read it in ApplyGachaPack.
	/// </summary>
	private List<SvGachaPack> gacha_pack = new List<SvGachaPack>();

	public List<SvGachaPack> GachaPack { get { return gacha_pack; } }

	public abstract void ApplyGachaPack();
	public abstract void UpdateContent();

	/// <summary>
	/// Before Setup the executor is null, so this does nothing.
	/// </summary>
	protected void DoGacha(SvGachaPack pack, int count)
	{
		if (executor != null)
		{
			executor.DoGacha(pack, count);
		}
	}

	[Serializable]
	public class GachaButton
	{
		public UIEventListener m_button;
		public UICustomLabel   m_label;

		public GameObject m_sale_badge;
		public UICustomLabel m_sale_label;

		private SvGachaState m_state;

		public void SetState(SvGachaPack btn_state)
		{
			// Only state_1 of the pack is kept for the button.
			m_state = btn_state.state_1;

			if (IsSale()) {
				// セールコメント.
				string text = string.Empty;
				switch (m_state.point_type) {
				case 3:		// チケット
					text += IconTagDef.Get_20(3);
					break;
				case 1:		// パール
					text += IconTagDef.Get_20(26);
					break;
				case 2:		// PP
					text += IconTagDef.Get_20(10);
					break;
				}
				text += m_state.point - m_state.discounted_point;
				text += "\n" + "OFF";
				if (m_sale_label.isActiveAndEnabled) {
					m_sale_label.SetTagText(text);
				}
				m_sale_badge.SetActive(true);
			} else if (m_sale_badge != null) {
				m_sale_badge.SetActive(false);
			}
		}

		public void Init(UIEventListener.VoidDelegate del)
		{
			m_button.onClick = del;
		}

		public void SetName(string text)
		{
			m_label.Clear();
			m_label.SetTagText(text);
		}

		public void SetActive(bool active)
		{
			// The button is toggled only when its state actually changes.
			if (m_button.gameObject.activeSelf != active) {
				m_button.gameObject.SetActive(active);
				if (IsSale()) {
					m_sale_badge.SetActive(active);
				}
			}

			// Deactivating always hides the sale badge if one is assigned, whatever the button's
			// state was.
			if (!active && m_sale_badge != null) {
				// 非アクティブのときは、常に消しておく.
				m_sale_badge.SetActive(false);
			}
		}

		private bool IsSale()
		{
			return false;
		}
	}
}
