/*
 * Wraps one premium shop entry from server data as a scout item and copies its fields once in the
 * constructor. GetPurchaseRequest sends the LineupId plus a campaign id. That id is chosen each
 * time a request is built, not at construction, so a campaign that starts or ends after the item
 * exists still affects the purchase.
 */
namespace Scout
{
    public class PremiumShopItem : IScoutItem
    {
        public PremiumShopItem(SvUserPremiumItemData item_data)
        {
            LineupId = item_data.lineup_id;
            ItemId = item_data.item_id;
            ItemType = item_data.item_type;
            Num = item_data.item_num;
            Price = item_data.price;
            PointType = item_data.point_type;
            RestockTime = item_data.tm_restock;
            ShopType = item_data.shop_type;
        }

        public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.PremiumItem; } }

        public int LineupId { get; private set; }

        public int ItemId { get; private set; }

        public int ItemType { get; private set; }

        public int PointType { get; private set; }

        public int Price { get; private set; }

        public int Num { get; private set; }

        public long RestockTime { get; private set; }

        public int ShopType { get; private set; }

        public ServerWebRequestFunctions GetPurchaseRequest()
        {
            int campId = 0;
            // Campaign id 17 is sent only when the shop type is 1 and the SCOUT_RATE campaign is
            // valid; every other case sends 0.
            if (ShopType == 1 && CampaignUtil.IsCampaignValid(CampaignTypeDef.SCOUT_RATE))
            {
                campId = 17;
            }

            return GamePurchasePremiumItemRequest.Create(LineupId, campId);
        }

        public static IScoutItem New(SvUserPremiumItemData item)
        {
            return new PremiumShopItem(item);
        }
    }
}
