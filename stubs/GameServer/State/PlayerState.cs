// Stand-in for the game server's database: the one player's state, kept in memory. It is seeded from a
// JSON file beside the server (Data/player.json, or Data/new_account.json for a new account at intro
// tutorial progress 0); the entries are the client's own structs (Models), so they go out as they are.
using System.Collections.Generic;
using GameServer.Models;

namespace GameServer.State;

public sealed class PlayerState
{
    // --- the account ---
    public string AccountId = "";
    public string Uuid = "";
    public int UserId;
    public int FriendCode;
    /// <summary>MD5 of the account-transfer password, empty while none is set.</summary>
    public string TransferHash = "";
    public string AbGroup = "";
    /// <summary>1 once the current terms were agreed to (Login's kiyaku_consent).</summary>
    public int KiyakuConsent = 1;
    /// <summary>The intro tutorial's phase (15 and above: finished).</summary>
    public int IntroTutorial;
    /// <summary>One bit per finished in-game tutorial (bit phase % 64).</summary>
    public long IngameTutorial;
    /// <summary>How many times other players borrowed this player's hero (Login's borrowed_num).</summary>
    public int BorrowedNum;
    /// <summary>1 where the ad banners (Noah) are on for the player (the functions' enable_noah).</summary>
    public int EnableNoah;
    /// <summary>The end of the last PvP ranking period whose reward was given.</summary>
    public long PvPRewardedEnd;
    /// <summary>The next id handed to a new ship, hero, crew, landmark, object, present or battle.</summary>
    public long NextId = 10000;

    // --- the user_data sections ---
    public SvUserParam Param = new();
    public SvUserCP Cp = new();
    /// <summary>Ships without their soldiers and objects: those are put in from Heroes and ShipObjs when written.</summary>
    public List<SvShipAllData> Ships = new();
    public List<SvUserHeroData> Heroes = new();
    public List<SvUserCrewData> Crews = new();
    public List<SvShipObjectOne> ShipObjs = new();
    public List<SvLandmarkAllData> Landmarks = new();
    public List<SvQuestAllData> Quests = new();
    public List<int> Areas = new();
    public List<SvProductAllData> Products = new();
    public List<SvUnlockData> Unlocks = new();
    public List<SvItemData> Items = new();
    /// <summary>Friends (status 3), requests sent (1) and requests received (2).</summary>
    public List<SvFriendProfileData> Friends = new();
    public int FriendMax = 30;
    public int NewBadgeFlags;
    public SvExpedition Expedition = new();
    public List<SvCampaignData> Campaign = new();

    // --- the rest of the player's server-side state ---
    public List<SvPresent> Presents = new();
    public List<SvDailyMission> DailyMissions = new();
    public List<SvAchievement> Achievements = new();
    public LoginBonusState LoginBonus = new();
    public List<int> ChatBlackList = new();
    public List<long> FavoriteHeroes = new();
    public PvPState PvP = new();
    /// <summary>The battle started and not yet ended (StartQuestBattle to EndQuestBattle).</summary>
    public BattleState Battle;
    /// <summary>What the last battle of each expedition quest (by id) left of both fleets, until a win ends it.</summary>
    public Dictionary<int, SvExpeditionSaveData> ExpeditionSaves = new();
    public ScoutState Scout = new();
    /// <summary>Gacha draws so far: draws go round a pack's lineup in order.</summary>
    public long GachaDraws;
    /// <summary>Draws made from each gacha pack (by id): a limited pack's draws left, a price level's draws left.</summary>
    public Dictionary<int, int> GachaPulls = new();
}

/// <summary>The login bonus: how many days were received and on which game day the last one was.</summary>
public sealed class LoginBonusState
{
    public int ReceivedDays;
    /// <summary>The game day (days since the epoch, a day starting 05:00 game time) of the last bonus; -1 none yet.</summary>
    public long LastDay = -1;
}

public sealed class PvPState
{
    public int RankPoint = 1000;
    public int Rank = 1;
    public long NextBattleId = 1;
    public int OpponentUserId;
    public List<SvPvPBattleAttackLog> AttackLogs = new();
    public List<SvPvPBattleDefenceLog> DefenceLogs = new();
}

/// <summary>A quest or expedition battle between its start and end.</summary>
public sealed class BattleState
{
    public long QuestBattleId;
    public int QuestId;
    public bool Expedition;
    public List<long> UserShipIds = new();
    public int ContinueNum;
    public int RecoveryNum;
}

/// <summary>The scout (shop) lineup the player sees, renewed by reset or after the refresh time.</summary>
public sealed class ScoutState
{
    /// <summary>Lineup indexes already bought since the last renewal.</summary>
    public List<int> Bought = new();
    public List<int> DecoBought = new();
    public long RefreshTime;
    /// <summary>When each premium item bought (by lineup_id) is on offer again.</summary>
    public Dictionary<int, long> PremiumRestock = new();
}
