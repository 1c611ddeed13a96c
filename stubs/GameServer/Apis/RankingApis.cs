// Stand-in for the game server's ranking APIs: the weekly rankings (the player among the catalog's
// players by points) with the week before's (the catalog's), the PvP ranking and its reward information. The
// period is the current week.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class RankingApis
{
    const int kNearCount = 5;
    const int kTopCount = 100;

    public static void Register(ApiRouter router)
    {
        router.Add("game/GetUserRanking", GetUserRanking);
        router.Add("game/GetUserPvPRanking", GetUserPvPRanking);
        router.Add("game/GetPvPRewardInfo", GetPvPRewardInfo);
    }

    /// <summary>Everyone ranked by point (the player's is their PvP rank point; the others' follow from their level).</summary>
    internal static List<SvRankingPlayer> Ranked(ApiCall call)
    {
        PlayerState state = call.State;
        SvUserHeroData leader = state.Heroes.FirstOrDefault(h => h.is_leader != 0) ?? state.Heroes.FirstOrDefault() ?? new SvUserHeroData();
        List<SvRankingPlayer> players = call.World.Catalog.Players.Select(p => new SvRankingPlayer
        {
            user_id = p.Profile.user_id,
            name = p.Profile.name,
            level = p.Profile.level,
            point = 900 + 20 * p.Profile.level,
            hero_id = p.Profile.hero_id,
            hero_rarity = p.Profile.hero_rarity,
            hero_level = p.Profile.hero_level,
            hero_awakening = p.Profile.hero_awakening,
        }).ToList();
        players.Add(new SvRankingPlayer
        {
            user_id = state.UserId,
            name = state.Param.name,
            level = state.Param.level,
            point = state.PvP.RankPoint,
            hero_id = leader.hero_id,
            hero_rarity = leader.rarity,
            hero_level = leader.level,
            hero_awakening = leader.awakening_type,
        });
        players = players.OrderByDescending(p => p.point).ThenBy(p => p.user_id).ToList();
        for (int i = 0; i < players.Count; i++)
        {
            players[i].rank = i + 1;
            players[i].time = call.World.Now;
            players[i].last_attack_time = call.World.Now;
        }
        state.PvP.Rank = players.First(p => p.user_id == state.UserId).rank;
        return players;
    }

    /// <summary>The ranking period: the seven game days (from 05:00) that hold today.</summary>
    static (long start, long end) ThisWeek(World world)
    {
        long day = (long)TimeSpan.FromDays(1).TotalMilliseconds;
        long todayStart = GameClock.NextDayStart(world.Now) - day;
        long start = todayStart - world.Clock.Today % 7 * day;
        return (start, start + 7 * day);
    }

    static void PutRanking(ApiCall call, int rankingId)
    {
        // top_num 0 (the ranking window's) asks for the server's own count.
        int topNum = call.Request.Int("top_num", 0);
        topNum = topNum > 0 ? topNum : kTopCount;
        List<SvRankingPlayer> players = Ranked(call);
        int mine = players.FindIndex(p => p.user_id == call.State.UserId);
        (long start, long end) = ThisWeek(call.World);
        call.Set("ranking_id", rankingId);
        call.Set("start_time", start);
        call.Set("end_time", end);
        call.Set("start_reward_time", end);
        call.Set("end_reward_time", end + (long)TimeSpan.FromDays(1).TotalMilliseconds);
        call.Set("top_players", players.Take(topNum).ToArray());
        call.Set("near_players", players.Skip(Math.Max(0, mine - kNearCount / 2)).Take(kNearCount).ToArray());
        call.Set("reward_list", call.World.Catalog.RankingRewards);
    }

    static void GetUserRanking(ApiCall call)
    {
        PutRanking(call, call.Request.Int("ranking_id", 1));
        call.Set("pre_top_players", call.World.Catalog.PreviousRanking);
        call.Set("pre_my_rank", call.World.Catalog.PreviousRanking.FirstOrDefault(p => p.user_id == call.State.UserId) ?? new SvRankingPlayer());
    }

    static void GetUserPvPRanking(ApiCall call)
    {
        PutRanking(call, 0);
    }

    /// <summary>
    /// The player's rank, the reward for it, and when the next period runs. Past the first check
    /// (is_first 0), the period that ended is rewarded once: its reward goes to the present box.
    /// </summary>
    static void GetPvPRewardInfo(ApiCall call)
    {
        int rank = Ranked(call).First(p => p.user_id == call.State.UserId).rank;
        (long start, long end) = ThisWeek(call.World);
        long week = (long)TimeSpan.FromDays(7).TotalMilliseconds;
        SvRankingReward reward = new SvRankingReward();
        if (call.Request.Int("is_first") == 0 && call.State.PvPRewardedEnd < start)
        {
            reward = call.World.Catalog.RankingRewards.FirstOrDefault(r => r.start_rank <= rank && rank <= r.end_rank) ?? reward;
            call.State.PvPRewardedEnd = start;
            if (reward.items.Length > 0)
            {
                call.State.Presents.Add(new SvPresent
                {
                    user_present_id = call.World.NewId(), is_new = 1, title = "PvP ranking", body = "Rank " + rank + ".", reward_list = reward.items,
                    received_time = call.World.Now, limit_time = call.World.Now + (long)TimeSpan.FromDays(30).TotalMilliseconds,
                });
            }
        }
        call.Set("rank", rank);
        call.Set("reward", reward);
        call.Set("next_start", start + week);
        call.Set("next_end", end + week);
        call.Set("next_end_margin", 0);
    }
}
