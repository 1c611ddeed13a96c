// Stand-in for the game server's tutorial APIs: the intro tutorial's phase (Login's intro_tutorial; 15 and
// above is finished), the in-game tutorials done (one bit per phase, Login's ingame_tutorial), and the
// intro's gacha.
using System.Linq;
using GameServer.Protocol;

namespace GameServer.Apis;

static class TutorialApis
{
    public static void Register(ApiRouter router)
    {
        router.Add("game/NotifyTutorialPhase", NotifyTutorialPhase);
        router.Add("game/NotifyIngameTutorial", NotifyIngameTutorial);
        router.Add("game/GachaTutorial", GachaTutorial);
    }

    /// <summary>The phase to resume at (the client sends the phase after the one it finished).</summary>
    static void NotifyTutorialPhase(ApiCall call)
    {
        call.State.IntroTutorial = call.Request.Int("phase");
    }

    static void NotifyIngameTutorial(ApiCall call)
    {
        call.State.IngameTutorial |= 1L << (call.Request.Int("phase") % 64);
    }

    /// <summary>The intro's gacha: the catalog's tutorial heroes join the player.</summary>
    static void GachaTutorial(ApiCall call)
    {
        call.Set("heroes", call.World.Catalog.TutorialGachaHeroes.Select(id => call.World.Roster.NewHero(id)).ToArray());
        call.Changes(UserSection.Soldiers);
    }
}
