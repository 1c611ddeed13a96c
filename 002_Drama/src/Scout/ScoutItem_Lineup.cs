/*
 * Builds a scout lineup entry by joining the server's per-user item with the scoutLineupList
 * master record. Price, resource, category and group come from the master record; index, param id,
 * count and item kind come from the server. GetPurchaseRequest picks the request type by category,
 * and New links crew entries to their crew data.
 */
namespace Scout
{
    public class ScoutItem_Lineup : ScoutSellingItemBase
    {
        public const int PURCHASED_ID = -1;

        private bool isPurchased = false;

        public int Index { get; private set; }

        public int LineupId { get; private set; }

        public long ParamId { get; private set; }

        public ScoutCategoryDef Category { get; private set; }

        public int ItemKind { get; private set; }

        public bool IsPurchased 
        { 
            get 
            { 
                return isPurchased; 
            } 
            set 
            { 
                isPurchased = value; 
            } 
        }

        public ScoutItem_Lineup(SvUserScoutItemData item, SvUserCrewData crew_data = null)
        {
            PurchaseCategory = PurchaceCategory.Scout;

            var lineup = BaseDataManager.GetBaseData().scoutLineupList[item.lineup_id];

            Index = item.index;
            LineupId = lineup.id;
            ParamId = item.param_id;
            Price = lineup.price;
            Num = item.num;
            Resource = (ReqResource)lineup.resource_type;
            Category = (ScoutCategoryDef)lineup.scout_category_type;
            GroupId = lineup.group_id;
            UserCrewData = crew_data;
            ItemKind = item.item_type;

            // A master record whose id is -1, the same value as PURCHASED_ID, marks the slot as
            // already bought.
            if (lineup.id == -1)
            {
                isPurchased = true;
            }
        }

        public override ServerWebRequestFunctions GetPurchaseRequest()
        {
            int campId = 0;
            // Same campaign rule as the premium shop but with no shop-type check: 17 whenever
            // SCOUT_RATE is valid, otherwise 0.
            if (CampaignUtil.IsCampaignValid(CampaignTypeDef.SCOUT_RATE))
            {
                campId = 17;
            }

            switch (Category)
            {
                case ScoutCategoryDef.Hero:
                case ScoutCategoryDef.StayHero:
                    return GameScoutUserHeroRequest.Create(Index, campId);
                case ScoutCategoryDef.Crew:
                    return GameScoutUserCrewRequest.Create(Index, campId);
                case ScoutCategoryDef.Item:
                    return GameScoutUserItemRequest.Create(Index, campId);
            }

            // Any category other than Hero, StayHero, Crew or Item gets null instead of a request.
            return null;
        }

        public static IScoutItem New(SvUserScoutItemData lineup, SvUserCrewData[] crew_datas)
        {
            // The item is built without crew data. For Crew entries, the crew is found by matching
            // user_crew_id against ParamId and stays null when none matches.
            var item = new ScoutItem_Lineup(lineup);
            if (item.Category == ScoutCategoryDef.Crew)
            {
                item.UserCrewData = LinqWrapper.Linq.FirstOrDefault<SvUserCrewData>(crew_datas, (i) => i.user_crew_id == item.ParamId);
            }
            return item;
        }
    }
}
