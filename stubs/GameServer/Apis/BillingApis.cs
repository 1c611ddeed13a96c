// Stand-in for the game server's billing APIs (Google Play, App Store, the gem product list, the age
// checks). Nothing is ever paid here: starting a purchase is refused (CP_ERROR) and completing one
// grants nothing (stat 0). The product list is shown so the shop can open.
using GameServer.Protocol;

namespace GameServer.Apis;

static class BillingApis
{
    const string kNotPaid = "purchases are not available";

    public static void Register(ApiRouter router)
    {
        router.Add("google/StartIapPurchaseGoogle", StartPurchase);
        router.Add("apple/StartIapPurchaseApple", StartPurchase);
        router.Add("google/CompleteIapPurchaseGoogle", CompletePurchase);
        router.Add("apple/CompleteIapPurchaseApple", CompletePurchase);
        router.Add("iap/CpProductList", call => call.Set("product_list", call.World.Catalog.CpProducts));
        router.Add("iap/ConfirmIapUnderAge", call => throw ResCodes.Fail(ResCodes.CP_ERROR, kNotPaid));
        router.Add("iap/UserAgeChangeExec", call => call.Set("limit", 0));
    }

    static void StartPurchase(ApiCall call)
    {
        throw ResCodes.Fail(ResCodes.CP_ERROR, kNotPaid);
    }

    /// <summary>A purchase the store reports is not taken: no gems, stat 0.</summary>
    static void CompletePurchase(ApiCall call)
    {
        call.Set("cp", 0);
        call.Set("cp_destination", 0);
        call.Set("msg", kNotPaid);
        call.Set("stat", 0);
    }
}
