using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gem shop: one cell per gem product the server sells. A cell asks to confirm and then buys
/// through the store (InAppPurchaseControl); an unpaid purchase shows the "not completed" dialog.
/// Closing replies Purchased when something was bought, Close otherwise.
/// </summary>
public class ShopWindow : WindowContentBase
{
	public enum Reply
	{
		Close,
		Purchased,
	}

	[SerializeField] private Object m_cell_prefab;
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private UIScrollView m_scroll_view;

	private System.Action m_opened;
	private System.Action<Reply> m_closed;
	private Reply m_reply = Reply.Close;
	private bool m_purchasing = false;

	public static ShopWindow Open(System.Action opened, System.Action<Reply> closed)
	{
		ShopWindow window = WindowBase.Create<ShopWindow>(CUIPrefabName.SHOP_WINDOW, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "shop_window");
		window.m_opened = opened;
		window.m_closed = closed;
		window.SetTitle(Localization.Get("SHOP_TITLE"));
		window.BuildList();
		window.Open();
		return window;
	}

	private void BuildList()
	{
		foreach (Shop.ShopItem item in GetItems())
		{
			GameObject cell = (GameObject)Instantiate(m_cell_prefab);
			m_grid.AddChild(cell.transform);
			cell.transform.localScale = Vector3.one;

			string text = item.name + "\n" + IconTagDef.Get_24(3) + SimFunc.GetResourcesStr(item.num);
			if (0 < item.num_free)
			{
				text += " (+" + SimFunc.GetResourcesStr(item.num_free) + ")";
			}
			if (!string.IsNullOrEmpty(item.price))
			{
				text += "\n" + item.price;
			}
			// The window opens after the list is built, so the cell is still inactive here.
			UICustomLabel label = cell.GetComponentInChildren<UICustomLabel>(true);
			if (label != null)
			{
				label.SetTagText(text);
			}

			Shop.ShopItem clicked = item;
			UIEventListener listener = cell.GetComponentInChildren<UIEventListener>(true);
			if (listener != null)
			{
				listener.onClick = (GameObject go) => OnItemClicked(clicked);
			}
		}
		m_grid.Reposition();
		if (m_scroll_view != null)
		{
			m_scroll_view.ResetPosition();
		}
	}

	/// <summary>
	/// The products the server sells, with the store's price where the store knows it.
	/// </summary>
	private static List<Shop.ShopItem> GetItems()
	{
		List<Shop.ShopItem> items = new List<Shop.ShopItem>();
		InAppPurchaseControl control = SingletonBase<InAppPurchaseControl>.Instance;
		if (control == null)
		{
			return items;
		}
		foreach (InAppPurchaseControl.ProductInfo info in control.Products)
		{
			Shop.ShopItem item = new Shop.ShopItem();
			item.product_id = info.productID;
			item.name = info.name;
			item.num = info.addCp;
			item.num_free = info.freeCp;
			item.price = info.inStore ? string.Format("{0} {1:0.##}", info.currency, info.priceMicros / 1000000.0) : string.Empty;
			items.Add(item);
		}
		return items;
	}

	/// <summary>
	/// A product was pressed: confirm, then buy.
	/// </summary>
	private void OnItemClicked(Shop.ShopItem item)
	{
		if (m_purchasing)
		{
			return;
		}
		SeManager.PlaySelect();
		DialogBase.SetContextFormatStrings(new string[] { item.name, item.price });
		DialogMessage.Open(DIALOG_KIND.SHOP_PURCHASE_CONFIRM, null, (WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.Accept)
				{
					Purchase(item);
				}
			});
	}

	private void Purchase(Shop.ShopItem item)
	{
		InAppPurchaseControl control = SingletonBase<InAppPurchaseControl>.Instance;
		if (control == null)
		{
			OnPurchaseFinished(false);
			return;
		}
		m_purchasing = true;
		control.Purchase(item.product_id, OnPurchaseFinished);
	}

	private void OnPurchaseFinished(bool paid)
	{
		m_purchasing = false;
		if (paid)
		{
			m_reply = Reply.Purchased;
		}
		else
		{
			DialogMessage.Open(DIALOG_KIND.SHOP_PURCHASE_UNCOMPLETE, null, null);
		}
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
