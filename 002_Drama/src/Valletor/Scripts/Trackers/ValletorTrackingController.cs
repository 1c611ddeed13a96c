/*
 * Collects gameplay, session, purchase and A/B-test analytics and sends them to three SDKs:
 * Chartboost, AppsFlyer and DeltaDNA. The first Update call sets up every SDK. Later frames watch
 * the intro tutorial and the login state, and send one-time events when those change. Public track
 * methods build DeltaDNA EventBuilder and ProductBuilder payloads, and most of them end in
 * trackTransaction or trackDeltaDnaEvent. The A/B group lives in _abGroup. It is filled by a debug
 * override or by a DeltaDNA engagement, then confirmed with a server request that runs the queued
 * listeners once. addAbGroup throws until that group is set.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using ChartboostSDK;
using DeltaDNA;
using Valletor.Scripts.Util;
using UnityEngine;

namespace Valletor.Scripts.Trackers
{
    /// <summary>
    /// A single instance is reached through SingletonBase. State such as the session start time,
    /// the one-time flags and the A/B listener chain lives on that instance, so every tracking call
    /// shares it.
    /// </summary>
    public class ValletorTrackingController : SingletonBase<ValletorTrackingController>
    {
        #region AppsFlyer constants

        /// <summary>
        /// Passed to AppsFlyer.setAppsFlyerKey during initializeAppsFlyer. Only the Android app id
        /// below is passed to setAppID.
        /// </summary>
        protected const string AF_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
        protected const string AF_ANDROID_ID = "YOUR_ANDROID_APP_ID";
        protected const string AF_IOS_ID = "YOUR_IOS_APP_ID";

        /// <summary>
        /// The AF_NAME_ constants are AppsFlyer event names and the AF_PARAM_ constants are keys in
        /// their parameter dictionaries. IapTrackingData.toDictionary and the onTutorialComplete
        /// and onRetentionLogin methods build those dictionaries.
        /// </summary>
        protected const string AF_NAME_IAP = "af_purchase";
        protected const string AF_PARAM_IAP_PRODUCT_ID = "af_content_id";
        protected const string AF_PARAM_IAP_PRICE = "af_revenue";
        protected const string AF_PARAM_IAP_RECEPT = "af_receipt_id";
        protected const string AF_PARAM_IAP_CURRENCY = "af_currency";
        protected const string AF_NAME_TUTORIAL_COMPLETE = "af_tutorial_completion";
        protected const string AF_PARAM_SUCCESS = "af_success";
        protected const string AF_NAME_3DAY_RETENTION = "af_achievement_unlocked";
        protected const string AF_PARAM_DESC = "af_description";

        /// <summary>
        /// Days added to the stored account creation time to get the retention threshold. For
        /// example, an account created on the 1st reaches the threshold on the 4th, at the same
        /// time of day.
        /// </summary>
        protected const int NUM_DAYS_LOG_RETENTION = 3;

        #endregion


        #region DeltaDNA tracking constants

        /// <summary>
        /// Default returned by PlayerPrefs.GetString when a key is absent, so Update can tell a
        /// missing creation or login time from a real one.
        /// </summary>
        protected const string DEFAULT_EMPTY_PREF_VALUE = "NONE";
        protected const string COLLECT_URL = "http://collect-YOUR-ENVIRONMENT.deltadna.net/collect/api";
        protected const string ENGAGE_URL = "http://engage-YOUR-ENVIRONMENT.deltadna.net";

        #endregion

        #region ABTestRelated
        
        /// <summary>
        /// Used as the DeltaDNA event name when a session starts in trackStartStop. Being public,
        /// it can also be passed to setAbGroup as the decision point.
        /// </summary>
        public const string AB_DECISION_POINT_GAME_STARTED = "gameStarted";

        /// <summary>
        /// Form field name written by addAbGroup. AB_GROUP_RESPONSE_PARAMETER is the key read from
        /// the engagement response's "parameters" dictionary.
        /// </summary>
        private const string AB_GROUP_FIELD_NAME = "ab_group";
        private const string AB_GROUP_RESPONSE_PARAMETER = "abGroup";

        /// <summary>
        /// PlayerPrefs key written and removed by the debug A/B setters. getDebugAbGroup does not
        /// read it.
        /// </summary>
        private const string DEBUG_AB_GROUP_PLAYER_PREFS_KEY = "AB_GROUP";
        /// <summary>
        /// Fallback group stored when startDdnaSdk gets an empty key or when the engagement
        /// response carries no group.
        /// </summary>
        private const string DEFAULT_AB_GROUP = "";

        #endregion


        #region Variables

        /// <summary>
        /// Holds the Chartboost component. Created once in initializeChartBoost and kept across
        /// scene loads.
        /// </summary>
        protected GameObject chartBoostGameObject;

        /// <summary>
        /// False until the first Update has run initTrackers. Until then, OnApplicationPause sends
        /// no session events.
        /// </summary>
        protected bool hasInitialized;
        /// <summary>
        /// True while the intro tutorial has been seen as not done. The switch back to false is
        /// what triggers the one-time tutorial completion event.
        /// </summary>
        protected bool waitingForFtueToComplete;
        /// <summary>
        /// Set once the post-login block in Update has run, so the session start, new-player and
        /// retention checks happen only once per app run.
        /// </summary>
        protected bool checkedAccountAge;
        /// <summary>
        /// Session start as a UTC file time, in 100-nanosecond ticks. Zero means no session is
        /// open, which makes a stop event be skipped.
        /// </summary>
        protected long sessionStartTime;

        /// <summary>
        /// Null means no group is known yet. setAbGroup treats a non-null value as a ready override
        /// and skips the engagement request.
        /// </summary>
        protected string _abGroup;
        /// <summary>
        /// Set by the first setAbGroup call. From then on, the debug setters no longer change
        /// _abGroup, and later setAbGroup calls only queue their delegates.
        /// </summary>
        protected bool _processedAbGroup;
        /// <summary>
        /// Starts as an empty lambda so it can be invoked even with no listeners.
        /// sendSetAbGroupRequest sets it to null after firing, and setAbGroup reads null as
        /// "already done" and runs new delegates at once.
        /// </summary>
        protected Action _abGroupSetListeners = () => {};

        #endregion

        #region Classes

        /// <summary>
        /// Carries the purchase details shared by the Chartboost, AppsFlyer and DeltaDNA purchase
        /// events built in onTrackPurchaseSuccess.
        /// </summary>
        public class IapTrackingData
        {
            public string productTitle;
            public string productDescription;
            /// <summary>
            /// Filled from ProductInfo.priceMicros, so it holds micro-units, not whole currency
            /// units. The same number is sent to all three SDKs.
            /// </summary>
            public int price;
            public string currency;
            public string productId;

            public string androidPurchaseData;
            public string androidSignature;
            public string iosReceipt;

            /// <summary>
            /// Kept so trackHardCurrencyTransaction can read the granted gem amount and prize list.
            /// </summary>
            public InAppPurchaseControl.ProductInfo productInfo;
  
            public Dictionary<string, string> toDictionary()
            {
                // Only product id, price and currency go to AppsFlyer. The title, receipt and
                // signature fields are not included.
                Dictionary<string, string> retVal = new Dictionary<string, string>();
                retVal.Add(AF_PARAM_IAP_PRODUCT_ID, productId);
                retVal.Add(AF_PARAM_IAP_PRICE, price.ToString());
                retVal.Add(AF_PARAM_IAP_CURRENCY, currency);
                return retVal;
            }
        }

        

        #endregion

        //-----------------------------------------------------------------------------
        private void OnApplicationPause(bool pause)
        {
            // Pausing sends a gameEnded event and resuming sends gameStarted. Before
            // initialization nothing is sent, and trackStartStop applies its own login and session
            // checks.
            if(hasInitialized) {
                trackStartStop(!pause);
            }
        }

        //-----------------------------------------------------------------------------
        private void Update()
        {
            // The first frame only initializes the SDKs and returns, so the tutorial and login
            // checks start on the next frame.
            if(!hasInitialized) {
                initTrackers();
                hasInitialized = true;
                return;
            }

            // The completion event fires only after the intro was first seen as not done and later
            // seen as done. A player whose intro is already done on launch never triggers it.
            if(!waitingForFtueToComplete && !TutorialManager.IsIntroDone) {
                waitingForFtueToComplete = true;
            } else if(waitingForFtueToComplete && TutorialManager.IsIntroDone) {
                waitingForFtueToComplete = false;
                onTutorialComplete();
            }

            // Runs once, on the first frame where login has finished and user data is ready. Those
            // are the same conditions trackStartStop needs, so the gameStarted call below is not
            // dropped.
            if(!checkedAccountAge && SingletonBase<LoginMain>.Instance != null
               && SingletonBase<LoginMain>.Instance.isDone
               && UserDataManager.IsReady) {

                // Opens the session. This sets sessionStartTime and also sends the clientDevice
                // event.
                trackStartStop(true);

                // Sent only on the run where LoginMain marks the account as new. This replaces the
                // DeltaDNA automatic new-player event that initializeDeltaDna turns off.
                if(SingletonBase<LoginMain>.Instance.isNewAccount) {
                    trackNewUserEvent();
                }

                checkedAccountAge = true;

                // Both times are parsed with DateTime.Parse, so a stored value that is neither the
                // default nor parseable makes Parse throw here.
                string creationDate = PlayerPrefs.GetString("CREATION TIME",
                                                            DEFAULT_EMPTY_PREF_VALUE);
                if(creationDate != DEFAULT_EMPTY_PREF_VALUE) {
                    DateTime accountCreated = DateTime.Parse(creationDate);
                    // Example: created at 10:00 on the 1st gives a threshold of 10:00 on the 4th.
                    // A stored login at 09:59 on the 4th does not qualify.
                    DateTime thresholdDate = accountCreated.AddDays(NUM_DAYS_LOG_RETENTION);
                    string lastDate = PlayerPrefs.GetString("LOGIN_TIME", 
                                                            DEFAULT_EMPTY_PREF_VALUE);
                    if(lastDate != DEFAULT_EMPTY_PREF_VALUE) {
                        DateTime last = DateTime.Parse(lastDate);
                        // The stored login time is compared against creation plus 3 days. The
                        // retention event is sent once, and a pref records that it was sent.
                        if(last >= thresholdDate && PlayerPrefs.GetInt("RETENTION_EVENT_SENT", 0) == 0) {
                            // The retention event goes to AppsFlyer only.
                            onRetentionLogin();
                            // Saved right away so the flag holds even if the app closes before the
                            // next PlayerPrefs save.
                            PlayerPrefs.SetInt("RETENTION_EVENT_SENT", 1);
                            PlayerPrefs.Save();
                        }
                    }
                }
            }
        }

        #region Initialize

        //-----------------------------------------------------------------------------
        protected void initTrackers()
        {
            // Called once from the first Update. initializeAbGroup runs last, after the SDK setup,
            // and it only sets _abGroup.
            initializeChartBoost();
            initializeAppsFlyer();
            initializeDeltaDna();
            initializeAbGroup();
        }

        //-----------------------------------------------------------------------------
        protected void initializeChartBoost()
        {
            // DontDestroyOnLoad keeps the object and its Chartboost component alive across scene
            // changes, so it is added only once in this method.
            chartBoostGameObject = new GameObject("Chartboost");
            DontDestroyOnLoad(chartBoostGameObject);
            chartBoostGameObject.AddComponent<Chartboost>();
        }

        //-----------------------------------------------------------------------------
        protected void initializeDeltaDna()
        {
            // The DeltaDNA automatic client-device, game-started and new-player events are turned
            // off. trackClientDeviceEvent, trackStartStop and trackNewUserEvent send these events
            // from this class. The SDK itself is started only through startDdnaSdk.
            DDNA.Instance.ClientVersion = BuildTime.BUILD_VERSION;
            DDNA.Instance.Settings.OnInitSendClientDeviceEvent = false;
            DDNA.Instance.Settings.OnInitSendGameStartedEvent = false;
            DDNA.Instance.Settings.OnFirstRunSendNewPlayerEvent = false;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Start DDNA SDK with the given app key
        /// </summary>
        /// <param name="appKey">
        /// Delta analytics key.
        /// </param>
        public void startDdnaSdk(string appKey)
        {
            // An empty key skips SDK start. The A/B group is set to the default only if no
            // override is present, so addAbGroup works afterwards. A debug override that is
            // already set is left alone.
            if (String.Empty == appKey)
            {
                if (_abGroup == null)
                {
                    _abGroup = DEFAULT_AB_GROUP;
                }

                return;
            }

            // The DeltaDNA user id is the account id joined with the server pref. If both are
            // missing, it is an empty string.
            var userId = PlayerPrefs.GetString("account_id", string.Empty) + PlayerPrefs.GetString("server_pref", string.Empty);
            DDNA.Instance.StartSDK(appKey, COLLECT_URL, ENGAGE_URL, userId);
        }

        //-----------------------------------------------------------------------------
        protected void initializeAppsFlyer()
        {
            // Sets the key, debug mode and Android app id, then reports the launch. The iOS id
            // constant is not used here.
            AppsFlyer.setAppsFlyerKey(AF_DEV_KEY);
            AppsFlyer.setIsDebug(true);
            AppsFlyer.setAppID(AF_ANDROID_ID);
            AppsFlyer.trackAppLaunch();
        }

        #endregion

        #region AppsFlyer

        //-----------------------------------------------------------------------------
        protected void onTutorialComplete()
        {
            // The same success flag is sent on every call. Update fires this only once per intro
            // completion it observes.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(AF_PARAM_SUCCESS, "true");
            trackAppsFlyerEvent(AF_NAME_TUTORIAL_COMPLETE, data);
        }

        //-----------------------------------------------------------------------------
        protected void onRetentionLogin()
        {
            // Sent once per install because Update saves the RETENTION_EVENT_SENT pref after the
            // first call.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(AF_PARAM_DESC, "true");
            trackAppsFlyerEvent(AF_NAME_3DAY_RETENTION, data);
        }

        //-----------------------------------------------------------------------------
        public void onTrackPurchaseSuccess(InAppPurchase.TransactionInfo? tinfo, InAppPurchaseControl.ProductInfo pInfo, int cp, int destination)
        {
            // A null transaction or product info sends nothing at all. When both are present, the
            // purchase goes to Chartboost, then AppsFlyer, then DeltaDNA, with the same
            // IapTrackingData. The cp and destination arguments are not read.
            if(tinfo != null) {
                if(pInfo != null) {
                    IapTrackingData data = new IapTrackingData();
                    data.androidPurchaseData = string.Empty;
                    data.androidSignature = string.Empty;
                    // Only the receipt is filled from the transaction. The Android purchase data
                    // and signature stay empty strings and are still passed to the Chartboost
                    // Google Play call.
                    data.iosReceipt = tinfo.Value.receipt;
                    data.currency = pInfo.currency;
                    // ProductInfo.priceMicros is copied as-is into price. Chartboost and AppsFlyer
                    // get its string form, and DeltaDNA gets the int through AddRealCurrency.
                    data.price = pInfo.priceMicros;
                    data.productDescription = string.Empty;
                    data.productTitle = pInfo.name;
                    data.productId = pInfo.productID;
                    data.productInfo = pInfo;
                    
                    trackChartboostIAPEvent(data);
                    trackAppsFlyerEvent(AF_NAME_IAP, data.toDictionary());
                    trackHardCurrencyTransaction(data);
                }
            }
        }

        protected void trackAppsFlyerEvent(string eventName, Dictionary<string, string> data)
        {
            // Every AppsFlyer event in this class goes through this call with a string-to-string
            // dictionary.
            AppsFlyer.trackRichEvent(eventName, data);
        }

        #endregion

        #region ChartBoost

        protected void trackChartboostIAPEvent(IapTrackingData trackingData)
        {
            // The price is passed as text, in the same micro-units stored in
            // IapTrackingData.price.
            Chartboost.trackInAppGooglePlayPurchaseEvent(trackingData.productTitle,
                                                         trackingData.productDescription,
                                                         trackingData.price.ToString(),
                                                         trackingData.currency,
                                                         trackingData.productId,
                                                         trackingData.androidPurchaseData,
                                                         trackingData.androidSignature);
        }

        #endregion

        #region DeltaDNA


        //-----------------------------------------------------------------------------
        protected void trackDeltaDnaEvent(string eventName, EventBuilder data)
        {
            // Every DeltaDNA event in this class passes through here.
            DDNA.Instance.RecordEvent(eventName, data);
        }

        //-----------------------------------------------------------------------------
        protected void trackNewUserEvent()
        {
            // Starts from getEventBuilder, so deviceID is already present, then adds platform and
            // the client version set in initializeDeltaDna.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("platform", DeltaCodes.platform);
            ev.AddParam("clientVersion", DDNA.Instance.ClientVersion);
            trackDeltaDnaEvent("newPlayer", ev);
        }

        //-----------------------------------------------------------------------------
        public void trackTutorialStep(string tutorialName, string tutorialStepName)
        {
            // The result parameter is the same fixed text on every call, so only the tutorial name
            // and step change between events.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("ftueType", tutorialName);
            ev.AddParam("ftueStep", tutorialStepName);
            ev.AddParam("ftueStepResult", "this is a string");
            trackDeltaDnaEvent("ftue", ev);
        }

        //-----------------------------------------------------------------------------
        public void trackBattleStarted(string battleId, int energyCost, string friendId, string friendPirateId, int teamStrength, int missionStrength)
        {
            // isTutorial is the inverse of TutorialManager.IsIntroDone, read when the event is
            // built. currentPveEnergy is the stamina value at that moment.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("isTutorial", !TutorialManager.IsIntroDone);
            ev.AddParam("missionName", battleId);
            ev.AddParam("platform", DeltaCodes.platform);
            ev.AddParam("battleFriendPirate", friendPirateId);
            ev.AddParam("battleFriendUserID", friendId);
            ev.AddParam("energyUsed", energyCost);
            ev.AddParam("currentPveEnergy", UserDataManager.Param.stamina);
            ev.AddParam("teamStrength", teamStrength);
            ev.AddParam("missionStrength", missionStrength);
            trackDeltaDnaEvent("missionStarted", ev);
        }

        //-----------------------------------------------------------------------------
        public void trackBattleEnded(string battleId, bool win, bool giveUp, int numContinues, 
                                     SvQuestResultData rewards, int teamStrength, int missionStrength,
                                     int piratesRemaining, int shipsRemaining, float time)
        {
            // The reward is a nested EventBuilder made directly, not through getEventBuilder, so
            // it has no deviceID of its own.
            EventBuilder rewardEvent = new EventBuilder();
            ProductBuilder prodBuilder = new ProductBuilder();
            // Item and crew lists may be null and are then skipped. rewards itself must not be
            // null, since its gem, grog and gold fields are read below.
            if(rewards.reward_list != null) {
                foreach(SvItemData item in rewards.reward_list) {
                    prodBuilder.AddItem(item.id.ToString(), item.category.ToString(), item.num);
                }
            }

            if(rewards.crew_list != null) {
                foreach(long crewId in rewards.crew_list) {
                    // Each crew id is looked up in UserDataManager.Crews, and the result is
                    // dereferenced right away, so the crew must already be in the user's local
                    // data.
                    SvUserCrewData crew = UserDataManager.Crews[crewId];
                    prodBuilder.AddItem(crew.crew_id.ToString(), "swabbie", 1);
                }
            }

            // The three currencies are added even when their amounts are zero.
            prodBuilder.AddVirtualCurrency("gem", DeltaCodes.CurrencyType.PREMIUM.ToString(), rewards.win_cp);
            prodBuilder.AddVirtualCurrency("grog", DeltaCodes.CurrencyType.GRIND.ToString(), rewards.win_food);
            prodBuilder.AddVirtualCurrency("gold", DeltaCodes.CurrencyType.GRIND.ToString(), rewards.win_gold);
            rewardEvent.AddParam("rewardProducts", prodBuilder);
            rewardEvent.AddParam("rewardName", "name");

            EventBuilder ev = getEventBuilder();
            ev.AddParam("isTutorial", !TutorialManager.IsIntroDone);
            ev.AddParam("missionName", battleId);
            ev.AddParam("platform", DeltaCodes.platform);
            ev.AddParam("reward", rewardEvent);
            // Win and give-up flags become one result string through ValletorUtils, so the pair
            // decides the reported outcome.
            ev.AddParam("battleResult", ValletorUtils.getBattleResultString(win, giveUp));
            ev.AddParam("extraLivesUsed", numContinues);
            ev.AddParam("missionLength", time);
            ev.AddParam("teamStrength", teamStrength);
            ev.AddParam("missionStrength", missionStrength);
            ev.AddParam("piratesRemaining", piratesRemaining);
            ev.AddParam("shipsRemaining", shipsRemaining);
            trackDeltaDnaEvent("missionCompleted", ev);  

            // The same product list is also sent as a separate transaction event, so a mission
            // reward shows up both in missionCompleted and in a transaction with nothing spent.
            trackTransaction("mission_completed_reward", prodBuilder, null);
        }

        //-----------------------------------------------------------------------------
        public void trackPvpBattleStarted(string enemyId, int enemyStrength, int teamStrength)
        {
            // currentPvpEnergy is read from Param.pvp_cost when the event is built.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("enemyID", enemyId);
            ev.AddParam("enemyStrength", enemyStrength);
            ev.AddParam("teamStrength", teamStrength);
            ev.AddParam("currentPvpEnergy", UserDataManager.Param.pvp_cost);
            trackDeltaDnaEvent("arenaStarted", ev);
        }

        //-----------------------------------------------------------------------------
        public void trackPvpBattleEnded(string enemyId, int enemyStrength, int teamStrength, bool win, bool giveUp, int newRanking)
        {
            // Same fields as arenaStarted, plus the battle result and the new ranking.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("enemyID", enemyId);
            ev.AddParam("enemyStrength", enemyStrength);
            ev.AddParam("teamStrength", teamStrength);
            ev.AddParam("currentPvpEnergy", UserDataManager.Param.pvp_cost);
            ev.AddParam("battleResult", ValletorUtils.getBattleResultString(win, giveUp));
            ev.AddParam("newRanking", newRanking);
            trackDeltaDnaEvent("arenaEnded", ev);
        }

        //-----------------------------------------------------------------------------
        public void trackUIOpen(string uiName)
        {
            // UI action, type and details are fixed strings, so only the window name varies.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("UIName", uiName);
            ev.AddParam("UIAction", "View");
            ev.AddParam("UIType", "Window");
            ev.AddParam("uiDetails", "n/a");
            ev.AddParam("platform", DeltaCodes.platform);
            ev.AddParam("deviceType", DeltaCodes.deviceType);
            trackDeltaDnaEvent("uiInteraction", ev);
        }

        //-----------------------------------------------------------------------------
        public void trackUIButtonPress(string buttonName, string uiName)
        {
            // Only the window and button names are sent, plus deviceID from getEventBuilder. No
            // platform or device type is added.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("UIName", uiName);
            ev.AddParam("buttonName", buttonName);
            trackDeltaDnaEvent("buttonPressed", ev);
        }

        //-----------------------------------------------------------------------------
        public void trackGacha(SvItemData[] items, SvUserHeroData[] heroes, int spentId, int spentAmount)
        {
            // Every gacha item is recorded with count 1, whatever its num field holds. Each hero
            // is recorded as a "pirate" item.
            ProductBuilder recieved = new ProductBuilder();
            foreach(SvItemData item in items) {
                recieved.AddItem(item.id.ToString(), ValletorUtils.getItemCatTrackingString(item.category), 1);
            }
            foreach(SvUserHeroData hero in heroes) {
                recieved.AddItem(hero.hero_id.ToString(), "pirate", 1);
            }

            ProductBuilder spent = new ProductBuilder();
            // Only currency id 3 is reported as premium, and every other id as grind. For example,
            // spentId 3 with amount 300 adds 300 premium units under the name
            // getCurrencyTrackingString(3) returns.
            spent.AddVirtualCurrency(ValletorUtils.getCurrencyTrackingString(spentId), 
                spentId != 3 ? DeltaCodes.CurrencyType.GRIND.ToString() : DeltaCodes.CurrencyType.PREMIUM.ToString(),
                spentAmount);
            trackTransaction("gacha", recieved, spent);
        }

        //-----------------------------------------------------------------------------
        public void trackSellHero(long[] ids, int foodRecieved, int gachaPointsRecieved)
        {
            // Zero or negative amounts leave a currency out, so selling for grog only gives a
            // received list with one entry.
            ProductBuilder recieved = new ProductBuilder();
            if (foodRecieved > 0)
                recieved.AddVirtualCurrency("grog", DeltaCodes.CurrencyType.GRIND.ToString(), foodRecieved);

            if (gachaPointsRecieved > 0)
                recieved.AddVirtualCurrency("free gacha points", DeltaCodes.CurrencyType.GRIND.ToString(), gachaPointsRecieved);

            ProductBuilder spent = new ProductBuilder();
            foreach (long id in ids)
            {
                // Each sold id must still resolve in UserDataManager.Heroes when this runs, since
                // the hero's template id is read from it.
                SvUserHeroData hero = UserDataManager.Heroes[id];
                spent.AddItem(hero.hero_id.ToString(), "pirate", 1);
            }

            trackTransaction("sell_priate", recieved, spent);
        }

        //-----------------------------------------------------------------------------
        public void trackSellCrew(long[] ids, int gachaPointsRecieved)
        {
            // The gacha points are added even when the amount is zero, unlike trackSellHero.
            ProductBuilder recieved = new ProductBuilder();
            
            recieved.AddVirtualCurrency("free gacha points", DeltaCodes.CurrencyType.GRIND.ToString(), gachaPointsRecieved);

            ProductBuilder spent = new ProductBuilder();
            foreach (long id in ids)
            {
                // Each crew id must still be present in UserDataManager.Crews when this runs.
                SvUserCrewData crew = UserDataManager.Crews[id];
                spent.AddItem(crew.crew_id.ToString(), "swabbie", 1);
            }

            trackTransaction("sell_swabbie", recieved, spent);
        }

        //-----------------------------------------------------------------------------
        public void trackSpendGems(string eventName, int gemCost)
        {
            // Records only the gem cost. The event name comes from the caller and becomes the
            // transaction name.
            ProductBuilder spent = new ProductBuilder();
            spent.AddVirtualCurrency("gem", DeltaCodes.CurrencyType.PREMIUM.ToString(), gemCost);
            trackTransaction(eventName, null, spent);
        }
        
        //-----------------------------------------------------------------------------
        public void trackBuildingUpgrade(int goldSpend)
        {
            // Uses currency id 1 through createSpentObject, so the amount is recorded as grind
            // currency and the category argument is ignored.
            trackTransaction("construction_start", null, createSpentObject(1, 0, goldSpend));
        }

        //-----------------------------------------------------------------------------
        public void trackShipUpgrade(int shipId, int shipCat, int goldCost, int itemSpentId, int itemSpentCat, int itemSpentAmount)
        {
            // With no item cost, spent starts empty. Gold is always appended afterwards, so spent
            // holds at least the gold entry.
            ProductBuilder spent;
            if (itemSpentAmount > 0)
            {
                spent = createSpentObject(itemSpentId, itemSpentCat, itemSpentAmount);
            }
            else
            {
                spent = new ProductBuilder();
            }
            spent.AddVirtualCurrency("gold", DeltaCodes.CurrencyType.GRIND.ToString(), goldCost);
            
            // The ship goes through createSpentObject too, so it is recorded as an item unless its
            // id is 1, 2, 3 or 27, which that method treats as currencies.
            trackTransaction("upgrade_ships", createSpentObject(shipId, shipCat, 1), spent);
        }

        //-----------------------------------------------------------------------------
        public void trackShipUpgradePart(int shipId, int shipCat, int goldCost)
        {
            // Gold is recorded with currency id 1 as grind. The ship part is one item of the
            // ship's category.
            trackTransaction("level_up_ship_part", createSpentObject(shipId, shipCat, 1), createSpentObject(1, 0, goldCost));
        }

        //-----------------------------------------------------------------------------
        // Generic store purchase
        public void trackStorePurchase(SvUserHeroData recieved, int spentId, int spentCatagory, int spentAmount)
        {
            // The hero is recorded by template id as one "pirate". The price goes through
            // createSpentObject, so currency ids become currencies and other ids become items.
            ProductBuilder recievedObj = new ProductBuilder();
            recievedObj.AddItem(recieved.hero_id.ToString(), "pirate", 1);

            trackTransaction("store", recievedObj, createSpentObject(spentId, spentCatagory, spentAmount));
        }

        //-----------------------------------------------------------------------------
        // Generic store purchase
        public void trackStorePurchase(int recievedId, int receivedCat, int recievedNum, int spentId, int spentCatagory, int spentAmount)
        {
            // The received category is the raw number turned to text, not passed through
            // getItemCatTrackingString as spent items are.
            ProductBuilder recievedObj = new ProductBuilder();
            recievedObj.AddItem(recievedId.ToString(), receivedCat.ToString(), recievedNum);

            trackTransaction("store", recievedObj, createSpentObject(spentId, spentCatagory, spentAmount));
        }

        //-----------------------------------------------------------------------------
        // Generic store purchase
        public void trackStorePurchase(SvUserCrewData recieved, int spentId, int spentCatagory, int spentAmount)
        {
            // Same as the hero overload, with the crew recorded as one "swabbie".
            ProductBuilder recievedObj = new ProductBuilder();
            recievedObj.AddItem(recieved.crew_id.ToString(), "swabbie", 1);

            trackTransaction("store", recievedObj, createSpentObject(spentId, spentCatagory, spentAmount));
        }

        //-----------------------------------------------------------------------------
        protected ProductBuilder createSpentObject(int spentId, int spentCatagory, int spentAmount)
        {
            // Picks currency or item by id alone. Id 3 becomes premium currency. Ids 1, 2 and 27
            // become grind currency, and the category is ignored for all four. Any other id is an
            // item whose category name comes from getItemCatTrackingString. For example, (1, 0,
            // 500) gives 500 grind units, and (42, 5, 2) gives two of item "42".
            ProductBuilder spent = new ProductBuilder();
            switch(spentId)
            {
                case 3: // gems
                    spent.AddVirtualCurrency(ValletorUtils.getCurrencyTrackingString(spentId), DeltaCodes.CurrencyType.PREMIUM.ToString(), spentAmount);
                    break;
                case 1:
                case 2:
                case 27:
                    spent.AddVirtualCurrency(ValletorUtils.getCurrencyTrackingString(spentId), DeltaCodes.CurrencyType.GRIND.ToString(), spentAmount);
                    break;
                default:
                    spent.AddItem(spentId.ToString(), ValletorUtils.getItemCatTrackingString(spentCatagory), spentAmount);
                    break;
            }
            return spent;
        }

        //-----------------------------------------------------------------------------
        public void trackRewardReceived(string rewardType, SvItemData[] rewards)
        {
            // Each item is recorded with its own num. The received list is empty if rewards is an
            // empty array.
            ProductBuilder recieved = new ProductBuilder();
            foreach(SvItemData item in rewards) {
                recieved.AddItem(item.id.ToString(), ValletorUtils.getItemCatTrackingString(item.category), item.num);
            }

            trackTransaction(rewardType, recieved, null);
        }

        //-----------------------------------------------------------------------------
        public void trackCurrencyRecived(string transaction, RESOURCE_TYPE id, int amount)
        {
            // Only gold, food and CP are supported. Any other resource type throws
            // ArgumentOutOfRangeException before any event is sent.
            ProductBuilder recieved = new ProductBuilder();

            string que;
            DeltaCodes.CurrencyType type;
            switch (id)
            {
                case RESOURCE_TYPE.GOLD:
                    que = "gold";
                    type = DeltaCodes.CurrencyType.GRIND;
                    break;
                case RESOURCE_TYPE.FOOD:
                    que = "grog";
                    type = DeltaCodes.CurrencyType.GRIND;
                    break;
                case RESOURCE_TYPE.CP:
                    que = "gem";
                    type = DeltaCodes.CurrencyType.PREMIUM;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("id");
            }

            recieved.AddVirtualCurrency(que, type.ToString(), amount);

            trackTransaction(transaction, recieved, null);
        }

        //-----------------------------------------------------------------------------
        public void trackEnergyRefill(int cpSpent, int recievedId)
        {
            ProductBuilder recieved = new ProductBuilder();
            // The received amount is the player's current max stamina, not a value the caller
            // passes in. The CP spent goes through createSpentObject as id 3, so it is recorded as
            // premium.
            recieved.AddVirtualCurrency(ValletorUtils.getCurrencyTrackingString(recievedId), DeltaCodes.CurrencyType.GRIND.ToString(), 
                UserDataManager.Param.stamina_max);

            trackTransaction("refill_energy", recieved, createSpentObject(3, 0, cpSpent));
        }

        //-----------------------------------------------------------------------------
        public void trackRefillItemUse(int itemId, int itemCat)
        {
            // Maps four item ids to a currency id and amount. Any other id leaves received null,
            // which trackTransaction turns into an empty list. For ids 2000 and 1000, amount is
            // set to the item id itself, so using item 2000 reports 2000 units. For ids 9 and 8,
            // the amount is the player's current max pvp cost or max stamina.
            ProductBuilder recieved = null;
            int currencyType, amount;
            switch (itemId)
            {
                case 2000:
                    currencyType = 2;
                    amount = itemId;
                    break;
                case 1000:
                    currencyType = 1;
                    amount = itemId;
                    break;
                case 9:
                    currencyType = 25;
                    amount = UserDataManager.Param.pvp_cost_max;
                    break;
                case 8:
                    currencyType = 19;
                    amount = UserDataManager.Param.stamina_max;
                    break;
                default:
                    currencyType = -1;
                    amount = 0;
                    break;
            }
            
            // All mapped refills are recorded as grind currency. The used item is always recorded
            // as one unit through createSpentObject.
            if(currencyType != -1) {
                recieved = new ProductBuilder();
                recieved.AddVirtualCurrency(ValletorUtils.getCurrencyTrackingString(currencyType),
                                           DeltaCodes.CurrencyType.GRIND.ToString(), amount);
            }

            trackTransaction("currency_ticket", recieved, createSpentObject(itemId, itemCat, 1));
        }

        //-----------------------------------------------------------------------------
        public void trackTrainingTransaction(SvUserHeroData hero, List<int> monkeys, List<int> ladies)
        {
            ProductBuilder recieved, spent;

            recieved = new ProductBuilder();
            spent = new ProductBuilder();

            // The hero is added to the builder named spent, and the monkeys and ladies to the one
            // named recieved. These builders are passed to trackTransaction in the reverse order
            // of its parameters.
            spent.AddItem(hero.hero_id.ToString(), "pirate", 1);

            foreach(int id in monkeys) {
                recieved.AddItem(id.ToString(), "monkey", 1);
            }

            foreach(int id in ladies) {
                recieved.AddItem(id.ToString(), "monkey lady", 1);
            }

            trackTransaction("train_pirate", spent, recieved);
        }

        //-----------------------------------------------------------------------------
        public void trackEvolutionTransaction(SvUserHeroData hero, List<long> consumeHeroIds, List<SvItemTrainingData> consumeItems, SvUserHeroData after)
        {
            ProductBuilder recieved, spent;

            recieved = new ProductBuilder();
            spent = new ProductBuilder();

            // input
            foreach(long id in consumeHeroIds) {
                // Each consumed hero id must still resolve in UserDataManager.Heroes, so this has
                // to run before those heroes are removed from local data. Each consumed item is
                // recorded as one "parrot".
                SvUserHeroData inputHero = UserDataManager.Heroes[id];
                spent.AddItem(inputHero.hero_id.ToString(), "pirate", 1);
            }

            foreach(SvItemTrainingData item in consumeItems) {
                spent.AddItem(item.item_id.ToString(), "parrot", 1);
            }

            // The received builder is sent with no entries, and the hero and after arguments are
            // not added to either list.
            trackTransaction("evolve_pirate", recieved, spent);
        }

        //-----------------------------------------------------------------------------
        public void trackCrewTraining(GameUpgradeUserCrewResponse resp, int cost)
        {
            ProductBuilder recieved, spent;

            // Records the upgraded crew as one received "swabbie" and the cost as grind-currency
            // grog.
            recieved = new ProductBuilder();
            spent = new ProductBuilder();

            // output
            recieved.AddItem(resp.crew.crew_id.ToString(), "swabbie", 1);

            // spent
            spent.AddVirtualCurrency("grog", DeltaCodes.CurrencyType.GRIND.ToString(), cost);

            trackTransaction("level_up_swabbie", recieved, spent);
        }

        //-----------------------------------------------------------------------------
        public void trackTreasureQuestReward(SvQuestResultData rewards)
        {
            // Builds the same reward list as trackBattleEnded, but sends it only as a transaction
            // with nothing spent.
            ProductBuilder recieved = new ProductBuilder();
          
            if (rewards.reward_list != null)
            {
                foreach (SvItemData item in rewards.reward_list)
                {
                    recieved.AddItem(item.id.ToString(), ValletorUtils.getItemCatTrackingString(item.category), item.num);
                }
            }

            if (rewards.crew_list != null)
            {
                foreach (long crewId in rewards.crew_list)
                {
                    SvUserCrewData crew = UserDataManager.Crews[crewId];
                    recieved.AddItem(crew.crew_id.ToString(), "swabbie", 1);
                }
            }

            recieved.AddVirtualCurrency("gem", DeltaCodes.CurrencyType.PREMIUM.ToString(), rewards.win_cp);
            recieved.AddVirtualCurrency("grog", DeltaCodes.CurrencyType.GRIND.ToString(), rewards.win_food);
            recieved.AddVirtualCurrency("gold", DeltaCodes.CurrencyType.GRIND.ToString(), rewards.win_gold);

            trackTransaction("treasure_found", recieved, null);
        }

        //-----------------------------------------------------------------------------
        protected void trackTransaction(string name, ProductBuilder recieved, ProductBuilder spent)
        {
            // Null builders are swapped for empty ones, so every transaction event carries both
            // product parameters. Callers pass null for a side with nothing in it.
            if(recieved == null) {
                recieved = new ProductBuilder();
            }

            if(spent == null) {
                spent = new ProductBuilder();
            }

            EventBuilder ev = getEventBuilder();
            ev.AddParam("platform", DeltaCodes.platform);
            // Every event from this method is typed TRADE and has packageID set to "n/a".
            // Real-money purchases go through trackHardCurrencyTransaction instead.
            ev.AddParam("transactionType", DeltaCodes.TransactionType.TRADE);
            ev.AddParam("transactionName", name);
            ev.AddParam("productsSpent", spent);
            ev.AddParam("productsReceived", recieved);
            ev.AddParam("packageID", "n/a");
            trackDeltaDnaEvent("transaction", ev);
        }

        //-----------------------------------------------------------------------------
        protected void trackHardCurrencyTransaction(IapTrackingData trackingData)
        {
            // productInfo.prizes is enumerated directly, so it must not be null. Each prize is
            // recorded with its own type and count next to the granted gems.
            ProductBuilder recieved = new ProductBuilder();
            recieved.AddVirtualCurrency("gem", DeltaCodes.CurrencyType.PREMIUM.ToString(), trackingData.productInfo.addCp);
            foreach (SvCpPrizepackData prize in trackingData.productInfo.prizes)
            {
                recieved.AddItem(prize.prize_id.ToString(), 
                    ValletorUtils.getItemCatTrackingString(prize.prize_type), prize.prize_num);
            }

            ProductBuilder spent = new ProductBuilder();
            // Price is the micro-unit int taken from priceMicros.
            spent.AddRealCurrency(trackingData.currency, trackingData.price);
            
            EventBuilder ev = getEventBuilder();
            ev.AddParam("transactionName", "IAP");
            ev.AddParam("transactionType", DeltaCodes.TransactionType.PURCHASE);
            ev.AddParam("productsReceived", recieved);
            ev.AddParam("productsSpent", spent);
            ev.AddParam("packageID", trackingData.productId);
            ev.AddParam("currency", trackingData.currency);
            // purchaseResult is always true here because this is reached only from
            // onTrackPurchaseSuccess.
            ev.AddParam("purchaseResult", true);
            trackDeltaDnaEvent("transaction", ev);
        }

        //-----------------------------------------------------------------------------
        protected void trackClientDeviceEvent()
        {
            // Sent from trackStartStop on every session start. It is not sent on a session stop.
            EventBuilder ev = getEventBuilder();
            ev.AddParam("sdkVersion", String.Empty);
            ev.AddParam("platform", DeltaCodes.platform);
            ev.AddParam("deviceName", SystemInfo.deviceModel);
            ev.AddParam("operatingSystem", DeltaCodes.os);
            ev.AddParam("operatingSystemVersion", SystemInfo.operatingSystem);
            ev.AddParam("userCountry", DeltaCodes.GetUserCountryCode());
            ev.AddParam("userLanguage", DeltaCodes.Get2LetterISOCodeFromSystemLanguage());
            ev.AddParam("clientVersion", BuildTime.BUILD_VERSION);
            trackDeltaDnaEvent("clientDevice", ev);
        }

        //-----------------------------------------------------------------------------
        protected void trackStartStop(bool start)
        {
            // A stop with no open session is dropped, so a pause before the first gameStarted, or
            // two pauses in a row, sends nothing.
            if(!start && sessionStartTime <= 0) {
                return;
            }

            // Both start and stop are dropped until login has finished and user data is ready. A
            // start dropped here leaves sessionStartTime at zero, so the next stop is dropped too.
            if(SingletonBase<LoginMain>.Instance == null || !SingletonBase<LoginMain>.Instance.isDone 
               || !UserDataManager.IsReady) {
                return;
            }

            EventBuilder ev = getEventBuilder();
            ev.AddParam("pnEnabled", false);
            ev.AddParam("clientVersion", BuildTime.BUILD_VERSION);
            ev.AddParam("totalCoins", UserDataManager.Param.gold);
            ev.AddParam("totalGems", UserDataManager.Cp.cp_total);
            ev.AddParam("totalGrog", UserDataManager.Param.food);
            ev.AddParam("currentPveEnergy", UserDataManager.Param.stamina);
            ev.AddParam("currentPvpEnergy", UserDataManager.Param.pvp_cost);
            ev.AddParam("userLevel", UserDataManager.Param.level);
            ev.AddParam("pvpRating", UserDataManager.Param.deco_point);
            // Disk space is always reported as zero.
            ev.AddParam("availableDiskSpace", 0);
            ev.AddParam("maxPirateSpace", UserDataManager.Param.hero_max);
            ev.AddParam("maxSwabSpace", UserDataManager.Param.crew_max);
            ev.AddParam("tutorialComplete", TutorialManager.IsIntroDone);

            if (!start)
            {
                // The length is in 100-nanosecond file-time ticks, not seconds. For example, a
                // 90-second session gives 900,000,000. Resetting the start to zero closes the
                // session, so the next stop is ignored.
                long length = DateTime.UtcNow.ToFileTimeUtc() - sessionStartTime;
                ev.AddParam("sessionLength", length);
                sessionStartTime = 0;
            }
            else
            {
                ev.AddParam("gameUserId", UserDataManager.UserID);
                // The start time is set before the clientDevice event is sent. That event goes out
                // ahead of gameStarted, which is recorded on the last line.
                sessionStartTime = DateTime.UtcNow.ToFileTimeUtc();
                trackClientDeviceEvent();
            }
            trackDeltaDnaEvent(start ? AB_DECISION_POINT_GAME_STARTED : "gameEnded", ev);
        }

        #endregion

        #region Utility

        //-----------------------------------------------------------------------------
        protected EventBuilder getEventBuilder()
        {
            // Every event made here starts with deviceID. Nested builders made with new
            // EventBuilder do not get it.
            EventBuilder ev = new EventBuilder();
            ev.AddParam("deviceID", DeltaCodes.deviceId);
            return ev;
        }

        #endregion

        #region A/B Testing

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Initializes the test's variant.
        /// If you are not testing this is just going to return and do nothing.
        /// </summary>
        protected void initializeAbGroup()
        {
            // getDebugAbGroup returns null, so after initialization _abGroup is null unless set
            // again. A later setDebugAbGroup or startDdnaSdk call can still fill it.
            _abGroup = getDebugAbGroup();
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Gets the A/B group override.
        /// </summary>
        /// <returns>The debug A/B group.</returns>
        public string getDebugAbGroup ()
        {
            // Always returns null. It does not read the PlayerPrefs key written by
            // setDebugAbGroup.
            return null;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Sets the A/B Group
        /// </summary>
        [Conditional("DEBUG_MODE")]
        public void setDebugAbGroup (string abGroup)
        {
            // Because of the Conditional attribute, calls to this method are dropped unless
            // DEBUG_MODE is defined where it is called. The pref is always written, but _abGroup
            // changes only before setAbGroup has started processing.
            PlayerPrefs.SetString(DEBUG_AB_GROUP_PLAYER_PREFS_KEY, abGroup);

            if (!_processedAbGroup)
                _abGroup = abGroup;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Clears the A/B group set in the debug settings.
        /// Has no effect if _abGroup has already been set downstream.
        /// </summary>
        [Conditional("DEBUG_MODE")]
        public void clearDebugAbGroup ()
        {
            // Also removed at compile time without DEBUG_MODE. Setting _abGroup back to null makes
            // the next setAbGroup ask the engagement for a group.
            PlayerPrefs.DeleteKey(DEBUG_AB_GROUP_PLAYER_PREFS_KEY);

            if (!_processedAbGroup)
                _abGroup = null;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Gets the A/B group.
        /// </summary>
        /// <returns>The A/B group. Null if not initialized</returns>
        public string getAbGroup ()
        {
            // Can return null or the fallback group. Callers that need a value can wait for the
            // delegate given to setAbGroup.
            return _abGroup;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Sets the action to take place once A/B group has been set.
        /// The delegate is invoked once, event if Set() gets called multiple times.
        /// </summary>
        public void setAbGroup (string decisionPoint, Action dlgt = null)
        {
            //If the listeners are null, then it has been emptied.. which means
            //not only has the A/B group been set, but the React has been done.
            if (_abGroupSetListeners == null)
            {
                // The group has already been confirmed with the server, so the new delegate runs
                // at once and nothing else happens.
                if (dlgt != null)
                    dlgt();
                
                return;
            }

            //If the delegate isn't null, then add it to our list.
            if (dlgt != null)
                _abGroupSetListeners += dlgt;

            //If we already reacted to the AB Group, exit.
            if (_processedAbGroup)
                return;

            //flag that we are processing the A/B Group
            _processedAbGroup = true;

            //If our dev override is in place, then no need to get an engagement to set.
            //Call the delegates instead, bypassing the Engagement Request.
            if (_abGroup != null)
            {
                // Skips the engagement and confirms the existing group with the server, which then
                // fires all queued listeners.
                sendSetAbGroupRequest();
                return;
            }

            //Send an "engagement" which is really just a query for data.
            //Set the A/B Group in the response.
            DDNA.Instance.RequestEngagement(decisionPoint, null, 
                (Dictionary<string, object> response) => 
                {
                    //Parse the response and set the A/B Group.
                    //Only happens if response returns sucessfully.
                    if (response != null && response.ContainsKey("parameters"))
                    {
                        // The cast assumes "parameters" is a string-to-object dictionary. A value
                        // of another type throws InvalidCastException inside this callback.
                        Dictionary<string, object> parameters = 
                            (Dictionary<string, object>)response["parameters"];

                        // A present but non-string abGroup value would throw on the cast below. A
                        // missing one leaves _abGroup unchanged.
                        object abGroup;
                        if (parameters.TryGetValue(AB_GROUP_RESPONSE_PARAMETER, out abGroup))
                        {
                            // Stores the group from the response. The null check below then leaves
                            // it as it is.
                            _abGroup = (string)abGroup;
                        }
                    }

                    //If we aren't sent proper data, just fall back to our default
                    if (_abGroup == null)
                        _abGroup = DEFAULT_AB_GROUP;

                    //Set the A/b group on the server.
                    sendSetAbGroupRequest();
                }
            );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Sends the set A/B group request.
        /// Once the request completes, it invokes the listener delegates.
        /// </summary>
        protected void sendSetAbGroupRequest ()
        {
            //Set the A/B Group on the server.
            new ConnectBase().Request(

                GameSetAbGroupRequest.Create(),

                (bool success, ServerWebResponse setResponse) => 
                {
                    //Set the A/B Group.
                    _abGroupSetListeners();

                    //Empty the listeners.
                    _abGroupSetListeners = null;
                }

            );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Adds the A/B group field to a WWWForm
        /// </summary>
        public void addAbGroup (WWWForm form)
        {
            // Throws until a group is set by an override, an empty SDK key, or the engagement
            // callback. The fallback group counts as set.
            if (_abGroup == null)
                throw new InvalidOperationException("The A/B group is not yet set!");

            form.AddField(AB_GROUP_FIELD_NAME, _abGroup);
        }
        #endregion
    }
}
