/*
 * Runs the free gacha panel, which uses only the first pack in GachaPack. Start applies that pack,
 * wires the buttons, puts the free banner prefab under m_banner_node, and refreshes the labels.
 * UpdateGachaButton picks which buttons show from the bundle count. A click checks the executor
 * and CanGacha, asks for confirmation in dialog 14, and on accept sends the draw through DoGacha.
 */
using System;
using UnityEngine;

public class GachaContent_Free : GachaContentBase {

	/// <summary>
	/// m_button_single and m_button_1 both ask for a single draw. UpdateGachaButton decides which
	/// of the two is visible.
	/// </summary>
	public 		GachaButton m_button_single;
	public 		GachaButton m_button_1;
	public 		GachaButton m_button_10;
	public		UILabel			m_title;
	public		UILabel			m_title_2;
	public		UILabel			m_title_2_term;


	public		UICustomLabel		m_gacha_point_label;

	public		Transform				m_banner_node;

	private		SvGachaPack 		m_gacha_pack;
	private 	GachaBanner			m_banner;

	public override GachaTypeDef GachaContentType
	{
		get
		{
			return GachaTypeDef.Normal;
		}
	}

	void Start()
	{
		// ApplyGachaPack runs first so that m_gacha_pack is set before the handlers, the banner
		// and the labels use it.
		ApplyGachaPack();

		m_button_single.Init((GameObject go) =>
		{
			this.OnClick_Gacha(m_gacha_pack, false);
		});
		m_button_1.Init( (GameObject go) =>
			{
				this.OnClick_Gacha(m_gacha_pack, false);
			}
		);
		m_button_10.Init( (GameObject go) =>
			{
				this.OnClick_Gacha(m_gacha_pack, true);
			}
		);

		SetBanner();
		UpdateContent();
	}

	private void SetBanner()
	{

		// 【gacha】FreeになったのでガチャバナーをFree専用のに変更
		UnityEngine.Object obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_free_banner.prefab");
		GameObject bannerObject = (GameObject)GameObject.Instantiate(obj);
		// The banner is placed under m_banner_node with unit scale and zero offset, so it sits
		// where the node is.
		bannerObject.transform.parent      = m_banner_node;
		bannerObject.transform.localScale    = Vector3.one;
		bannerObject.transform.localPosition = Vector3.zero;

		m_banner = bannerObject.GetComponent<GachaBanner>();
		// No pickups are passed to the free banner.
		m_banner.Init(m_gacha_pack.banner);
	}

	public override void UpdateContent()
	{
		// ガチャボタン.
		UpdateGachaButton();

		// フリー所持ポイント.
		m_gacha_point_label.SetTagText(Localization.Get("GACHA_POSSESS") + " <icon=font_pp_icon_24> " + SimFunc.GetResourcesStr(UserDataManager.Param.free_gacha_point) );

		// A term message swaps the single title for the two-line title plus term layout.
		bool is_term = !string.IsNullOrEmpty(m_gacha_pack.term_message);
		m_title_2.gameObject.SetActive(is_term);
		m_title_2_term.gameObject.SetActive(is_term);
		m_title.gameObject.SetActive(!is_term);
		string gacha_title = m_gacha_pack.name;
		if (is_term) {
			m_title_2.text = gacha_title;
			m_title_2_term.text = m_gacha_pack.term_message;
		} else {
			m_title.text   = gacha_title;
		}

	}
	public override void ApplyGachaPack()
	{
		if (0 < GachaPack.Count)
		{
			// Only the first pack is used, and it sets the state of the two single-draw buttons.
			m_gacha_pack = GachaPack[0];
			m_button_1.SetState(m_gacha_pack);
			m_button_single.SetState(m_gacha_pack);
		}
	}

	private void UpdateGachaButton()
	{
		int gacha_num = GachaUtil.GetMatomeNum(m_gacha_pack);
		string button_name = Localization.Get("GACHA_NUM");
		string free_point = string.Format(button_name, 1) + "<icon=font_pp_icon_32>" + SimFunc.GetResourcesStr(m_gacha_pack.state_1.discounted_point);
		// A bundle count of 0 or 1 shows only the single button.
		if (gacha_num == 0)
		{
			m_button_single.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_single.SetName(free_point);
		} else if (gacha_num == 1)
		{
			m_button_single.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_single.SetName(free_point);
		} else
		{
			m_button_single.SetActive(false);
			m_button_1.SetActive(true);
			m_button_10.SetActive(true);
			m_button_1.SetName(free_point);
			// The bundle button's price is the unit price times the count. A count of 10 at price
			// 100 shows 1000.
			m_button_10.SetName(string.Format(button_name, gacha_num) + "<icon=font_pp_icon_32>" + SimFunc.GetResourcesStr(GachaUtil.GetPrice(m_gacha_pack) * gacha_num));
		}
	}

	void OnClick_Gacha(SvGachaPack pack, bool selected_multi)
	{
		if (this.executor.IsExecuting)
			return;

		int gacha_num = 1;

		if (selected_multi)
		{
			gacha_num = GachaUtil.GetMatomeNum(pack);
		} else
		{
			int price = GachaUtil.GetPrice(pack);
			// If the player has fewer free points than one draw costs, the count becomes 0 and
			// CanGacha decides whether the draw can go ahead.
			if (UserDataManager.Param.free_gacha_point < price)
				gacha_num = 0;
		}

		if (!GachaUtil.CanGacha(pack, gacha_num))
			return;

		DialogBase.SetContextFormatStrings(new string[]{pack.name, gacha_num.ToString()});
		// The accept button shows the unit price times the count that was chosen.
		DialogBase.SetButtonAcceptFormatString(new string[]{IconTagDef.Get_32(GachaUtil.GetPrimaryTicket_BetweenG1G2(pack)), SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack) * gacha_num)});
		var d = DataTableManager.GetData<UIDialogData>(14);
		d.alignment = NGUIText.Alignment.Center;
		DialogMessage.Open(
			d
			, null
			, (rep) =>
				{
					// Only BUTTON_0 confirms the draw. Any other reply closes the dialog without
					// drawing.
					if (rep == WindowResponse.Reply.BUTTON_0)
					{
						this.DoGacha(pack, gacha_num);
					}
				}
		);
	}
}
