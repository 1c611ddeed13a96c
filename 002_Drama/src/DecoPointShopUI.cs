/*
 * Runs the decoration point shop screen. It waits for the background and the base class windows,
 * then requests the lineup and fills the grid with one poster cell per entry, premium items first.
 * Clicking a cell opens an item or hero info window filled from the cell's data. Confirming in
 * that window checks the local decoration point balance for decoration point goods, then starts a
 * purchase through PurchaseConnection_DecoShop. A successful purchase refreshes the point label.
 * m_connector is created in Start and must exist before the lineup request is sent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// デコレーションポイントショップのUI
/// </summary>
public class DecoPointShopUI : PubShopUIBase
{
	private const string BG_NAME = "bg_41.png";

	[SerializeField] private GameObject rootPoint;
	[SerializeField] private UILabel labelPoint;
	[SerializeField] private UILabel refreshTime;

	private ConnectBase m_connector;

	private void Awake()
	{
		// Kept hidden until Start has finished loading; Start turns it back on together with the
		// refresh label.
		rootPoint.SetActive(false);
		refreshTime.text = string.Empty;
	}

	protected override System.Collections.IEnumerator Start()
	{
		// The background loads first, then base.Start creates the info windows. The lineup request
		// is sent only after both, so cells, which are built in its callback, never exist before
		// the windows they open.
		yield return StartCoroutine(LoadBg());
		yield return StartCoroutine(base.Start());

		rootPoint.SetActive(true);
		refreshTime.gameObject.SetActive(true);
		SetDecoPointLabel();

		m_connector = new ConnectBase();

		Connection_GetLineup();
	}

	#region リストの作成
	/// <summary>
	/// 商品のアラインメント
	/// </summary>
	/// <param name="shop_items"></param>
	/// <param name="pre_lineup"></param>
	private void AlignCell(SvUserDecoPointShopItem[] shop_items, SvUserPremiumItemData[] pre_lineup)
	{
		// m_cells is replaced here and must exist before CreateCell, which appends each new cell
		// to it. Capacity is the combined count, e.g. 6 shop items plus 2 premium items gives 8.
		m_cells = new List<ScoutCell>(shop_items.Length + pre_lineup.Length);

		//早期限定
		foreach (var item in pre_lineup)
		{
			var cell = CreateCell();
			AddToGrid(cell.gameObject);

			var data = Scout.PremiumShopItem.New(item);
			cell.BuildCell(data);
		}

		foreach (var item in shop_items)
		{
			var cell = CreateCell();
			AddToGrid(cell.gameObject);

			// A lineup_id of -1 marks an entry already bought. Its cell keeps its grid slot but is
			// blanked and made unclickable by BuildCell_Purchased.
			if (item.lineup_id == -1)
			{
				cell.BuildCell_Purchased();
			}
			else
			{
				cell.BuildCell(Scout.DecorationPointItem.New(item));
			}
		}

		CalcBoardSize(m_cells.Count);
	}
	#endregion

	protected override void OnClicked_Cell(ScoutCell cell)
	{
		if (cell.data.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint)
		{
			var data = (Scout.DecorationPointItem)cell.data;
			m_item_window.SetItem(data.ItemType, data.ItemId, data.Num);
			DataContainerWindowBase.SetButtonText_DecoPoint(m_item_window, data.Price);
			m_current_opening_window = m_item_window;
		}
		else if (cell.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
		{
			var data = (Scout.PremiumShopItem)cell.data;
			var res = ScoutCell.Conv2Enum(data.PointType);
			int price = data.Price;

			// Categories other than Hero, Crew and Item return here without opening any window.
			switch (cell.Category)
			{
				case ScoutCategoryDef.Hero:
					{
						var sv_data = BaseDataManager.GetBaseData().heroList[data.ItemId];
						m_current_opening_window = m_hero_window;
						SetHeroInfoWindow(sv_data);
					}
					break;
				case ScoutCategoryDef.Crew:
					break;
				case ScoutCategoryDef.Item:
					m_item_window.SetItem(data.ItemType, data.ItemId, data.Num);
					m_current_opening_window = m_item_window;
					break;
				default:
					return;
			}
			DataContainerWindowBase.SetButtonText_Scout(m_current_opening_window, cell.Category, res, price);
		}

		m_current_opening_window.eventWindowResponse = OnWindowResponse;
		m_current_opening_window.Data = cell;
		m_current_opening_window.Open();
	}

	private void OnWindowResponse(WindowResponse.Reply reply, DataContainerWindowBase window)
	{
		var cell = (ScoutCell)window.Data;
		var data = cell.data;

		if (data.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint)
		{
			var deco_data = (Scout.DecorationPointItem)data;

			// 足りない場合はダイアログをだす.
			if (UserDataManager.Param.deco_point < deco_data.Price)
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SCOUT_LESS_DECO_POINT"));
				return;
			}
		}

		Connection_Purchase(window);
	}

	private void SetDecoPointLabel()
	{
		string result = SimFunc.GetResourcesStr(UserDataManager.Param.deco_point);
		labelPoint.text = result;
	}

	/// <summary>
	/// コネクション ラインナップ取得
	/// </summary>
	private void Connection_GetLineup()
	{
		// On failure the callback does nothing, so the grid stays empty and the refresh label
		// keeps the empty text set in Awake.
		m_connector.Request(GameGetUserDecorationPointShopLineupRequest.Create(),
			(bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					var api = (GameGetUserDecorationPointShopLineupResponse)response;
					AlignCell(api.shop_items, api.premium_items);
					SetRefreshTime(refreshTime, api.refresh_unix_time);
				}
			},
			false,
			true,
			null,
			null);
	}

	/// <summary>
	/// 購入コネクション
	/// </summary>
	/// <param name="window">購入ウィンドウ</param>
	private void Connection_Purchase(DataContainerWindowBase window)
	{
		var cell = (ScoutCell)window.Data;
		var item = cell.data;

		// Constructing the connection is enough: the base constructor reads the cell from
		// window.Data and sends the request at once. The callback only refreshes the point label
		// after success.
		var connect = new Scout.PurchaseConnection_DecoShop(window,
			(bool success) =>
			{
				if (success)
				{
					SetDecoPointLabel();
				}
			});
	}
}
