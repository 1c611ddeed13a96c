// Stand-in for the game server's tutorial APIs: the intro tutorial's phase (Login's intro_tutorial; 15 and
// above is finished), the in-game tutorials done (one bit per phase, Login's ingame_tutorial), and the
// intro's gacha.
using System.Linq;
using GameServer.Models;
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

    // The intro's battles (answered on the client from its tutorial data) and the quests they win: a phase
    // reported past a battle (the phase after it) clears that battle's quest.
    static readonly (int phase, int quest)[] s_introBattles = { (4, 101), (8, 102) };

    /// <summary>The phase to resume at (the client sends the phase after the one it finished); the intro's won battles clear their quests.</summary>
    static void NotifyTutorialPhase(ApiCall call)
    {
        int phase = call.Request.Int("phase");
        call.State.IntroTutorial = phase;
        foreach (var (after, questId) in s_introBattles.Where(b => phase >= b.phase))
        {
            SvQuestAllData quest = QuestApis.OfferQuest(call.World, questId);
            quest.is_cleared = 1;
            quest.is_new = 0;
        }
        QuestApis.OfferOpenQuests(call.World);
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
