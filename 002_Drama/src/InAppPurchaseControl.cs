using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's side of billing, over the InAppPurchase plug-in. StartInitialize (at login) asks
/// the server which gem products it sells, registers them with the store and, once the store has
/// answered, keeps one ProductInfo per product (Products). Purchase buys a product: the server
/// starts the purchase, the store takes the payment and, once paid, the server completes it with
/// the store's receipt and credits the gems (its user_data), and the purchase is tracked. A
/// product the store does not offer, or a payment the store does not take, ends unpaid.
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

	/// <summary>
	/// The purchase waiting for the store: its product, the server's id of it, and who is told.
	/// </summary>
	private ProductInfo m_purchase_product;
	private string m_purchase_uniq_id;
	private Action<bool> m_purchase_finished;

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
		if (m_purchase_product != null && InAppPurchase.IsPurchaseFinished())
		{
			CompletePurchase();
		}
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
			info.priceMicros = store.priceMicros;
			m_products.Add(info);
		}
		IsReady = true;
	}

	public ProductInfo GetProduct(string product_id)
	{
		return m_products.Find((ProductInfo p) => p.productID == product_id);
	}

	/// <summary>
	/// Buys a product through the server and the store; finished gets true once it is paid and
	/// credited.
	/// </summary>
	public void Purchase(string product_id, Action<bool> finished)
	{
		ProductInfo info = GetProduct(product_id);
		InAppPurchase.ProductInfo store = new InAppPurchase.ProductInfo();
		if (info == null || !InAppPurchase.GetProductInfo(product_id, ref store))
		{
			Debug.Log("InAppPurchaseControl.Purchase " + product_id + ": the store does not offer this product, not paid");
			End(finished, false);
			return;
		}

		m_connect.Request(GoogleStartIapPurchaseGoogleRequest.Create(product_id), (bool success, ServerWebResponse response) =>
			{
				if (!success)
				{
					End(finished, false);
					return;
				}
				GoogleStartIapPurchaseGoogleResponse res = (GoogleStartIapPurchaseGoogleResponse)response;
				m_purchase_product = info;
				m_purchase_uniq_id = res.uniq_id;
				m_purchase_finished = finished;
				InAppPurchase.Purchase(res.item_id, res.uniq_id);
			});
	}

	/// <summary>
	/// The store has answered: a paid purchase is completed on the server with the store's receipt.
	/// </summary>
	private void CompletePurchase()
	{
		ProductInfo info = m_purchase_product;
		Action<bool> finished = m_purchase_finished;
		m_purchase_product = null;
		m_purchase_finished = null;

		InAppPurchase.TransactionInfo transaction = new InAppPurchase.TransactionInfo();
		if (!InAppPurchase.GetTransactionInfo(ref transaction))
		{
			Debug.Log("InAppPurchaseControl.Purchase " + info.productID + ": the store took no payment, not paid");
			End(finished, false);
			return;
		}
		m_connect.Request(GoogleCompleteIapPurchaseGoogleRequest.Create(m_purchase_uniq_id, transaction.receipt), (bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					GoogleCompleteIapPurchaseGoogleResponse res = (GoogleCompleteIapPurchaseGoogleResponse)response;
					if (Valletor.Scripts.Trackers.ValletorTrackingController.Instance != null)
					{
						Valletor.Scripts.Trackers.ValletorTrackingController.Instance.onTrackPurchaseSuccess(transaction, info, res.cp, res.cp_destination);
					}
				}
				End(finished, success);
			});
	}

	private static void End(Action<bool> finished, bool paid)
	{
		if (finished != null)
		{
			finished(paid);
		}
	}
}
