/*
 * Runs the premium gacha panel. ApplyGachaPack sorts the packs by id and keeps the lowest as
 * pack_1 and the highest as pack_2. The held ticket count and whether pack_2 exists decide between
 * one ticket button and a pair of buttons. The banner prefab is chosen from pack_1's type and fed
 * its pickup lineups. A click checks the executor and CanGacha, confirms in dialog 13, and on
 * accept sends the draw through DoGacha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaContent_Rare : GachaContentBase {

	[SerializeField] protected UIEventListener	m_preview_list_btn;

	public		GachaButton 	m_button_1;
	public		GachaButton 	m_button_10;
	public		GachaButton 	m_button_ticket;
	public		UILabel					m_title;
	public		UILabel					m_title_2;
	public		UILabel					m_title_2_term;
	public		UICustomLabel		m_ticket_possess;

	public		Transform				m_banner_node;

	private		SvGachaPack 		pack_1;
	private		SvGachaPack 		pack_2;
	private 	GachaBanner			m_banner;

	public override GachaTypeDef GachaContentType
	{
		get
		{
			return GachaTypeDef.Premium;
		}
	}

	void Start()
	{
		ApplyGachaPack();

		m_button_1.Init( (GameObject go) =>
			{
				// The ticket button and m_button_1 both draw pack_1. Only m_button_10 uses pack_2.
				this.OnClick_Gacha(pack_1);
			}
		);
		this.m_button_ticket.Init( (GameObject go) =>
			{
				this.OnClick_Gacha(pack_1);
			}
		);
		this.m_button_10.Init( (GameObject go) =>
			{
				this.OnClick_Gacha(pack_2);
			}
		);

		//支給品のみ一覧ボタングループ.
		m_preview_list_btn.onClick = this.OnClick_ViewList;

		// UpdateContent reads pack_1 and pack_2, so it must run after ApplyGachaPack.
		UpdateContent();
		SetPickup();
	}

	private void SetPickup()
	{
		UnityEngine.Object resource = null;
		// Type 6 loads the step-up prefab. Any other type loads the rare pickup prefab.
		if(pack_1.gacha_type == 6)	// ステップアップ
		{
			resource = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_stepup_banner.prefab");
		}
		else	// ピックアップ
		{
			resource = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare_banner.prefab");
		}

		GameObject bannerObject = (GameObject)GameObject.Instantiate(resource);
		bannerObject.transform.parent      = m_banner_node;
		bannerObject.transform.localScale    = Vector3.one;
		bannerObject.transform.localPosition = Vector3.zero;

		m_banner = bannerObject.GetComponent<GachaBanner>();

		List<SvGachaLineup> pickups = new List<SvGachaLineup>();
		foreach (var lineup in pack_1.lineup_list)
		{
			// Only lineups with is_pickup equal to 1 are passed to the banner, and they keep their
			// lineup order.
			if (1 == lineup.is_pickup)
				pickups.Add(lineup);
		}
		m_banner.Init(pack_1.banner, pickups.ToArray());
	}

	public override void UpdateContent()
	{
		SvItemData ticket_data = UserDataManager.GetItemData(10);
		int ticket_num = 0;
		bool is_ticket = false;
		if (null != ticket_data && null != this.pack_1)
		{
			// The ticket layout is used only when the player holds at least one ticket and pack_1
			// requires tickets.
			is_ticket = (0 < ticket_data.num) && GachaUtil.IsGachaTicketRequire(this.pack_1);
			ticket_num = ticket_data.num;
		}

		//所持数によってどのボタンを押せるかを変更する.
		bool is_single = ((is_ticket || this.pack_2 == null));
		this.m_button_ticket.SetActive( is_single );
		this.m_button_1.SetActive( !is_single );
		this.m_button_10.SetActive( !is_single );

		// The label is cleared first so that text from an earlier refresh does not remain when
		// nothing new is written.
		m_ticket_possess.Clear();
		m_ticket_possess.text = string.Empty;
		if (is_ticket)
		{
			// チケット数.
			m_ticket_possess.SetTagText(Localization.Get("GACHA_POSSESS") + "<icon=font_item_gacha_ticket_icon_24>" + ticket_num);
			m_button_ticket.SetName("<icon=font_item_gacha_ticket_icon_32>" + 1);
		} else
		{
			string gacha_count = Localization.Get("GACHA_NUM");
			string gem_gacha = string.Format(gacha_count, pack_1.num) + IconTagDef.Get_32(pack_1.state_1.ticket_id) + SimFunc.GetResourcesStr(pack_1.state_1.discounted_point);
			if (pack_2 != null)
			{
				m_button_1.SetName(gem_gacha);
				string gem_1_gacha = string.Format(gacha_count, pack_2.num) + IconTagDef.Get_32(pack_2.state_1.ticket_id) + SimFunc.GetResourcesStr(pack_2.state_1.discounted_point);
				m_button_10.SetName(gem_1_gacha);
			} else
			{
				// In the single-pack layout, pack_1's message takes the label that would otherwise
				// show the ticket count.
				if(!string.IsNullOrEmpty(pack_1.message))
				{
					m_ticket_possess.SetTagText(pack_1.message);
				}
				m_button_ticket.SetName(gem_gacha);
			}
		}

		// ピックアップガチャ期間を考慮して、ガチャタイトル [ガチャ名] と 現在ガチャバナー期間の間に期間メッセージを表示させる
		// 期間メッセージ表示有無で、専用の電光掲示板を使う
		bool flag = !string.IsNullOrEmpty(pack_1.term_message);
		m_title_2.gameObject.SetActive(flag);
		// 期間メッセージ
		m_title_2_term.gameObject.SetActive(flag);
		// ガチャタイトル
		m_title.gameObject.SetActive(!flag);
		string gacha_title = pack_1.name;
		if (flag) {
			m_title_2.text = gacha_title;
			m_title_2_term.text = pack_1.term_message;
		} else {
			m_title.text   = gacha_title;
		}
	}

	public override void ApplyGachaPack()
	{
		// idで昇順ソート.
		GachaPack.Sort((SvGachaPack a, SvGachaPack b) =>
			{
				return a.id - b.id;
			}
		);

		pack_1 = null;
		pack_2 = null;
		foreach (var pack in GachaPack)
		{
			if (null == pack_1)
			{
				pack_1 = pack;
				this.m_button_ticket.SetState(this.pack_1);
				this.m_button_1.SetState(this.pack_1);
			} else
			{
				pack_2 = pack;
				this.m_button_10.SetState(this.pack_2);
			}
		}
	}

	void OnClick_ViewList(GameObject go)
	{
		//一覧をウィンドウで表示する.
		GachaItemPreviewWindow.Open(this.pack_1, GachaMain.s_lineup_message);
	}

	void OnClick_Gacha(SvGachaPack pack)
	{
		if (this.executor.IsExecuting)
			return;

		int gacha_num = GachaUtil.GetMatomeNum(pack);
		if (!GachaUtil.CanGacha(pack, gacha_num))
			return;

		DialogBase.SetContextFormatStrings(new string[]{pack.name, gacha_num.ToString()});
		// Unlike the free panel, the accept button shows GetPrice(pack) as it is, without
		// multiplying by the draw count.
		DialogBase.SetButtonAcceptFormatString(new string[]{IconTagDef.Get_32(GachaUtil.GetPrimaryTicket_BetweenG1G2(pack)), SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack))});
		var d = DataTableManager.GetData<UIDialogData>(13);
		d.alignment = NGUIText.Alignment.Center;


		DialogMessage.Open(
			d
			, null
			, (rep) =>
				{
					if (rep == WindowResponse.Reply.BUTTON_0)
					{
						// The bundle count is read again when the draw is confirmed, instead of
						// reusing gacha_num.
						this.DoGacha(pack, GachaUtil.GetMatomeNum(pack));
					}
				}
		);
	}
}
