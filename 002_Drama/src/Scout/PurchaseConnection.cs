/*
 * Runs one shop purchase for the cell stored in a window's Data, starting as soon as the object is
 * constructed. The constructor branches on the item's purchase category and reserves a hero notice
 * on PubShopHeroGet where the item is a hero. It then calls the matching Purchase overload or
 * Exchange. Purchases go through ResourceConsumeManager.Consume with a resource type, a cost and a
 * response callback; wanted poster exchanges send their request through a ConnectBase directly. On
 * success, each callback updates user data and shows a notice. Most also record a store purchase
 * with the tracking controller. Each then closes the window and marks the cell bought or sold out.
 * Subclasses supply only the premium item cost.
 */
using Valletor.Scripts.Trackers;

namespace Scout
{
    public abstract class PurchaseConnection
    {
        protected DataContainerWindowBase window;

        protected ScoutCell cell;

        protected System.Action<bool> eventFinished;

        /// <summary>
        /// Cost charged for a premium item. The scout subclass applies the scout rate campaign; the
        /// deco shop subclass returns the base price.
        /// </summary>
        public abstract int GetCampaignCost(PremiumShopItem item);

        public PurchaseConnection(DataContainerWindowBase window, System.Action<bool> eventFinished)
        {
            this.window = window;
            this.cell = (ScoutCell)window.Data;
            this.eventFinished = eventFinished;
            IScoutItem purchaceItem = this.cell.data;
            // Hero reservations are made here, before any request is sent, so their checks see
            // user data from before the response handler runs.
            if (purchaceItem.PurchaseCategory == PurchaceCategory.Scout)
            {
                ScoutItem_Lineup item = purchaceItem as ScoutItem_Lineup;

                // Only lineup items with ItemKind 6 reserve a notice; other scout lineup items
                // skip it.
                if (item != null && item.ItemKind == 6)
                {
                    PubShopHeroGet.Instance.ReserveInformation((int)item.ParamId);
                }

                Purchase((ScoutSellingItemBase)purchaceItem);
            }
            else if (purchaceItem.PurchaseCategory == PurchaceCategory.DecorationPoint)
            {
                Purchase((DecorationPointItem)purchaceItem);
            }
            else if (purchaceItem.PurchaseCategory == PurchaceCategory.WantedPoster)
            {
                ScoutItem_WantedPoster item = (ScoutItem_WantedPoster)purchaceItem;
                // Exchange always hands the response hero to CmnResponseProcessing_Hero, so the
                // reservation here is unconditional.
                PubShopHeroGet.Instance.ReserveInformation(item.ItemId);
                Exchange(item);
            }
            else if (purchaceItem.PurchaseCategory == PurchaceCategory.PremiumItem)
            {
                PremiumShopItem item = (PremiumShopItem)purchaceItem;
                if (item.ItemType == 6)
                {
                    PubShopHeroGet.Instance.ReserveInformation(item.ItemId);
                }
                Purchase(item);
            }
        }

        protected void CmnResponseProcessing_Hero(SvUserHeroData hero)
        {
            // Inserts the hero first, then lets PubShopHeroGet show whatever notice the
            // constructor reserved.
            UserDataManager.InsertHero(hero, null);
            PubShopHeroGet.Instance.StartInformation();
        }

        protected void CmnResponseProcessing_Crew(SvUserCrewData crew)
        {
            UserDataManager.InsertCrew(crew);
            if (UIInstantMessage.Instance != null)
            {
                string message = Localization.Get("SCOUT_PURCHASED_HUMAN");
                UIInstantMessage.Instance.Add(message, ColorType.InstMessage_Accept);
            }
        }

        protected void CmnResponseProcessing_Item()
        {
            if (UIInstantMessage.Instance != null)
            {
                string message = Localization.Get("SCOUT_PURCHASED");
                UIInstantMessage.Instance.Add(message, ColorType.InstMessage_Accept);
            }
        }

        public void Purchase(PremiumShopItem item)
        {
            // Point type codes map as 1 Gold, 2 Food, 3 CP, 26 GachaPoint and 27 DecoPoint; any
            // other code keeps the Time default.
            ConsumeType type = ConsumeType.Time;
            switch (item.PointType)
            {
                case 1: type = ConsumeType.Gold; break;
                case 2: type = ConsumeType.Food; break;
                case 3: type = ConsumeType.CP; break;
                case 26: type = ConsumeType.GachaPoint; break;
                case 27: type = ConsumeType.DecoPoint; break;
            }

            System.Action<bool, ServerWebResponse> callback = null;
            if (item.PurchaseCategory == PurchaceCategory.PremiumItem)
            {
                var lineup = item;

                callback = (success, resp) =>
                {
                    if (!success)
                    {
                        return;
                    }
                    GamePurchasePremiumItemResponse res_data = (GamePurchasePremiumItemResponse)resp;

                    // With no soldiers list in the response, the present box dialog is shown
                    // instead of the hero notice. Otherwise only the first soldier's hero is
                    // processed.
                    if (lineup.ItemType == 6)
                    {
                        if (res_data.user_data.soldiers != null)
                        {
                            SvSoldierTeamObj hero = res_data.user_data.soldiers[0];
                            CmnResponseProcessing_Hero(hero.hero);
                        }
                        else
                        {
                            CommonUtil.OpenDialog_SentPresentBox();
                        }
                    }
                    else if (lineup.ItemType == 7)
                    {
                        // For type 7 the crew is taken from the first crew entry of the first
                        // soldier.
                        SvSoldierTeamObj crew = res_data.user_data.soldiers[0];
                        CmnResponseProcessing_Crew(crew.crew_list[0]);
                    }
                    else
                    {
                        CmnResponseProcessing_Item();
                    }

                    // Rebuilding the sold-out state from res_data.result gives the cell the
                    // restock time returned by the server. SetSoldout turns it into a countdown
                    // and a disabled collider.
                    cell.SetSoldout(new PremiumShopItem(res_data.result));
                    this.window.Close();
                };
            }

            // The amount comes from the subclass via GetCampaignCost, so one path serves both the
            // scout and the deco shop.
            ResourceConsumeManager.Consume(type, GetCampaignCost(item),
                                           eventFinished, true, item.GetPurchaseRequest(), callback, null);
        }

        void Purchase(ScoutSellingItemBase item)
        {
            ConsumeType type = ConsumeType.Time;
            switch (item.Resource)
            {
                case ReqResource.Gold: type = ConsumeType.Gold; break;
                case ReqResource.Food: type = ConsumeType.Food; break;
                case ReqResource.Gem: type = ConsumeType.CP; break;
                case ReqResource.GachaPoint: type = ConsumeType.GachaPoint; break;
                case ReqResource.DecoPoint: type = ConsumeType.DecoPoint; break;
            }

            System.Action<bool, ServerWebResponse> callback = null;
            // A callback is built only for Scout category items; other items are still charged but
            // get no response handling here.
            if (item.PurchaseCategory == PurchaceCategory.Scout)
            {
                var lineup = (ScoutItem_Lineup)item;

                callback = (success, resp) 
                  => {
                    if (!success)
                    {
                        return;
                    }

                    if (lineup.Category == ScoutCategoryDef.Hero || lineup.Category == ScoutCategoryDef.StayHero)
                    {
                        GameScoutUserHeroResponse res_data = (GameScoutUserHeroResponse)resp;
                        CmnResponseProcessing_Hero(res_data.hero);
                        // Tracking reports the hero with the scout-rate campaign cost, the same
                        // value charged below.
                        ValletorTrackingController.Instance.trackStorePurchase(res_data.hero, ValletorUtils.getItemDataForResourceType(item.Resource), 0, CampaignUtil.GetCost(item.Price, CampaignTypeDef.SCOUT_RATE, 0));
                    }
                    else if (lineup.Category == ScoutCategoryDef.Crew)
                    {
                        GameScoutUserCrewResponse res_data = (GameScoutUserCrewResponse)resp;
                        CmnResponseProcessing_Crew(res_data.crew);
                        ValletorTrackingController.Instance.trackStorePurchase(res_data.crew, ValletorUtils.getItemDataForResourceType(item.Resource), 0, CampaignUtil.GetCost(item.Price, CampaignTypeDef.SCOUT_RATE, 0));
                        if (UIInstantMessage.Instance != null)
                        {
                            string message = Localization.Get("SCOUT_PURCHASED_HUMAN");
                            UIInstantMessage.Instance.Add(message, ColorType.InstMessage_Accept);
                        }
                    }
                    else if (lineup.Category == ScoutCategoryDef.Item)
                    {
                        ValletorTrackingController.Instance.trackStorePurchase((int)lineup.ParamId, lineup.ItemKind, lineup.Num, ValletorUtils.getItemDataForResourceType(item.Resource), 0, CampaignUtil.GetCost(item.Price, CampaignTypeDef.SCOUT_RATE, 0));
                        CmnResponseProcessing_Item();
                    }
                    this.window.Close();
                    cell.BuildCell_Purchased();
                };
            }

            // Scout lineup items are charged the scout-rate campaign cost computed here,
            // independent of GetCampaignCost.
            ResourceConsumeManager.Consume(type, CampaignUtil.GetCost(item.Price, CampaignTypeDef.SCOUT_RATE, 0),
                                           eventFinished, true, item.GetPurchaseRequest(), callback, null);
        }

        void Purchase(DecorationPointItem item)
        {
            System.Action<bool, ServerWebResponse> callback = null;

            callback = (success, resp) =>
            {
                if (!success)
                {
                    return;
                }

                ValletorTrackingController.Instance.trackStorePurchase(item.ItemId,item.ItemType,item.Num, 27,0,item.Price);

                CmnResponseProcessing_Item();
                this.window.Close();
                cell.BuildCell_Purchased();
            };

            // Decoration point goods are charged their plain Price in DecoPoint with no campaign
            // adjustment, and the same Price is reported to tracking.
            ResourceConsumeManager.Consume(ConsumeType.DecoPoint, item.Price,
                                           eventFinished, true, item.GetPurchaseRequest(), callback, null);
        }

        void Exchange(ScoutItem_WantedPoster item)
        {
            System.Action<bool, ServerWebResponse> callback = null;
            // The poster count is captured before the request so the amount used can be reported:
            // 10 held before and 7 in used_item afterwards reports 3.
            int prevCount = item.CurrentNum;

            callback = (success, resp) =>
            {
                // Unlike the consume-based purchases, this path calls eventFinished itself, on
                // failure as well as success, before any other handling.
                if(eventFinished != null)
                {
                    eventFinished(success);
                }
                
                if (!success)
                {
                    return;
                }

                GameScoutUseWantedPosterResponse res_data = (GameScoutUseWantedPosterResponse)resp;

                CmnResponseProcessing_Hero(res_data.hero);

                SvItemData use_item = res_data.used_item;
                // The returned record replaces the cached entry under its category and id, so the
                // cached count matches the server's.
                UserDataManager.Items[use_item.category][use_item.id] = use_item;
            
                ValletorTrackingController.Instance.trackStorePurchase(res_data.hero, use_item.id,use_item.category,prevCount-use_item.num);
                this.window.Close();
                cell.BuildCell_Purchased();
            };

            // Exchange bypasses ResourceConsumeManager and sends the request on a new ConnectBase.
            ConnectBase conn = new ConnectBase();
            conn.Request(item.GetPurchaseRequest(), callback, false, true, null, null);
        }
    }
}
