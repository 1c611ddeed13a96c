// Stand-in for the game server's billing APIs (Google Play, App Store, the gem product list, the age
// checks). Starting a purchase of a product of the catalog's CpProducts gives it a uniq_id; completing
// that purchase (the store's receipt is taken as it comes) credits the product's gems, add_cp to the paid
// gems and cp_free to the free ones, once. Whether anything is paid is the store's answer, on the client.
using GameServer.Models;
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

    static SvProductID Product(ApiCall call, string productId)
    {
        SvProductID product = call.World.Catalog.CpProducts.Find(p => p.product_id == productId);
        if (product == null)
        {
            throw ResCodes.Fail(ResCodes.CP_ERROR, "no gem product " + productId);
        }
        return product;
    }

    static void StartPurchase(ApiCall call)
    {
        SvProductID product = Product(call, call.Request.Str("product_id"));
        string uniqId = "iap" + call.World.NewId();
        call.World.StartedPurchases[uniqId] = product.product_id;
        call.Set("need_parental_confirm", 0);
        call.Set("item_id", product.product_id);
        call.Set("uniq_id", uniqId);
    }

    /// <summary>The started purchase's gems are credited; cp is the gems added, cp_destination 0 the player's gems.</summary>
    static void CompletePurchase(ApiCall call)
    {
        string productId;
        if (!call.World.StartedPurchases.Remove(call.Request.Str("uniq_id"), out productId))
        {
            throw ResCodes.Fail(ResCodes.CP_ERROR, "no purchase started with this uniq_id");
        }
        SvProductID product = Product(call, productId);
        call.State.Cp.cp_buy += product.add_cp;
        // GainCp adds the free gems and counts the total anew.
        call.World.Wallet.GainCp(product.cp_free);
        call.Set("cp", product.add_cp + product.cp_free);
        call.Set("cp_destination", 0);
        call.Set("msg", "");
        call.Set("stat", 1);
        call.Changes(UserSection.Cp);
    }
}
