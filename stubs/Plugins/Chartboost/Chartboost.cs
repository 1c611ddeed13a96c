// Stand-in for the Chartboost ads SDK's Unity component (ChartboostSDK.Chartboost): no ads here; a tracked
// purchase is logged.
using UnityEngine;

namespace ChartboostSDK
{
    public class Chartboost : MonoBehaviour
    {
        public static void trackInAppGooglePlayPurchaseEvent(string title, string description, string price, string currency, string productID, string purchaseData, string purchaseSignature)
        {
            Debug.Log("Chartboost.trackInAppGooglePlayPurchaseEvent " + productID + " " + price + " " + currency);
        }
    }
}
