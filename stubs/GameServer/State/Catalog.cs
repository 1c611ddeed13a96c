// Stand-in for the game server's shared content: the other players a reply needs (friend search, battle
// helpers, rankings, PvP opponents, chat, their islands for a visit), the gacha packs with their lineups, the scout and shop lineups,
// the gem products, the login bonus calendar, the ranking rewards, last week's ranking and the analytics key. Read from Data/catalog.json.
using System.Collections.Generic;
using GameServer.Models;

namespace GameServer.State;

public sealed class Catalog
{
    /// <summary>Other players; their profiles' hero_* fields show their leader hero.</summary>
    public List<OtherPlayer> Players = new();
    public List<SSvChatRoom> ChatRooms = new();
    /// <summary>What the other players said in the world chat before the player came.</summary>
    public List<SSvChatMessage> ChatMessages = new();
    public List<SvGachaPack> GachaPacks = new();
    public string GachaExplanation = "";
    /// <summary>The heroes the intro tutorial's gacha hands out, one each draw.</summary>
    public List<int> TutorialGachaHeroes = new();
    /// <summary>The hero who joins when an area first opens, by area_id.</summary>
    public Dictionary<int, int> AreaHeroes = new();
    public List<SvUserScoutItemData> ScoutItems = new();
    /// <summary>The crews offered by the scout lineup (the scout items of type crew point at them by param_id).</summary>
    public List<SvUserCrewData> ScoutCrews = new();
    /// <summary>The names the server gives the crews it makes (by the crew's id, in turn).</summary>
    public List<string> CrewNames = new();
    public List<SvUserPremiumItemData> PremiumItems = new();
    public List<SvUserDecoPointShopItem> DecoShopItems = new();
    public int ScoutResetCp = 10;
    public int ScoutRefreshHours = 8;
    public List<SvProductID> CpProducts = new();
    public List<SvLoginBonus> LoginBonusCalendar = new();
    public List<SvRankingReward> RankingRewards = new();
    /// <summary>The analytics (deltaDNA) environment key Login hands the client; empty leaves the analytics unstarted.</summary>
    public string DdnaAppKey = "";

    /// <summary>The ranking of the week before (the ranking window's last-week tab), the player among them by user_id.</summary>
    public List<SvRankingPlayer> PreviousRanking = new();
    /// <summary>The hero an enemy ship carries in a quest battle.</summary>
    public int EnemyHeroId = 1002;
}

/// <summary>
/// Another player: the friend code they are searched by, their profile (status 0) and their island (its
/// landmarks and their ships; the first ship carries their leader hero).
/// </summary>
public sealed class OtherPlayer
{
    public int FriendCode;
    public SvFriendProfileData Profile = new();
    public List<SvLandmarkAllData> Landmarks = new();
    public List<SvShipAllData> Ships = new();
}
