// Stand-in for the game server's PvP APIs: an opponent (one of the catalog's players with a fleet made
// for them), searching again for gold, the PvP cost, the battle's start and end (plunder, rank points and
// decoration points), and the attack and defence logs.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class PvPApis
{
    const int kWinRankPoint = 20;
    const int kLoseRankPoint = -10;
    const int kWinDecoPoint = 10;
    const int kSearchGold = 100;
    const long kOpponentShipKey = 800000;

    public static void Register(ApiRouter router)
    {
        router.Add("game/GetPvPOpponent", GetPvPOpponent);
        router.Add("game/ReadyPvPBattle", ReadyPvPBattle);
        router.Add("dbg/DbgReadyPvPBattle", ReadyPvPBattle);
        router.Add("game/ConsumePvPCost", ConsumePvPCost);
        router.Add("game/StartPvPBattle", StartPvPBattle);
        router.Add("game/EndPvPBattle", EndPvPBattle);
        router.Add("game/GetPvPLog", GetPvPLog);
        router.Add("game/OpenPvPLog", OpenPvPLog);
    }

    /// <summary>The opponent: the catalog's players in turn (ready_count picks the next one).</summary>
    static SvFriendProfileData Opponent(ApiCall call, int turn)
    {
        List<OtherPlayer> players = call.World.Catalog.Players;
        if (players.Count == 0)
        {
            throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no opponent to be found");
        }
        return players[Math.Abs(turn) % players.Count].Profile;
    }

    static SvPvPBattleData BattleData(ApiCall call, SvFriendProfileData opponent)
    {
        World world = call.World;
        int level = Math.Max(1, opponent.level / 5);
        return new SvPvPBattleData
        {
            param = new SvOpponentParam
            {
                user_id = opponent.user_id,
                user_name = opponent.name,
                level = opponent.level,
                gold = 500 * opponent.level,
                food = 500 * opponent.level,
            },
            ships = new[] { world.Roster.ForeignShip(kOpponentShipKey, 1, level, SocialApis.LeaderHero(world, opponent), 1) },
        };
    }

    static SvPvPPointData Points()
    {
        return new SvPvPPointData { win_my_rank_point = kWinRankPoint, lose_my_rank_point = kLoseRankPoint, win_my_deco_point = kWinDecoPoint, lose_my_deco_point = 0 };
    }

    static void GetPvPOpponent(ApiCall call)
    {
        SvFriendProfileData opponent = call.State.PvP.OpponentUserId != 0
            ? SocialApis.FindPlayer(call, call.State.PvP.OpponentUserId)
            : Opponent(call, 0);
        call.Set("opponent_data", BattleData(call, opponent));
        call.Set("points", Points());
    }

    /// <summary>Finds an opponent (for a revenge, defence_log_id's attacker); searching again (ready_count above 0) costs gold.</summary>
    static void ReadyPvPBattle(ApiCall call)
    {
        int readyCount = call.Request.Int("ready_count");
        call.World.Wallet.SpendGold(kSearchGold * readyCount);
        SvPvPBattleDefenceLog revenge = call.State.PvP.DefenceLogs.FirstOrDefault(l => l.defence_log_id == call.Request.Long("defence_log_id"));
        SvFriendProfileData opponent = revenge != null ? SocialApis.FindPlayer(call, revenge.user_id) : Opponent(call, readyCount);
        call.State.PvP.OpponentUserId = opponent.user_id;
        call.Set("opponent_data", BattleData(call, opponent));
        call.Set("points", Points());
        call.Set("leader", new SvPvPLeaderData { hero_id = opponent.hero_id, hero_level = opponent.hero_level, hero_rarity = opponent.hero_rarity, hero_awakening = opponent.hero_awakening });
        call.Set("next_ready_req_gold", kSearchGold * (readyCount + 1));
        call.Changes(UserSection.Param);
    }

    static void ConsumePvPCost(ApiCall call)
    {
        call.World.Wallet.SpendPvPCost(1);
        call.Changes(UserSection.Param);
    }

    static void StartPvPBattle(ApiCall call)
    {
        PvPState pvp = call.State.PvP;
        SvFriendProfileData opponent = pvp.OpponentUserId != 0 ? SocialApis.FindPlayer(call, pvp.OpponentUserId) : Opponent(call, 0);
        pvp.OpponentUserId = opponent.user_id;
        call.Set("pvp_battle_id", pvp.NextBattleId++);
        call.Set("friend_hero", new SvSoldierTeamObj());
        call.Set("opponent_data", BattleData(call, opponent));
    }

    /// <summary>Ends the battle: a win plunders gold and food (as sent) and gains rank and decoration points.</summary>
    static void EndPvPBattle(ApiCall call)
    {
        World world = call.World;
        PvPState pvp = call.State.PvP;
        if (pvp.OpponentUserId == 0)
        {
            throw ResCodes.Fail(ResCodes.PVP_BATTLE_ALREADY_FINISHED, "no PvP battle going on");
        }
        SvFriendProfileData opponent = SocialApis.FindPlayer(call, pvp.OpponentUserId);
        bool won = call.Request.Int("is_success") != 0;
        int gold = won ? Math.Max(0, call.Request.Int("gold")) : 0;
        int food = won ? Math.Max(0, call.Request.Int("food")) : 0;
        SvUserParam param = call.State.Param;
        SvRankingPlayer theirs = RankingApis.Ranked(call).First(p => p.user_id == opponent.user_id);
        SvPvPResultData result = new SvPvPResultData
        {
            my_rank_before = pvp.Rank,
            my_rank_point_before = pvp.RankPoint,
            my_deco_point_before = param.deco_point,
            opponent_rank_point_before = theirs.point,
        };
        pvp.RankPoint = Math.Max(0, pvp.RankPoint + (won ? kWinRankPoint : kLoseRankPoint));
        param.deco_point += won ? kWinDecoPoint : 0;
        world.Wallet.GainGold(gold);
        world.Wallet.GainFood(food);
        List<SvRankingPlayer> ranked = RankingApis.Ranked(call);
        result.my_rank = pvp.Rank;
        result.my_rank_point = pvp.RankPoint;
        result.my_deco_point = param.deco_point;
        result.opponent_rank_point = result.opponent_rank_point_before - (won ? kWinRankPoint : kLoseRankPoint);
        // The opponent's place with its new points among the others (as the ranking orders them).
        result.opponent_rank = 1 + ranked.Count(p => p.user_id != opponent.user_id &&
            (p.point > result.opponent_rank_point || (p.point == result.opponent_rank_point && p.user_id < opponent.user_id)));

        pvp.AttackLogs.Add(new SvPvPBattleAttackLog
        {
            attack_log_id = world.NewId(),
            name = opponent.name,
            user_id = opponent.user_id,
            level = opponent.level,
            rank_point = result.opponent_rank_point,
            is_succeed = won ? 1 : 0,
            gold = gold,
            food = food,
            star = won ? 3 : 0,
            rank_point_changed = result.my_rank_point - result.my_rank_point_before,
            is_new = 1,
            battle_date = world.Now,
            party = BattleData(call, opponent).ships,
        });
        pvp.OpponentUserId = 0;

        call.Set("items", Array.Empty<SvItemData>());
        call.Set("result", result);
        call.Set("levelup", world.Wallet.GainExp(0));
        call.Changes(UserSection.Param);
    }

    static void GetPvPLog(ApiCall call)
    {
        call.Set("logs_attack", call.State.PvP.AttackLogs);
        call.Set("logs_defence", call.State.PvP.DefenceLogs);
    }

    /// <summary>Marks the logs read_ids ("_"-joined) as read.</summary>
    static void OpenPvPLog(ApiCall call)
    {
        List<long> ids = call.Request.LongList("read_ids");
        foreach (SvPvPBattleAttackLog log in call.State.PvP.AttackLogs.Where(l => ids.Contains(l.attack_log_id)))
        {
            log.is_new = 0;
        }
        foreach (SvPvPBattleDefenceLog log in call.State.PvP.DefenceLogs.Where(l => ids.Contains(l.defence_log_id)))
        {
            log.is_new = 0;
        }
    }
}
