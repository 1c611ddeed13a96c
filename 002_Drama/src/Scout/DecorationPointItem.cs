/*
 * Wraps one decoration-point shop entry from server data as a scout item. The constructor copies
 * the server fields into read-only properties, and GetPurchaseRequest builds the purchase call
 * from the entry's Index rather than its lineup id.
 */
namespace Scout
{
    public class DecorationPointItem : IScoutItem
    {
        public const int PURCHASED_ID = -1;

        public DecorationPointItem(SvUserDecoPointShopItem item_data)
        {
            Index = item_data.index;
            LineupId = item_data.lineup_id;
            ItemId = item_data.item_id;
            ItemType = item_data.item_type;
            Num = item_data.item_num;
            Price = item_data.price;
        }

        public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.DecorationPoint; } }

        public int Index { get; private set; }

        public int LineupId { get; private set; }

        public int ItemId { get; private set; }

        public int ItemType { get; private set; }

        public int Price { get; private set; }

        public int Num { get; private set; }

        public ServerWebRequestFunctions GetPurchaseRequest()
        {
            // Only Index is sent; none of the other copied fields are part of the request.
            return GamePurchaseDecorationPointShopItemRequest.Create(Index);
        }

        public static IScoutItem New(SvUserDecoPointShopItem item)
        {
            return new DecorationPointItem(item);
        }
    }
}
