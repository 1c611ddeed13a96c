// Stand-in for the in-app purchase (billing) plug-in's Unity class InAppPurchase: there is no store here.
// A product request is answered at once: the store knows the products the game added (AddProductID), each
// at one price (USD 0.99). A purchase is answered at once, unpaid; only a test's own call, PayNextPurchase
// (internal, reached by reflection in the test's process), has the next purchase paid, with a receipt of
// the stand-in's. Calls are logged.
using System.Collections.Generic;
using UnityEngine;

public static class InAppPurchase
{
    public struct ProductInfo
    {
        public string currency;
        public int priceMicros;
    }

    public struct TransactionInfo
    {
        public string receipt;
    }

    const string kCurrency = "USD";
    const int kPriceMicros = 990000;

    static string s_listener;
    static readonly List<string> s_product_ids = new List<string>();
    static bool s_products_downloaded;
    static bool s_purchase_finished;
    static TransactionInfo? s_transaction;
    static bool s_pay_next;

    // The listener is the name of the object the plug-in's messages go to.
    public static void Create(string listenerName)
    {
        Debug.Log("InAppPurchase.Create " + listenerName);
        s_listener = listenerName;
        s_product_ids.Clear();
        s_products_downloaded = false;
    }

    public static void AddProductID(string productID)
    {
        if (!s_product_ids.Contains(productID)) s_product_ids.Add(productID);
    }

    public static void RequestProductsData()
    {
        Debug.Log("InAppPurchase.RequestProductsData " + string.Join(",", s_product_ids));
        s_products_downloaded = true;
    }

    public static bool IsProductsDownloaded() { return s_products_downloaded; }

    static bool Knows(string productID) { return s_products_downloaded && s_product_ids.Contains(productID); }

    public static bool GetProductInfo(string productID, ref ProductInfo info)
    {
        if (!Knows(productID)) return false;
        info.currency = kCurrency;
        info.priceMicros = kPriceMicros;
        return true;
    }

    // Buys a product; the payload is the game's id of the purchase, carried in the receipt.
    public static void Purchase(string productID, string payload)
    {
        bool paid = s_pay_next && Knows(productID);
        s_pay_next = false;
        s_transaction = paid ? new TransactionInfo { receipt = "stand-in receipt " + productID + " " + payload } : (TransactionInfo?)null;
        s_purchase_finished = true;
        Debug.Log("InAppPurchase.Purchase " + productID + " " + payload + (paid ? ": paid" : ": not paid"));
    }

    public static bool IsPurchaseFinished() { return s_purchase_finished; }

    // True when the last purchase was paid, with its transaction.
    public static bool GetTransactionInfo(ref TransactionInfo info)
    {
        if (s_transaction == null) return false;
        info = s_transaction.Value;
        return true;
    }

    // A test's own call: the next purchase is paid.
    internal static void PayNextPurchase()
    {
        s_pay_next = true;
    }

    public static void Destroy()
    {
        Debug.Log("InAppPurchase.Destroy");
        s_listener = null;
        s_product_ids.Clear();
        s_products_downloaded = false;
    }
}
