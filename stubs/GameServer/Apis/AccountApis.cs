// Stand-in for the game server's account APIs: the server addresses (GetRootUrls, GetUrl: every URL points
// at this server), registering and logging in (one player: a device registering gets that account, but the device
// that holds it registering again gets a new one; only that device, or one with its transfer password's hash, logs in),
// the terms, the A/B group, the player's name, account transfer, and the server's date and codes.
using System;
using System.Globalization;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class AccountApis
{
    const string kRegion = "NA1";
    const int kMaxNameLength = 10;
    /// <summary>Gold for each time another player borrowed the player's hero.</summary>
    const int kGoldPerBorrow = 100;

    public static void Register(ApiRouter router, Server server)
    {
        router.Add("common/GetRootUrls", call => GetRootUrls(call, server));
        router.Add("common/GetUrl", call => GetUrl(call, server));
        router.Add("common/AccountTransfer", AccountTransfer);
        router.Add("common/AccountTransferPasswordRegist", AccountTransferPasswordRegist);
        router.Add("game/RegistAccount", RegistAccount);
        router.Add("game/Login", Login);
        router.Add("game/ConcentToKiyaku", ConcentToKiyaku);
        router.Add("game/SetAbGroup", SetAbGroup);
        router.Add("game/InputUserName", InputUserName);
        router.Add("game/GetDatetime", GetDatetime);
        router.Add("game/GetResCode", call => { });
    }

    static void GetRootUrls(ApiCall call, Server server)
    {
        call.Set("region_id", kRegion);
        call.Set("root_url", server.RootUrl);
        call.Reply["servers"] = Json.ToNode(new[] { new { region_id = kRegion, root_url = server.RootUrl } });
    }

    /// <summary>The other servers' addresses; update_url stays empty unless the client's version is older than the
    /// server takes (a value there means "update the app").</summary>
    static void GetUrl(ApiCall call, Server server)
    {
        call.Set("functions", UserApis.Functions(call.State));
        call.Set("asset_bundle_url", server.AssetUrl);
        call.Set("base_data_url", server.RootUrl);
        call.Set("notice_url", server.WebUrl + "notice");
        call.Set("help_url", server.WebUrl + "help");
        call.Set("chat_url", server.ChatUrl);
        call.Set("banner_web_url", server.WebUrl + "banner");
        call.Set("banner_asset_url", server.WebUrl + "banner_assets/");
        call.Set("tokushou_url", server.WebUrl + "tokushou");
        call.Set("kiyaku_url", server.WebUrl + "kiyaku");
        call.Set("picture_book_url", server.WebUrl + "picture_book");
        call.Set("invite_url", server.WebUrl + "invite");
        call.Set("contact_url", server.WebUrl + "contact");
        string required = server.Options.RequiredClientVersion;
        bool old = required != null && Version.Parse(call.Request.Str("version")) < Version.Parse(required);
        call.Set("update_url", old ? server.WebUrl + "update" : "");
        call.Set("credit_url", server.WebUrl + "credit");
    }

    /// <summary>Hands the device the player's account (there is one player; another device registering gets the same one),
    /// made now if it has none: a new account has not yet agreed to the terms. The device that holds the account
    /// registering again gets a new account.</summary>
    static void RegistAccount(ApiCall call)
    {
        if (call.Request.Str("uuid") == call.State.Uuid)
        {
            NewAccount(call);
        }
        if (call.State.AccountId.Length == 0)
        {
            call.State.AccountId = "acc" + call.State.UserId;
            call.State.KiyakuConsent = 0;
        }
        call.State.Uuid = call.Request.Str("uuid");
        call.Set("account_id", call.State.AccountId);
    }

    /// <summary>Puts a new account's state in place in the same world. Registered from the device that holds the account, the
    /// account stays in the world as one of the other players (its profile, friend code and island) and the new one takes
    /// the next user id and friend code.</summary>
    public static void NewAccount(ApiCall call)
    {
        PlayerState old = call.State;
        SvFriendProfileData profile = SocialApis.Profile(call, old.UserId);
        call.World.Seed(true, true);
        if (old.Uuid.Length > 0 && old.Uuid == call.Request.Str("uuid"))
        {
            call.World.Catalog.Players.Add(new OtherPlayer { FriendCode = old.FriendCode, Profile = profile, Landmarks = old.Landmarks, Ships = old.Ships });
            call.State.UserId = old.UserId + 1;
            call.State.FriendCode = old.FriendCode + 1000;
        }
    }

    /// <summary>Logs in as the player: only the device that registered the account, or one with the hash its transfer
    /// password gave; tells the tutorial progress and the terms state.</summary>
    static void Login(ApiCall call)
    {
        string hash = call.Request.Str("hash");
        if (call.Request.Str("account_id") != call.State.AccountId
            || (call.Request.Str("uuid") != call.State.Uuid && (hash.Length == 0 || hash != call.State.TransferHash)))
        {
            throw ResCodes.Fail(ResCodes.LOGIN_ERROR, "no account with this id for this device");
        }
        call.Set("intro_tutorial", call.State.IntroTutorial);
        call.Set("ingame_tutorial", call.State.IngameTutorial);
        call.Set("borrowed_num", call.State.BorrowedNum);
        call.Set("kiyaku_consent", call.State.KiyakuConsent);
        call.Set("server_time", call.World.Now);
        call.Set("item_reward_list", HelpedRewards(call));
        call.Set("ddna_app_key", call.World.Catalog.DdnaAppKey);
        call.State.BorrowedNum = 0;
    }

    /// <summary>The gold the player's hero earned while others borrowed it since the last login, paid now.</summary>
    static SvItemData[] HelpedRewards(ApiCall call)
    {
        if (call.State.BorrowedNum <= 0)
        {
            return Array.Empty<SvItemData>();
        }
        int gold = kGoldPerBorrow * call.State.BorrowedNum;
        call.World.Wallet.GainGold(gold);
        return new[] { new SvItemData { category = 1, num = gold } };
    }

    static void ConcentToKiyaku(ApiCall call)
    {
        call.State.KiyakuConsent = 1;
    }

    static void SetAbGroup(ApiCall call)
    {
        call.State.AbGroup = call.Request.Str("ab_group");
    }

    static void InputUserName(ApiCall call)
    {
        string name = call.Request.Str("name").Trim();
        if (name.Length == 0 || name.Length > kMaxNameLength)
        {
            throw ResCodes.Fail(ResCodes.INVALID_USER_NAME, "the name must have 1 to " + kMaxNameLength + " characters");
        }
        call.State.Param.name = name;
        call.Changes(UserSection.Param);
    }

    /// <summary>Takes the account over on this device when the account id and the transfer password's hash match.</summary>
    static void AccountTransfer(ApiCall call)
    {
        string account = call.Request.Str("account_id");
        string hash = call.Request.Str("hash");
        if (account != call.State.AccountId || call.State.TransferHash.Length == 0 || hash != call.State.TransferHash)
        {
            throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no account with this id and password");
        }
        call.State.Uuid = call.Request.Str("uuid");
    }

    static void AccountTransferPasswordRegist(ApiCall call)
    {
        string hash = call.Request.Str(call.Request.First("hash", "password"));
        if (hash.Length == 0)
        {
            throw ResCodes.Fail(ResCodes.PARAMETER, "no password");
        }
        call.State.TransferHash = hash;
    }

    /// <summary>The server's date and time in game time (UTC+9).</summary>
    static void GetDatetime(ApiCall call)
    {
        DateTime gameTime = DateTimeOffset.FromUnixTimeMilliseconds(call.World.Now).UtcDateTime.AddHours(9);
        call.Set("datetime", gameTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
    }
}
