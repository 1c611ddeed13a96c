// Stand-in for the game server's mission and present APIs: daily missions and achievements with their
// rewards, the login bonus (once a game day, from 05:00 game time, round its calendar), and the present
// box (and the message inbox, which holds the same presents).
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class MissionApis
{
    public static void Register(ApiRouter router)
    {
        router.Add("game/GetUserDailyMission", call => call.Set("missions", call.State.DailyMissions));
        router.Add("game/ReceiveUserDailyMissionItem", ReceiveUserDailyMissionItem);
        router.Add("game/GetUserAchievement", call => call.Set("achievements", call.State.Achievements));
        router.Add("game/ReceiveUserAchievementItem", ReceiveUserAchievementItem);
        router.Add("game/GetLoginBonus", GetLoginBonus);
        router.Add("game/GetUserPresent", GetUserPresent);
        router.Add("game/ReceivePresent", ReceivePresent);
        router.Add("game/ReceiveItemInbox", ReceivePresent);
        router.Add("game/OpenPresent", OpenPresent);
        router.Add("game/OpenMessageInbox", OpenPresent);
        router.Add("game/DeletePresent", DeletePresent);
        router.Add("game/DeleteMessageInbox", DeletePresent);
    }

    static void Give(World world, IEnumerable<SvItemData> rewards)
    {
        foreach (SvItemData reward in rewards)
        {
            world.Wallet.GiveReward(reward);
        }
    }

    /// <summary>A completed daily mission's reward, once.</summary>
    static void ReceiveUserDailyMissionItem(ApiCall call)
    {
        int missionId = call.Request.Int("mission_id");
        SvDailyMission mission = call.State.DailyMissions.FirstOrDefault(m => m.mission_id == missionId)
            ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no mission " + missionId);
        if (mission.is_received != 0 || mission.val < mission.max_val)
        {
            throw ResCodes.Fail(ResCodes.PARAMETER, "the mission's reward cannot be received");
        }
        Give(call.World, mission.reward_list);
        mission.is_received = 1;
        mission.is_completed = 1;
        call.Changes(UserSection.Items | UserSection.Param | UserSection.Cp);
    }

    /// <summary>A receivable achievement's reward; the achievement moves on to its next step (next).</summary>
    static void ReceiveUserAchievementItem(ApiCall call)
    {
        int achievementId = call.Request.Int("achievement_id");
        SvAchievement achievement = call.State.Achievements.FirstOrDefault(a => a.achievement_id == achievementId)
            ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no achievement " + achievementId);
        if (achievement.is_receivable == 0)
        {
            throw ResCodes.Fail(ResCodes.PARAMETER, "the achievement's reward cannot be received");
        }
        Give(call.World, achievement.reward_list);
        achievement.is_receivable = 0;
        if (achievement.progress < achievement.progress_max)
        {
            achievement.progress++;
            achievement.next_val *= 2;
            achievement.is_receivable = achievement.val >= achievement.next_val ? 1 : 0;
        }
        call.Set("next", achievement);
        call.Changes(UserSection.Items | UserSection.Param | UserSection.Cp);
    }

    /// <summary>
    /// The first call of a game day gives the calendar's next day (received_bonus, seq_no from 1); later calls
    /// that day answer seq_no 0 (nothing new). The calendar shows the days received in this round.
    /// </summary>
    static void GetLoginBonus(ApiCall call)
    {
        World world = call.World;
        LoginBonusState bonus = call.State.LoginBonus;
        List<SvLoginBonus> calendar = world.Catalog.LoginBonusCalendar;
        SvLoginBonus received = new SvLoginBonus();
        if (calendar.Count > 0 && bonus.LastDay < world.Clock.Today)
        {
            bonus.LastDay = world.Clock.Today;
            bonus.ReceivedDays++;
            received = Json.Copy(calendar[(bonus.ReceivedDays - 1) % calendar.Count]);
            received.is_received = 1;
            Give(world, received.reward_list);
            call.Changes(UserSection.Items | UserSection.Param | UserSection.Cp);
        }
        int inRound = calendar.Count == 0 ? 0 : (bonus.ReceivedDays - 1) % calendar.Count + 1;
        call.Set("received_bonus", received);
        call.Set("bonus_calendar", calendar.Select((day, i) =>
        {
            SvLoginBonus copy = Json.Copy(day);
            copy.is_received = i < inRound ? 1 : 0;
            return copy;
        }).ToArray());
    }

    static IEnumerable<SvPresent> Waiting(ApiCall call)
    {
        return call.State.Presents.Where(p => p.is_received == 0 && p.limit_time > call.World.Now);
    }

    static void GetUserPresent(ApiCall call)
    {
        call.Set("presents", Waiting(call).ToArray());
    }

    /// <summary>Receives the presents named (user_present_id, "_"-joined; none: all waiting); they leave the box (is_delete 1).</summary>
    static void ReceivePresent(ApiCall call)
    {
        List<long> ids = call.Request.LongList(call.Request.First("user_present_id", "user_present_ids"));
        List<SvPresent> presents = Waiting(call).Where(p => ids.Count == 0 || ids.Contains(p.user_present_id)).ToList();
        if (ids.Count > 0 && presents.Count < ids.Distinct().Count())
        {
            throw ResCodes.Fail(ResCodes.PRESENT_EXPIRED, "a present is gone or expired");
        }
        foreach (SvPresent present in presents)
        {
            Give(call.World, present.reward_list);
            present.is_received = 1;
            present.is_new = 0;
            present.received_time = call.World.Now;
        }
        call.Set("presents", presents);
        call.Set("is_delete", 1);
        call.Changes(UserSection.Items | UserSection.Param | UserSection.Cp | UserSection.Soldiers);
    }

    static void OpenPresent(ApiCall call)
    {
        foreach (long id in call.Request.LongList(call.Request.First("user_present_id", "user_present_ids")))
        {
            SvPresent present = call.State.Presents.FirstOrDefault(p => p.user_present_id == id);
            if (present != null)
            {
                present.is_new = 0;
            }
        }
    }

    static void DeletePresent(ApiCall call)
    {
        List<long> ids = call.Request.LongList(call.Request.First("user_present_id", "user_present_ids"));
        call.State.Presents.RemoveAll(p => ids.Contains(p.user_present_id));
    }
}
