// Stand-in for the game server's storage as a whole: the player's state, the master data, the shared
// catalog, the clock and the chat log, with the rules that change them (Wallet, Roster, Timers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer.Models;
using GameServer.Protocol;

namespace GameServer.State;

public sealed class World
{
    readonly string m_dataFolder;
    readonly string m_stateFile;

    /// <param name="newAccount">Seed a new account (intro tutorial at 0) instead of the player who finished it.</param>
    public World(string dataFolder, bool newAccount, string stateFile = null)
    {
        m_stateFile = stateFile;
        m_dataFolder = dataFolder;
        Master = new MasterData(Path.Combine(dataFolder, "basedata"));
        Clock = new GameClock();
        Wallet = new Wallet(this);
        Roster = new Roster(this);
        Timers = new Timers(this);
        if (m_stateFile != null && File.Exists(m_stateFile))
        {
            State = Json.ReadFile<PlayerState>(m_stateFile);
            SeedOthers();
            StartTimes();
        }
        else Seed(newAccount);
    }

    /// <summary>Writes the player's state to the state file, if there is one.</summary>
    public void Save()
    {
        if (m_stateFile == null) return;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_stateFile)));
        File.WriteAllText(m_stateFile, Json.Write(Json.ToNode(State)));
    }

    public PlayerState State { get; private set; }
    public MasterData Master { get; }
    public Catalog Catalog { get; private set; }
    public GameClock Clock { get; }
    public Wallet Wallet { get; }
    public Roster Roster { get; }
    public Timers Timers { get; }

    /// <summary>Chat messages said since the seed, oldest first.</summary>
    public List<ChatLine> ChatLog { get; } = new List<ChatLine>();

    /// <summary>The key the last chat entry handed out (the chat server accepts only it).</summary>
    public string ChatKey { get; set; } = "";

    /// <summary>The group chat rooms by channel (a room not made yet has an empty title).</summary>
    public List<SSvChatGroupRoom> GroupRooms { get; } = new List<SSvChatGroupRoom>();

    /// <summary>The group chat channel the player is in; -1 none.</summary>
    public int ChatChannel { get; set; } = -1;

    /// <summary>The gem purchases started and not yet completed: the product id by the purchase's uniq_id.</summary>
    public Dictionary<string, string> StartedPurchases { get; } = new Dictionary<string, string>();

    public long Now
    {
        get { return Clock.NowMs; }
    }

    /// <summary>
    /// Puts the seeded state in place: Data/player.json (intro tutorial finished, a ship with a hero) or
    /// Data/new_account.json (intro tutorial at 0). Times the seed leaves at 0 start from now. An account
    /// registered or started over in a running world (keepOthers) finds its other players and chat as they are.
    /// </summary>
    public void Seed(bool newAccount, bool keepOthers = false)
    {
        State = Json.ReadFile<PlayerState>(Path.Combine(m_dataFolder, newAccount ? "new_account.json" : "player.json"));
        if (!keepOthers)
        {
            SeedOthers();
        }
        StartTimes();
        // Hero and crew figures follow from the master data, so the seed needs only ids and levels.
        foreach (SvUserHeroData hero in State.Heroes)
        {
            Roster.UpdateStats(hero);
        }
        foreach (SvUserCrewData crew in State.Crews)
        {
            Roster.UpdateStats(crew);
        }
        Timers.Tick();
    }

    /// <summary>Times a state leaves at 0 (the seed's, or a state file written from it) start from now.</summary>
    void StartTimes()
    {
        long now = Now;
        foreach (SvProductAllData product in State.Products)
        {
            if (product.max_time == 0)
            {
                product.max_time = now;
            }
        }
        foreach (SvPresent present in State.Presents)
        {
            if (present.received_time == 0)
            {
                present.received_time = now;
            }
            if (present.limit_time == 0)
            {
                present.limit_time = now + (long)TimeSpan.FromDays(30).TotalMilliseconds;
            }
        }
        foreach (SvPvPBattleDefenceLog log in State.PvP.DefenceLogs.Where(l => l.battle_date == 0))
        {
            log.battle_date = now;
        }
        foreach (SvFriendProfileData player in State.Friends)
        {
            if (player.last_play_time == 0)
            {
                player.last_play_time = now;
            }
        }
    }

    /// <summary>The other players and the chat server's rooms and messages are the catalog's, not the
    /// player's state: they start anew whenever the server starts or is seeded (not when a registration
    /// gives the player a new account, which may leave the account before it among the other players).</summary>
    void SeedOthers()
    {
        Catalog = Json.ReadFile<Catalog>(Path.Combine(m_dataFolder, "catalog.json"));
        foreach (OtherPlayer player in Catalog.Players.Where(p => p.Profile.last_play_time == 0))
        {
            player.Profile.last_play_time = Now;
        }
        ChatLog.Clear();
        GroupRooms.Clear();
        ChatChannel = -1;
        foreach (SSvChatMessage said in Catalog.ChatMessages)
        {
            SSvChatMessage message = Json.Copy(said);
            message.uid = ChatLog.Count + 1;
            message.timestamp = Now;
            ChatLog.Add(new ChatLine(message.cat, 0, message));
        }
    }

    public long NewId()
    {
        return State.NextId++;
    }
}
