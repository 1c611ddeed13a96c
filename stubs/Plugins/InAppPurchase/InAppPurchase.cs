// Stand-in for the in-app purchase (billing) plug-in's Unity class InAppPurchase: there is no store here.
// A product request is answered at once, but the store knows no product details, so GetProductInfo finds
// nothing; calls are logged.
using System.Collections.Generic;
using UnityEngine;

public static class InAppPurchase
{
    public struct ProductInfo
    {
        public string currency;
    }

    public struct TransactionInfo
    {
        public string receipt;
    }

    static string s_listener;
    static readonly List<string> s_product_ids = new List<string>();
    static bool s_products_downloaded;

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
        Debug.Log("InAppPurchase.RequestProductsData " + string.Join(",", s_product_ids) + ": no store, no product details");
        s_products_downloaded = true;
    }

    public static bool IsProductsDownloaded() { return s_products_downloaded; }

    public static bool GetProductInfo(string productID, ref ProductInfo info) { return false; }

    public static void Destroy()
    {
        Debug.Log("InAppPurchase.Destroy");
        s_listener = null;
        s_product_ids.Clear();
        s_products_downloaded = false;
    }
}
