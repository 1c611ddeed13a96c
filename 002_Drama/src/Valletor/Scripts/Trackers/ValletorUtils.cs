/*
 * Static helpers that turn battle and item data into numbers and labels for tracking. Strengths
 * are fighting power summed by FightingPower over ships in the battle start data. The remaining
 * helpers map a battle outcome, a resource type, an item id or an item category to a tracking
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valletor.Scripts.Trackers {
    public static class ValletorUtils {
        public static int getCurrentBattleStrength() {
            // Player slot 0 is the side measured here; slot 1 is used as the PvP enemy.
            BtlStartPlayerData battlestartplayerdata = GameWork.s_btl_start_data.player_data[0];
            List<SvShipAllData> list = new List<SvShipAllData>();
            // Collects each ship's ship_all_data; an empty ship_data array yields an empty input
            // array.
            for (int i = 0; i < battlestartplayerdata.ship_data.Length; i++) {
                list.Add(battlestartplayerdata.ship_data [i].ship_all_data);
            }
            return FightingPower.CalcFightingPowerShipAll(list.ToArray());
        }

        public static int getCurrentPvpEnemyStrength() {
            BtlStartPlayerData battlestartplayerdata = GameWork.s_btl_start_data.player_data[1];
            List<SvShipAllData> list = new List<SvShipAllData>();
            for (int i = 0; i < battlestartplayerdata.ship_data.Length; i++) {
                list.Add(battlestartplayerdata.ship_data [i].ship_all_data);
            }
            return FightingPower.CalcFightingPowerShipAll(list.ToArray());
        }

        public static int getCurrentPveEnemyStrength() {
            // Uses the quest response's enemy ships when present; otherwise it falls back to slot
            // 0's strength.
            if (GameWork.s_btl_start_data.quest_battle_response != null) {
                return FightingPower.CalcFightingPowerShipAll(GameWork.s_btl_start_data.quest_battle_response.enemy_ships);
            }
            return getCurrentBattleStrength();
        }

        public static String getBattleResultString(bool win, bool giveUp) {
            // Win takes precedence: win=false with giveUp=true gives "QUIT", and both false gives
            // "LOSS".
            return win ? "WIN" : (giveUp ? "QUIT" : "LOSS");
        }

        /// <summary>
        /// Returns item ids that getCurrencyTrackingString names: Gold 1 is "gold", Food 2 is
        /// "grog", Gem 3 is "gem". Any other resource gives 0, which is tracked as "0".
        /// </summary>
        public static int getItemDataForResourceType(Scout.ReqResource resource) {
            switch (resource) {
            case Scout.ReqResource.Food:
                return 2;
            case Scout.ReqResource.Gem:
                return 3;
            case Scout.ReqResource.Gold:
                return 1;
            default:
                return 0;
            }
        }

        public static string getCurrencyTrackingString(int itemId) {
            switch (itemId) {
            case 3:
                return "gem";
            case 2:
                return "grog";
            case 1:
                return "gold";
            case 25:
                return "pvp stamina";
            case 27:
                return "medal points";
            case 26:
                return "free gacha points";
            case 19:
                return "stamina";
            }
            // Unlisted ids fall back to their decimal text, so 42 gives "42".
            return itemId.ToString();
        }

        public static String getItemCatTrackingString(int itemCat) {
            switch (itemCat) {
            case 6:
                return "pirate";
            case 7:
                return "swabbie";
            case 100:
                return "monkey";
            case 300:
                return "monkey lady";
            case 200:
                return "parrot";
            case 2000:
                return "grog ticket";
            case 1000:
                return "gold ticket";
            case 10:
                return "gacha ticket";
            case 18:
                return "wanted poster";
            case 17:
                return "blueprint";
            case 5:
                return "ship object";
            case 4:
                return "ship";
            case 8:
                return "stamina potion";
            case 9:
                return "pvp stamina potion";
            default:
                // Categories not listed go on to the currency lookup, so category 3 gives "gem",
                // 19 gives "stamina" and 12 gives "12".
                return getCurrencyTrackingString(itemCat);
            }
        }
    }
}
