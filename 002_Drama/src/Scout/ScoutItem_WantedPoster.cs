/*
 * Wraps an owned wanted-poster item as a scout item. It keeps the server item and, when the hero
 * master list has the same id, that hero's record. CurrentNum reads the owned count, MaxNum reads
 * the hero's wanted_poster value, and using the item sends its id.
 */
namespace Scout
{
    public class ScoutItem_WantedPoster : IScoutItem
    {
        public ScoutItem_WantedPoster(SvItemData item_data)
        {
            this.item_data = item_data;

            // The lookup is guarded, so an unknown id leaves hero_data null instead of throwing
            // here.
            if (BaseDataManager.GetBaseData().heroList.ContainsKey(item_data.id))
            {
                hero_data = BaseDataManager.GetBaseData().heroList[item_data.id];
            }

            ItemId = item_data.id;
        }

        public PurchaceCategory PurchaseCategory { get { return PurchaceCategory.WantedPoster; } }

        private SvItemData item_data;

        private SvHeroData hero_data;

        public int ItemId { get; private set; }

        public int CurrentNum { get { return item_data.num; } }

        public int MaxNum { get { return hero_data.wanted_poster; } }

        public SvItemData ItemData { get { return item_data; } }

        public ServerWebRequestFunctions GetPurchaseRequest()
        {
            return GameScoutUseWantedPosterRequest.Create(item_data.id);
        }

        public static IScoutItem New(SvItemData item)
        {
            return new ScoutItem_WantedPoster(item);
        }
    }
}
