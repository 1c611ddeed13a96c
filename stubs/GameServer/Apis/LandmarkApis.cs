// Stand-in for the game server's landmark (island building) APIs: building and upgrading for gold with a
// timer (a landmark keeps its level while it builds and goes up one at last_build_end_time), cancelling
// (half the gold back), finishing at once for gems, and reading landmarks.
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class LandmarkApis
{
    public static void Register(ApiRouter router)
    {
        router.Add("game/GetUserLandmark", GetUserLandmark);
        router.Add("game/BuildUserLandmark", BuildUserLandmark);
        router.Add("game/UpgradeUserLandmark", UpgradeUserLandmark);
        router.Add("game/CancelUserLandmark", CancelUserLandmark);
        router.Add("game/ImmediateBuildUserLandmark", ImmediateBuildUserLandmark);
    }

    public static SvLandmarkAllData Landmark(ApiCall call, long userLandmarkId)
    {
        return call.State.Landmarks.FirstOrDefault(l => l.user_landmark_id == userLandmarkId)
            ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no landmark " + userLandmarkId);
    }

    /// <summary>
    /// One landmark (user_landmark_id) or all, as reply keys only: the client reads a finished building
    /// from here and raises the level it holds itself.
    /// </summary>
    static void GetUserLandmark(ApiCall call)
    {
        long userLandmarkId = call.Request.Long("user_landmark_id");
        call.Set("landmarks", userLandmarkId == 0 ? call.State.Landmarks.ToArray() : new[] { Landmark(call, userLandmarkId) });
    }

    /// <summary>A new landmark (landmark_id) at level 0, building up to level 1.</summary>
    static void BuildUserLandmark(ApiCall call)
    {
        World world = call.World;
        int landmarkId = call.Request.Int("landmark_id");
        JsonNode master = world.Master.Landmark(landmarkId);
        JsonNode first = world.Master.LandmarkLevel(landmarkId, 1) ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "landmark " + landmarkId + " has no level 1");
        world.Wallet.SpendGold(first.Int("gold"));
        SvLandmarkAllData landmark = new SvLandmarkAllData
        {
            user_landmark_id = world.NewId(),
            landmark_id = landmarkId,
            level = 0,
            type = master.Int("type"),
        };
        call.State.Landmarks.Add(landmark);
        StartBuilding(world, landmark, first.Int("time"));
        call.Set("user_landmark_id", landmark.user_landmark_id);
        call.Changes(UserSection.Landmarks | UserSection.Param);
    }

    static void UpgradeUserLandmark(ApiCall call)
    {
        World world = call.World;
        SvLandmarkAllData landmark = Landmark(call, call.Request.Long("user_landmark_id"));
        if (landmark.is_building == 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_ALREADY_BUILDING, "the landmark is being built");
        }
        JsonNode next = world.Master.LandmarkLevel(landmark.landmark_id, landmark.level + 1) ?? throw ResCodes.Fail(ResCodes.PARAMETER, "the landmark is at its last level");
        world.Wallet.SpendGold(next.Int("gold"));
        StartBuilding(world, landmark, next.Int("time"));
        call.Changes(UserSection.Landmarks | UserSection.Param);
    }

    static void CancelUserLandmark(ApiCall call)
    {
        World world = call.World;
        SvLandmarkAllData landmark = Landmark(call, call.Request.Long("user_landmark_id"));
        if (landmark.is_building != 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_NOT_BUILDING, "the landmark is not being built");
        }
        world.Wallet.GainGold(world.Master.LandmarkLevel(landmark.landmark_id, landmark.level + 1).Int("gold") / 2);
        landmark.is_building = 0;
        landmark.last_build_end_time = 0;
        call.Changes(UserSection.Landmarks | UserSection.Param);
    }

    /// <summary>Finishes now for the gems the client counted (cp). The landmarks are not sent back: the client raises the level itself.</summary>
    static void ImmediateBuildUserLandmark(ApiCall call)
    {
        World world = call.World;
        SvLandmarkAllData landmark = Landmark(call, call.Request.Long("user_landmark_id"));
        if (landmark.is_building != 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_NOT_BUILDING, "the landmark is not being built");
        }
        world.Wallet.SpendCp(call.Request.Has("cp") ? call.Request.Int("cp") : world.Timers.CpToFinish(landmark.last_build_end_time));
        Timers.FinishLandmark(landmark);
        call.Changes(UserSection.Cp);
    }

    static void StartBuilding(World world, SvLandmarkAllData landmark, int seconds)
    {
        landmark.is_building = 1;
        landmark.last_build_start_time = world.Now;
        landmark.last_build_end_time = world.Timers.EndTime(seconds);
    }
}
