/*
 * Holds the shared tracking vocabulary: enums and string constants naming currencies, items and
 * transaction events, plus static helpers that describe the running device. Platform, device type
 * and device id are computed on first read and kept in private nullable fields for the rest of the
 * process, while the OS is worked out again on every read. The device helpers branch on Unity's
 * Application.platform, telling iOS tablets apart by model name and Android tablets by physical
 * screen diagonal. Two lookups turn Application.systemLanguage into two-letter codes; one falls
 * back to "EN" and the other throws for languages it does not list.
 */
using System;
using UnityEngine;

namespace Valletor.Scripts.Trackers
{
    /// <summary>
    ///     These are the global delta codes used across all tools and clients.
    /// </summary>
    public static class DeltaCodes
    {
        /// <summary>
        /// Kinds of currency a tracked amount can be counted in.
        /// </summary>
        public enum CurrencyType
        {
            GRIND,
            PREMIUM,
            PREMIUM_GRIND
        }

        /// <summary>
        /// Combines the operating system with the form factor into one value; calcPlatform chooses
        /// it and the platform property caches the choice.
        /// </summary>
        public enum Platform
        {
            IOS_MOBILE,
            IOS_TABLET,
            ANDROID_MOBILE,
            ANDROID_TABLET,
            PC_CLIENT,
            MAC_CLIENT,
            UNKNOWN
        }

        /// <summary>
        /// Value type of the os property, which maps Application.platform onto these members.
        /// </summary>
        public enum OperatingSystem
        {
            ANDROID,
            BLACKBERRY,
            FIREOS,
            IOS,
            LINUX,
            OSX,
            UNKNOWN,
            WINDOWS
        }

        /// <summary>
        /// Form factor chosen by calcDeviceType from the same platform branches calcPlatform uses,
        /// so the two normally agree (IOS_TABLET with TABLET, PC_CLIENT with PC and so on).
        /// </summary>
        public enum DeviceType
        {
            CONSOLE,
            HANDHELD,
            MOBILE_PHONE,
            PC,
            TABLET,
            TV,
            UNKNOWN
        }

        public enum TransactionType
        {
            PURCHASE,
            SALE,
            TRADE
        }

        /* for income/expense amount */
        public const string ITEM_TYPE_HERO = "pirate";
        public const string ITEM_TYPE_CREW = "swabbie";
        public const string ITEM_TYPE_MONKEY = "monkey";
        public const string ITEM_TYPE_MONKEY_LADY = "monkey lady";
        public const string ITEM_TYPE_PARROT = "parrot";
        public const string ITEM_NAME_FOOD = "grog";
        public const string ITEM_NAME_GOLD = "gold";
        public const string ITEM_NAME_CP = "gem";
        public const string ITEM_NAME_STAMINA = "stamina";
        public const string ITEM_NAME_PVP_STAMINA = "pvp stamina";
        public const string ITEM_NAME_FREE_GACHA = "free gacha points";
        public const string ITEM_NAME_DECO_POINTS = "medal points";

        /* event_type */
        public const string TRANSACTION_IAP = "IAP";
        public const string TRANSACTION_TREASURE = "treasure_found";
        public const string TRANSACTION_ACHIEVEMENT = "achievement";
        public const string TRANSACTION_DAILY_BONUS = "daily_bonus";
        public const string TRANSACTION_DAILY_MISSION_REWARD = "daily_mission_reward";
        public const string TRANSACTION_MISSION_COMPLETED_REWARD = "mission_completed_reward";
        public const string TRANSACTION_SHIPS = "currency_ship";
        public const string TRANSACTION_SELL_CREW = "sell_swabbie";
        public const string TRANSACTION_SELL_HERO = "sell_priate";
        public const string TRANSACTION_GACHA = "gacha";
        public const string TRANSACTION_STORE = "store";
        public const string TRANSACTION_STORE_RESET = "store_reset";
        public const string TRANSACTION_TRAIN = "train_pirate";
        public const string TRANSACTION_EVOLVE = "evolve_pirate";
        public const string TRANSACTION_CREW_LVL = "level_up_swabbie";
        public const string TRANSACTION_RESOURCE_COLLECTED = "resource collected";
        public const string TRANSACTION_CURRENCY_TICKET = "currency_ticket";
        public const string TRANSACTION_REFILL = "refill_energy";
        public const string TRANSACTION_SHIP_UPGRADE = "upgrade_ships";
        public const string TRANSACTION_SHIP_PART_LEVEL_UP = "level_up_ship_part";
        public const string TRANSACTION_MAP_RESET = "map_reset";
        public const string TRANSACTION_BUILD_START = "construction_start";
        public const string TRANSACTION_BUILD_CANCEL = "construction_cancel";
        public const string TRANSACTION_BUILD_SPEED_UP = "construction_speed_up";
        public const string TRANSACTION_SHIP_SPEED_UP = "ship_upgrade_speed_up";
        public const string TRANSACTION_SHIP_CANCEL = "ship_upgrade_cancel";
        public const string TRANSACTION_BUY_SOFT = "not_enough_soft_currency";
        public const string TRANSACTION_BATTLE_CONTINUE = "battle_continue";

        /// <summary>
        /// Cached result of calculateDeviceId; null means it has not been computed yet.
        /// </summary>
        private static string _deviceId;
        /// <summary>
        /// Nullable so that null can mean "not computed yet" without colliding with a real value
        /// such as UNKNOWN.
        /// </summary>
        private static Platform? _platform;
        /// <summary>
        /// Same lazy-cache scheme as _platform, filled by the deviceType getter.
        /// </summary>
        private static DeviceType? _deviceType;

        /// <summary>
        /// Not cached: every read switches on Application.platform again. Editors count as their
        /// host OS and Tizen is grouped with Android. WindowsWebPlayer gives WINDOWS here, but
        /// calcPlatform and calcDeviceType have no case for it, so that runtime reports UNKNOWN for
        /// platform and device type.
        /// </summary>
        public static OperatingSystem os
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return OperatingSystem.IOS;
                    case RuntimePlatform.Android:
                    case RuntimePlatform.TizenPlayer:
                        return OperatingSystem.ANDROID;
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXDashboardPlayer:
                        return OperatingSystem.OSX;
                    case RuntimePlatform.LinuxPlayer:
                        return OperatingSystem.LINUX;
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsWebPlayer:
                        return OperatingSystem.WINDOWS;
                    default:
                        return OperatingSystem.UNKNOWN;
                }
            }
        }

        public static Platform platform
        {
            get
            {
                // Filled once on first read. Because calcPlatform reads the screen size on
                // Android, the tablet-or-phone decision made here holds for the rest of the
                // session even if Screen values change later.
                if (_platform == null)
                {
                    _platform = calcPlatform();
                }
                return _platform.Value;
            }
        }

        public static DeviceType deviceType
        {
            get
            {
                // Cached independently of platform, so each of the two reads the screen separately
                // on its own first access.
                if (_deviceType == null)
                {
                    _deviceType = calcDeviceType();
                }
                return _deviceType.Value;
            }
        }

        public static string deviceId
        {
            get
            {
                // If calculateDeviceId returns null, the field stays null and the next read
                // repeats the Java calls.
                if (_deviceId == null)
                {
                    _deviceId = calculateDeviceId();
                }
                return _deviceId;
            }
        }

        /// <summary>
        /// Physical diagonal in inches from the pixel size and Screen.dpi. Example: 1080x1920 at
        /// 420 dpi gives 2.571 by 4.571 inches, and sqrt(6.61 + 20.90) is about 5.25. A 1600x2560
        /// screen at 320 dpi gives 5 by 8, and sqrt(25 + 64) is about 9.43.
        /// </summary>
        private static float ScreenSizeInches()
        {
            // Screen.width is an int and Screen.dpi a float, so this is float division and keeps
            // the fraction. If dpi reads 0 the quotient is infinity, or NaN when the side is also
            // 0.
            var widthInches = Screen.width / Screen.dpi;
            var heightInches = Screen.height / Screen.dpi;
            return (float)Math.Sqrt(widthInches * widthInches + heightInches * heightInches);
        }

        private static bool IsTablet()
        {
            // Strictly greater than 6 inches, so a diagonal of exactly 6.0 counts as a phone. With
            // the examples above, 5.25 is a phone and 9.43 a tablet. An infinite diagonal compares
            // true and NaN compares false.
            return ScreenSizeInches() > 6.0f;
        }

        private static DeviceType calcDeviceType()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    // Contains is ordinal and case-sensitive, so a model such as "iPad8,1" gives
                    // TABLET and "iPhone12,1" gives MOBILE_PHONE; only the exact substring "iPad"
                    // counts.
                    var deviceModel = SystemInfo.deviceModel;
                    return deviceModel.Contains("iPad")
                        ? DeviceType.TABLET
                        : DeviceType.MOBILE_PHONE;

                case RuntimePlatform.Android:
                case RuntimePlatform.TizenPlayer:
                    // Android and Tizen have no model-name rule here; the decision rests only on
                    // ScreenSizeInches.
                    return IsTablet()
                        ? DeviceType.TABLET
                        : DeviceType.MOBILE_PHONE;

                // Desktop players and editors on macOS, Windows and Linux all count as PC. Any
                // runtime not listed, including WindowsWebPlayer, falls to UNKNOWN.
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXDashboardPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.LinuxPlayer:
                    return DeviceType.PC;

                default:
                    return DeviceType.UNKNOWN;
            }
        }

        /// <summary>
        /// Uses the same case groups and the same iPad and screen-size tests as calcDeviceType, so
        /// editing one switch without the other lets platform and deviceType disagree. Unlike the
        /// device-type switch, Linux is grouped with Windows under PC_CLIENT, and macOS gets its
        /// own MAC_CLIENT.
        /// </summary>
        private static Platform calcPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    var deviceModel = SystemInfo.deviceModel;
                    return deviceModel.Contains("iPad")
                        ? Platform.IOS_TABLET
                        : Platform.IOS_MOBILE;

                case RuntimePlatform.Android:
                case RuntimePlatform.TizenPlayer:
                    return IsTablet()
                        ? Platform.ANDROID_TABLET
                        : Platform.ANDROID_MOBILE;

                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXDashboardPlayer:
                    return Platform.MAC_CLIENT;


                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.LinuxPlayer:
                    return Platform.PC_CLIENT;
                default:
                    return Platform.UNKNOWN;
            }
        }

        /// <summary>
        /// Works through Unity's Java bridge. It first asks Google Play services'
        /// AdvertisingIdClient for the advertising id. If that call raises an AndroidJavaException,
        /// it reads Settings.Secure "android_id" through the activity's content resolver instead.
        /// </summary>
        private static string calculateDeviceId()
        {
            string osId;
            var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The current activity is needed both as the context argument for getAdvertisingIdInfo
            // and as the source of the content resolver in the fallback.
            var currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
            try
            {
                var idClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
                // Only an AndroidJavaException thrown from this block reaches the fallback; any
                // other exception type propagates to the deviceId getter.
                var idInfo = idClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
                osId = idInfo.Call<string>("getId").ToString();
            }
            catch (AndroidJavaException)
            {
                // Fallback path: Settings.Secure.getString(resolver, "android_id"). The nested
                // class is named with '$' because the Java bridge looks classes up by their binary
                // name.
                var resolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                var cls2 = new AndroidJavaClass("android.provider.Settings$Secure");
                osId = cls2.CallStatic<string>("getString", resolver, "android_id");
            }
            return osId;
        }

        /// <summary>
        /// Maps the system language to an uppercase two-letter code, for example German to "DE",
        /// Japanese to "JA", Hebrew to "IW" and Indonesian to "IN". The switch has no default, so
        /// any language not listed keeps the initial "EN", the same result as English and Unknown.
        /// </summary>
        public static string Get2LetterISOCodeFromSystemLanguage()
        {
            var systemLanguage = Application.systemLanguage;

            // Starting value, returned unchanged for every language the switch does not name.
            var country = "EN";

            switch (systemLanguage)
            {
                case SystemLanguage.Afrikaans:
                    country = "AF";
                    break;
                case SystemLanguage.Arabic:
                    country = "AR";
                    break;
                case SystemLanguage.Basque:
                    country = "EU";
                    break;
                case SystemLanguage.Belarusian:
                    country = "BY";
                    break;
                case SystemLanguage.Bulgarian:
                    country = "BG";
                    break;
                case SystemLanguage.Catalan:
                    country = "CA";
                    break;
                case SystemLanguage.Chinese:
                    country = "ZH";
                    break;
                case SystemLanguage.Czech:
                    country = "CS";
                    break;
                case SystemLanguage.Danish:
                    country = "DA";
                    break;
                case SystemLanguage.Dutch:
                    country = "NL";
                    break;
                case SystemLanguage.English:
                    country = "EN";
                    break;
                case SystemLanguage.Estonian:
                    country = "ET";
                    break;
                case SystemLanguage.Faroese:
                    country = "FO";
                    break;
                case SystemLanguage.Finnish:
                    country = "FI";
                    break;
                case SystemLanguage.French:
                    country = "FR";
                    break;
                case SystemLanguage.German:
                    country = "DE";
                    break;
                case SystemLanguage.Greek:
                    country = "EL";
                    break;
                case SystemLanguage.Hebrew:
                    country = "IW";
                    break;
                case SystemLanguage.Hungarian:
                    country = "HU";
                    break;
                case SystemLanguage.Icelandic:
                    country = "IS";
                    break;
                case SystemLanguage.Indonesian:
                    country = "IN";
                    break;
                case SystemLanguage.Italian:
                    country = "IT";
                    break;
                case SystemLanguage.Japanese:
                    country = "JA";
                    break;
                case SystemLanguage.Korean:
                    country = "KO";
                    break;
                case SystemLanguage.Latvian:
                    country = "LV";
                    break;
                case SystemLanguage.Lithuanian:
                    country = "LT";
                    break;
                case SystemLanguage.Norwegian:
                    country = "NO";
                    break;
                case SystemLanguage.Polish:
                    country = "PL";
                    break;
                case SystemLanguage.Portuguese:
                    country = "PT";
                    break;
                case SystemLanguage.Romanian:
                    country = "RO";
                    break;
                case SystemLanguage.Russian:
                    country = "RU";
                    break;
                case SystemLanguage.SerboCroatian:
                    country = "SH";
                    break;
                case SystemLanguage.Slovak:
                    country = "SK";
                    break;
                case SystemLanguage.Slovenian:
                    country = "SL";
                    break;
                case SystemLanguage.Spanish:
                    country = "ES";
                    break;
                case SystemLanguage.Swedish:
                    country = "SV";
                    break;
                case SystemLanguage.Thai:
                    country = "TH";
                    break;
                case SystemLanguage.Turkish:
                    country = "TR";
                    break;
                case SystemLanguage.Ukrainian:
                    country = "UK";
                    break;
                case SystemLanguage.Unknown:
                    country = "EN";
                    break;
                case SystemLanguage.Vietnamese:
                    country = "VI";
                    break;
            }

            return country;
        }

        /// <summary>
        /// Guesses a country from the system language rather than from locale settings. Several
        /// languages map to another country's code: English gives "US", Portuguese "BR", Arabic
        /// "AE", and Catalan and Basque both give "ES". Unknown gives "A1". Unlike
        /// Get2LetterISOCodeFromSystemLanguage, a language without a case hits the default and
        /// throws, so a device set to such a language gets an exception instead of a code.
        /// </summary>
        public static string GetUserCountryCode()
        {
            var systemLanguage = Application.systemLanguage;

            var country = "EN";

            switch (systemLanguage)
            {
                case SystemLanguage.Afrikaans:
                    country = "AF";
                    break;
                case SystemLanguage.Arabic:
                    country = "AE";
                    break;
                case SystemLanguage.Basque:
                    country = "ES";
                    break;
                case SystemLanguage.Belarusian:
                    country = "BY";
                    break;
                case SystemLanguage.Bulgarian:
                    country = "BG";
                    break;
                case SystemLanguage.Catalan:
                    country = "ES";
                    break;
                case SystemLanguage.Chinese:
                    country = "CN";
                    break;
                case SystemLanguage.Czech:
                    country = "CZ";
                    break;
                case SystemLanguage.Danish:
                    country = "DK";
                    break;
                case SystemLanguage.Dutch:
                    country = "NL";
                    break;
                case SystemLanguage.English:
                    country = "US";
                    break;
                case SystemLanguage.Estonian:
                    country = "EE";
                    break;
                case SystemLanguage.Faroese:
                    country = "FO";
                    break;
                case SystemLanguage.Finnish:
                    country = "FI";
                    break;
                case SystemLanguage.French:
                    country = "FR";
                    break;
                case SystemLanguage.German:
                    country = "DE";
                    break;
                case SystemLanguage.Greek:
                    country = "GR";
                    break;
                case SystemLanguage.Hebrew:
                    country = "IL";
                    break;
                case SystemLanguage.Hungarian:
                    country = "HU";
                    break;
                case SystemLanguage.Icelandic:
                    country = "IS";
                    break;
                case SystemLanguage.Indonesian:
                    country = "ID";
                    break;
                case SystemLanguage.Italian:
                    country = "IT";
                    break;
                case SystemLanguage.Japanese:
                    country = "JP";
                    break;
                case SystemLanguage.Korean:
                    country = "KR";
                    break;
                case SystemLanguage.Latvian:
                    country = "LV";
                    break;
                case SystemLanguage.Lithuanian:
                    country = "LT";
                    break;
                case SystemLanguage.Norwegian:
                    country = "NO";
                    break;
                case SystemLanguage.Polish:
                    country = "PL";
                    break;
                case SystemLanguage.Portuguese:
                    country = "BR";
                    break;
                case SystemLanguage.Romanian:
                    country = "RO";
                    break;
                case SystemLanguage.Russian:
                    country = "RU";
                    break;
                case SystemLanguage.SerboCroatian:
                    country = "CY";
                    break;
                case SystemLanguage.Slovak:
                    country = "SK";
                    break;
                case SystemLanguage.Slovenian:
                    country = "SI";
                    break;
                case SystemLanguage.Spanish:
                    country = "ES";
                    break;
                case SystemLanguage.Swedish:
                    country = "SE";
                    break;
                case SystemLanguage.Thai:
                    country = "TH";
                    break;
                case SystemLanguage.Turkish:
                    country = "TR";
                    break;
                case SystemLanguage.Ukrainian:
                    country = "UA";
                    break;
                case SystemLanguage.Vietnamese:
                    country = "VN";
                    break;
                case SystemLanguage.Unknown:
                    country = "A1";
                    break;
                default:
                    // Reached for any SystemLanguage member without a case above. The exception is
                    // created without a parameter name or message.
                    throw new ArgumentOutOfRangeException();
            }

            return country;
        }
    }
}
