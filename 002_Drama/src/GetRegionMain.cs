/*
 * Derives a region code from the currency of one in-app purchase product. Create adds this
 * component to a new GameObject. Awake sets up InAppPurchase under that object's name and requests
 * product data. Update polls until the data arrives, then maps the currency to one of four codes
 * or null. It passes that result to the callback once and tears InAppPurchase down.
 * getLanguageRegion works separately and reads the country of the device's default Java locale.
 */
using System;
using UnityEngine;

public class GetRegionMain : MonoBehaviour {

  const string IAP_TEST_PRODUCT_ID = "com.dorbetor.valletor.google_gems_set_a";

  System.Action<string> callback;

  public bool complete { get; private set; }

  public static GetRegionMain Create(System.Action<string> callback) {
    GameObject obj = new GameObject("temp_iap_callback_listener");
    GetRegionMain comp = obj.AddComponent<GetRegionMain>();
    comp.callback = callback;
    return comp;
  }

  void Awake() {
    complete = false;
    InAppPurchase.Create(this.name);
    InAppPurchase.AddProductID(IAP_TEST_PRODUCT_ID);
    InAppPurchase.RequestProductsData();
  }

  void Update() {
    if(!complete && InAppPurchase.IsProductsDownloaded()) {
      var info = new InAppPurchase.ProductInfo();
      if(InAppPurchase.GetProductInfo(IAP_TEST_PRODUCT_ID, ref info)) {
        this.callback(getRegionCodeFromCurrencyCode(info.currency));
      } else {
        this.callback(null);
      }
      // Setting complete after the callback means later frames skip this block, so the callback
      // runs once.
      complete = true;
      InAppPurchase.Destroy();
    }
  }

  public static string getLanguageRegion() {
    AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
    AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
    string lang_region = obj_Locale.Call<string>("getCountry");

    return lang_region;
  }

  /// <summary>
  /// A currency that is not listed, or a null currency, falls through to null. For example, "EUR"
  /// gives "ES" and "JPY" gives "PH".
  /// </summary>
  string getRegionCodeFromCurrencyCode(string currencyCode) {
    switch(currencyCode) {
    case "CAD":
    case "MXN":
    case "MXP":
    case "USD":
      return "US";
    case "BGN":
    case "CHF":
    case "CZK":
    case "DKK":
    case "EGP":
    case "EUR":
    case "GBP":
    case "HRK":
    case "HUF":
    case "ILS":
    case "KES":
    case "LTL":
    case "MAD":
    case "NOK":
    case "PLN":
    case "RON":
    case "RSD":
    case "SAR":
    case "SEK":
    case "TRY":
    case "UAH":
    case "ZAR":
      return "ES";
    case "AED":
    case "AUD":
    case "BND":
    case "CNY":
    case "FJD":
    case "HKD":
    case "IDR":
    case "INR":
    case "JPY":
    case "KRW":
    case "MYR":
    case "NZD":
    case "PHP":
    case "PKR":
    case "RUB":
    case "SGD":
    case "THB":
    case "TWD":
    case "YEN":
      return "PH";
    case "ARS":
    case "BOB":
    case "BRL":
    case "CLP":
    case "COP":
    case "PEN":
    case "VEF":
    case "VND":
      return "BR";
    default:
      break;
    }

    return null;
  }

}
