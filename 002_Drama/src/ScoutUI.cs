using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scout shop: premium items, the scout lineup (heroes, crew, items) and the wanted posters
/// the player holds enough of to exchange for their hero. A cell opens the info window of its
/// entry; the window's purchase button buys it through PurchaseConnection_Scout, which pays
/// through the resource consumers. The lineup can be reset for gems.
/// </summary>
public class ScoutUI : PubShopUIBase
{
	/// <summary>
	/// Item category of hero wanted posters.
	/// </summary>
	private const int ITEM_HERO_WANTED_POSTER = 18;

	/// <summary>
	/// Premium item type of heroes and of crew.
	/// </summary>
	private const int ITEM_TYPE_HERO = 6;
	private const int ITEM_TYPE_CREW = 7;

	private const string TXT_EXCHANGE = "<icon=font_item_tehai_icon_32> {0}/{1}";

	/// <summary>
	/// Set by ScoutMain's develop switch (the editor's develop scene).
	/// </summary>
	public bool develop = false;

	[SerializeField] private UILabel m_refresh_time;
	[SerializeField] private UIEventListener m_btn_reset;
	[SerializeField] private UICustomLabel m_reset_cost;

	private ConnectBase m_connector;

	private SvUserPremiumItemData[] m_premium_items = new SvUserPremiumItemData[0];
	private SvUserScoutItemData[] m_scout_items = new SvUserScoutItemData[0];
	private SvUserCrewData[] m_scout_crew_datas = new SvUserCrewData[0];
	private int m_reset_cp = 0;

	private void Awake()
	{
		m_refresh_time.text = string.Empty;
		m_cells = new List<ScoutCell>();
	}

	protected override IEnumerator Start()
	{
		// The background comes first, then the shared info windows.
		yield return StartCoroutine(LoadBg());
		yield return StartCoroutine(base.Start());

		m_btn_reset.onClick = OnClicked_Reset;

		m_connector = new ConnectBase();
		Connection_GetLineup();
	}

	#region リストの作成
	/// <summary>
	/// Builds the cells again: premium items, the lineup (bought slots stay as empty places), then
	/// the wanted posters that can be exchanged. keep_premium keeps the premium cells as they are
	/// (a reset's reply has no premium items; a cell shows what was bought since the fetch).
	/// </summary>
	private void AlignCell(bool keep_premium = false)
	{
		List<ScoutCell> kept = new List<ScoutCell>();
		foreach (ScoutCell old in m_cells)
		{
			if (keep_premium && old != null && old.data != null && old.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
			{
				kept.Add(old);
			}
			else if (old != null)
			{
				m_grid.RemoveChild(old.transform);
				old.transform.parent = null;
				Destroy(old.gameObject);
			}
		}
		m_cells = kept;

		foreach (var item in keep_premium ? new SvUserPremiumItemData[0] : m_premium_items)
		{
			var cell = CreateCell();
			AddToGrid(cell.gameObject);
			cell.BuildCell(Scout.PremiumShopItem.New(item));
		}

		foreach (var item in m_scout_items)
		{
			var cell = CreateCell();
			AddToGrid(cell.gameObject);
			if (item.lineup_id == Scout.ScoutItem_Lineup.PURCHASED_ID)
			{
				cell.BuildCell_Purchased();
			}
			else
			{
				cell.BuildCell(Scout.ScoutItem_Lineup.New(item, m_scout_crew_datas));
			}
		}

		if (UserDataManager.Items.ContainsKey(ITEM_HERO_WANTED_POSTER))
		{
			foreach (var poster in UserDataManager.Items[ITEM_HERO_WANTED_POSTER].Values)
			{
				if (0 < poster.num && ItemUtil.CanUse(poster))
				{
					var cell = CreateCell();
					AddToGrid(cell.gameObject);
					cell.BuildCell(Scout.ScoutItem_WantedPoster.New(poster));
				}
			}
		}

		m_grid.Reposition();
		CalcBoardSize(m_cells.Count);
		SetResetCost();
	}
	#endregion

	protected override void OnClicked_Cell(ScoutCell cell)
	{
		DataContainerWindowBase window = null;

		if (cell.data.PurchaseCategory == Scout.PurchaceCategory.Scout)
		{
			var data = (Scout.ScoutItem_Lineup)cell.data;
			switch (data.Category)
			{
				case ScoutCategoryDef.Hero:
				case ScoutCategoryDef.StayHero:
					SetHeroInfoWindow(BaseDataManager.GetBaseData().heroList[(int)data.ParamId]);
					window = m_hero_window;
					break;
				case ScoutCategoryDef.Crew:
					if (data.UserCrewData == null)
					{
						return;
					}
					m_crew_window.SetCrew(data.UserCrewData);
					m_crew_window.m_window.TitleText = string.Format(Localization.Get("SCOUT_INFO_WINDOW_TITLE_CREW"), data.UserCrewData.name);
					window = m_crew_window;
					break;
				case ScoutCategoryDef.Item:
					m_item_window.SetItem(data.ItemKind, (int)data.ParamId, data.Num);
					window = m_item_window;
					break;
				default:
					return;
			}
			DataContainerWindowBase.SetButtonText_Scout(window, data.Category, data.Resource,
				CampaignUtil.GetCost(data.Price, CampaignTypeDef.SCOUT_RATE, 0));
		}
		else if (cell.data.PurchaseCategory == Scout.PurchaceCategory.WantedPoster)
		{
			var data = (Scout.ScoutItem_WantedPoster)cell.data;
			SetHeroInfoWindow(BaseDataManager.GetBaseData().heroList[data.ItemId]);
			window = m_hero_window;
			window.SetButtonText(Localization.Get("SCOUT_BUTTON_EXCHANGE") + " " + string.Format(TXT_EXCHANGE, data.CurrentNum, data.MaxNum));
		}
		else if (cell.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
		{
			var data = (Scout.PremiumShopItem)cell.data;
			switch (cell.Category)
			{
				case ScoutCategoryDef.Hero:
					SetHeroInfoWindow(BaseDataManager.GetBaseData().heroList[data.ItemId]);
					window = m_hero_window;
					break;
				case ScoutCategoryDef.Item:
					m_item_window.SetItem(data.ItemType, data.ItemId, data.Num);
					window = m_item_window;
					break;
				default:
					return;
			}
			// The price charged: PurchaseConnection_Scout applies the scout rate to premium items.
			DataContainerWindowBase.SetButtonText_Scout(window, cell.Category, ScoutCell.Conv2Enum(data.PointType),
				CampaignUtil.GetCost(data.Price, CampaignTypeDef.SCOUT_RATE, 0));
		}
		else
		{
			return;
		}

		m_current_opening_window = window;
		// The windows are shared by all cells, so handler and cell are set on every click.
		m_current_opening_window.eventWindowResponse = OnWindowResponse;
		m_current_opening_window.Data = cell;
		m_current_opening_window.Open();
	}

	private void OnWindowResponse(WindowResponse.Reply reply, DataContainerWindowBase window)
	{
		var cell = (ScoutCell)window.Data;

		// Crew cannot be taken on while the crew not assigned to a hero are at the limit.
		if (IsCrewPurchase(cell.data) && UserDataManager.Param.crew_max <= CrewUtil.GetUnsetCrewCount())
		{
			DialogMessage.Open(DIALOG_KIND.SCOUT_CREW_MAX, null, null);
			return;
		}

		Connection_Purchase(window);
	}

	private static bool IsCrewPurchase(Scout.IScoutItem data)
	{
		if (data.PurchaseCategory == Scout.PurchaceCategory.Scout)
		{
			return ((Scout.ScoutItem_Lineup)data).Category == ScoutCategoryDef.Crew;
		}
		if (data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
		{
			return ((Scout.PremiumShopItem)data).ItemType == ITEM_TYPE_CREW;
		}
		return false;
	}

	private void SetResetCost()
	{
		if (m_reset_cost != null)
		{
			int cost = CampaignUtil.GetCost(m_reset_cp, CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE, 0);
			m_reset_cost.SetTagText(IconTagDef.Get_24(3) + SimFunc.GetResourcesStr(cost));
		}
	}

	private void OnClicked_Reset(GameObject go)
	{
		SeManager.PlaySelect();
		int cost = CampaignUtil.GetCost(m_reset_cp, CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE, 0);
		DialogBase.SetContextFormatStrings(new string[] { SimFunc.GetResourcesStr(cost) });
		UIDialogData dialog = new UIDialogData(Localization.Get("SCOUT_RESET_TITLE"), Localization.Get("SCOUT_RESET_CONTEXT"),
			DialogBase.Type.YesNo, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
		DialogMessage.Open(dialog, null, (WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.Accept)
				{
					Connection_Reset(cost);
				}
			});
	}

	/// <summary>
	/// コネクション ラインナップ取得
	/// </summary>
	private void Connection_GetLineup()
	{
		m_connector.Request(GameGetUserScoutLineupRequest.Create(),
			(bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					var api = (GameGetUserScoutLineupResponse)response;
					m_premium_items = api.premium_items ?? new SvUserPremiumItemData[0];
					m_scout_items = api.scout_items ?? new SvUserScoutItemData[0];
					m_scout_crew_datas = api.scout_crew_datas ?? new SvUserCrewData[0];
					m_reset_cp = api.reset_cp;
					AlignCell();
					SetRefreshTime(m_refresh_time, api.refresh_unix_time);
				}
			},
			false,
			true,
			null,
			null);
	}

	/// <summary>
	/// Resets the lineup for gems; the gem consumer checks the balance (and offers the gem shop).
	/// </summary>
	private void Connection_Reset(int cost)
	{
		int campaign_id = CampaignUtil.GetCampaignID(CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE);
		ResourceConsumeManager.Consume(ConsumeType.CP, cost, null, true,
			GameResetUserScoutLineupRequest.Create(campaign_id),
			(bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					var api = (GameResetUserScoutLineupResponse)response;
					m_scout_items = api.scout_items ?? new SvUserScoutItemData[0];
					m_scout_crew_datas = api.scout_crew_datas ?? new SvUserCrewData[0];
					m_reset_cp = api.reset_cp;
					AlignCell(true);
				}
			});
	}

	/// <summary>
	/// 購入コネクション
	/// </summary>
	private void Connection_Purchase(DataContainerWindowBase window)
	{
		// Creating the connection starts the purchase.
		new Scout.PurchaseConnection_Scout(window, null);
	}
}
