// Stand-in for the game server's API table: every group of handlers puts its APIs into the router.
using GameServer.Protocol;

namespace GameServer.Apis;

static class ApiGroups
{
    public static void RegisterAll(ApiRouter router, Server server)
    {
        AccountApis.Register(router, server);
        UserApis.Register(router);
        ShipApis.Register(router);
        LandmarkApis.Register(router);
        HeroApis.Register(router);
        QuestApis.Register(router);
        PvPApis.Register(router);
        ShopApis.Register(router);
        BillingApis.Register(router);
        SocialApis.Register(router, server);
        ChatApis.Register(router);
        RankingApis.Register(router);
        MissionApis.Register(router);
        TutorialApis.Register(router);
        DebugApis.Register(router);
    }
}
