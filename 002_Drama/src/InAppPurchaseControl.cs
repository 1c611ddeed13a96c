using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's side of billing, over the InAppPurchase plug-in. StartInitialize (at login) asks
/// the server which gem products it sells, registers them with the store and, once the store has
/// answered, keeps one ProductInfo per product (Products). Purchase pays for a product through
/// the store; a product the store does not offer cannot be paid for, and the purchase ends
/// unpaid.
/// </summary>
public class InAppPurchaseControl : SingletonBase<InAppPurchaseControl>
{
	/// <summary>
	/// A gem product: what the server gives for it and, when the store offers it, its price.
	/// </summary>
	public class ProductInfo
	{
		public string productID;
		public string name;
		/// <summary>
		/// Gems added, and the free gems among them.
		/// </summary>
		public int addCp;
		public int freeCp;
		public SvCpPrizepackData[] prizes;

		/// <summary>
		/// True when the store offers the product; currency and price come from the store.
		/// </summary>
		public bool inStore;
		public string currency;
		public int priceMicros;
	}

	private List<ProductInfo> m_products = new List<ProductInfo>();
	private SvProductID[] m_server_products;
	private ConnectBase m_connect;
	private bool m_initializing = false;

	public bool IsReady { get; private set; }

	public List<ProductInfo> Products { get { return m_products; } }

	public void StartInitialize()
	{
		if (m_initializing || IsReady)
		{
			return;
		}
		m_initializing = true;
		m_server_products = null;

		InAppPurchase.Create(gameObject.name);
		m_connect = new ConnectBase();
		m_connect.Request(IapCpProductListRequest.Create(), (bool success, ServerWebResponse response) =>
			{
				if (!success)
				{
					m_initializing = false;
					return;
				}
				IapCpProductListResponse res = (IapCpProductListResponse)response;
				m_server_products = res.product_list ?? new SvProductID[0];
				foreach (SvProductID product in m_server_products)
				{
					InAppPurchase.AddProductID(product.product_id);
				}
				InAppPurchase.RequestProductsData();
			}, false);
	}

	private void Update()
	{
		if (!m_initializing || m_server_products == null || !InAppPurchase.IsProductsDownloaded())
		{
			return;
		}
		m_initializing = false;

		m_products.Clear();
		foreach (SvProductID product in m_server_products)
		{
			ProductInfo info = new ProductInfo();
			info.productID = product.product_id;
			info.name = product.item_name;
			info.addCp = product.add_cp;
			info.freeCp = product.cp_free;
			info.prizes = product.prizes ?? new SvCpPrizepackData[0];

			InAppPurchase.ProductInfo store = new InAppPurchase.ProductInfo();
			info.inStore = InAppPurchase.GetProductInfo(product.product_id, ref store);
			info.currency = info.inStore ? store.currency : string.Empty;
			m_products.Add(info);
		}
		IsReady = true;
	}

	public ProductInfo GetProduct(string product_id)
	{
		return m_products.Find((ProductInfo p) => p.productID == product_id);
	}

	/// <summary>
	/// Pays for a product through the store; finished gets true once it is paid.
	/// </summary>
	public void Purchase(string product_id, Action<bool> finished)
	{
		ProductInfo info = GetProduct(product_id);
		InAppPurchase.ProductInfo store = new InAppPurchase.ProductInfo();
		if (info == null || !InAppPurchase.GetProductInfo(product_id, ref store))
		{
			Debug.Log("InAppPurchaseControl.Purchase " + product_id + ": the store does not offer this product, not paid");
			if (finished != null)
			{
				finished(false);
			}
			return;
		}

		// The store offers the product but the plug-in has no way here to take the payment.
		Debug.Log("InAppPurchaseControl.Purchase " + product_id + ": no payment taken, not paid");
		if (finished != null)
		{
			finished(false);
		}
	}
}
