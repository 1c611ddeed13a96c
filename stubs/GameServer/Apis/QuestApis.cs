// Stand-in for the game server's quest and battle APIs: the quests on offer (a quest opens when the quest
// its activate_parameter names is cleared, or with its area; clearing into a new area opens that area),
// accepting, a battle's ready / start (stamina) / end (rewards, clear, levels), continuing for gems, the
// helpers, the treasure box, awakening and special quests, and the expedition the same way (its prize on a
// win; what a lost battle left of both fleets is kept for the next one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class QuestApis
{
    const int kOpensAtStart = 0;
    const int kOpensAfterQuest = 1;
    const long kEnemyShipKey = 900000;
    const float kEnemyPosX = 0f;
    const float kEnemyPosY = 40f;
    const float kEnemyDir = 180f;
    const int kObservatory = 16;

    public static void Register(ApiRouter router)
    {
        router.Add("game/GetUserQuest", call => call.Set("quests", call.State.Quests));
        router.Add("game/AcceptUserQuest", AcceptUserQuest);
        router.Add("game/GetBattleHelperList", call => call.Set("helper_list", Helpers(call)));
        router.Add("game/ReadyQuestBattle", ReadyQuestBattle);
        router.Add("game/StartQuestBattle", StartQuestBattle);
        router.Add("game/EndQuestBattle", EndQuestBattle);
        router.Add("game/NotifyBattleRecovery", NotifyBattleRecovery);
        router.Add("game/OpenArea", OpenArea);
        router.Add("game/OpenAwakeningQuest", OpenAwakeningQuest);
        router.Add("game/OpenSpecialQuest", OpenSpecialQuest);
        router.Add("game/OpenTreasureBox", OpenTreasureBox);
        router.Add("game/ReadyExpeditionBattle", ReadyExpeditionBattle);
        router.Add("game/StartExpeditionBattle", StartExpeditionBattle);
        router.Add("game/EndExpeditionBattle", EndExpeditionBattle);
        router.Add("game/ResetUserExpedition", ResetUserExpedition);
    }

    public static SvQuestAllData Quest(ApiCall call, int questId)
    {
        return call.State.Quests.FirstOrDefault(q => q.quest_id == questId)
            ?? throw ResCodes.Fail(ResCodes.QUEST_NOT_OPEN, "quest " + questId + " is not open");
    }

    /// <summary>Puts a quest on offer (new); its area opens with it.</summary>
    public static SvQuestAllData OfferQuest(World world, int questId)
    {
        SvQuestAllData quest = world.State.Quests.FirstOrDefault(q => q.quest_id == questId);
        if (quest != null)
        {
            return quest;
        }
        int areaId = world.Master.Quest(questId).Int("area_id");
        quest = new SvQuestAllData { quest_id = questId, is_new = 1 };
        world.State.Quests.Add(quest);
        if (!world.State.Areas.Contains(areaId))
        {
            world.State.Areas.Add(areaId);
        }
        return quest;
    }

    /// <summary>Offers every quest whose condition now holds (its area is open, or the quest before it is cleared).</summary>
    public static void OfferOpenQuests(World world)
    {
        bool added = true;
        while (added)
        {
            added = false;
            foreach (JsonNode master in world.Master.List("questList").ToList())
            {
                int questId = master.Int("id");
                if (world.State.Quests.Any(q => q.quest_id == questId))
                {
                    continue;
                }
                int condition = master.Int("activate_condition");
                bool open = condition == kOpensAtStart
                    ? world.State.Areas.Contains(master.Int("area_id"))
                    : condition == kOpensAfterQuest && world.State.Quests.Any(q => q.quest_id == master.Int("activate_parameter") && q.is_cleared > 0);
                if (open)
                {
                    OfferQuest(world, questId);
                    added = true;
                }
            }
        }
    }

    static void AcceptUserQuest(ApiCall call)
    {
        Quest(call, call.Request.Int("quest_id")).is_accepted = 1;
        call.Changes(UserSection.Quests);
    }

    /// <summary>The players who may lend a hero: the friends first, then the others.</summary>
    static SvFriendProfileData[] Helpers(ApiCall call)
    {
        return call.State.Friends.Where(f => f.status == FriendStatus.Friend)
            .Concat(call.World.Catalog.Players.Select(p => p.Profile).Where(p => call.State.Friends.All(f => f.user_id != p.user_id)))
            .ToArray();
    }

    /// <summary>The quest's enemy: one ship per position step, a level that grows with the quest's position.</summary>
    static SvShipAllData[] EnemyShips(World world, JsonNode quest)
    {
        int level = Math.Max(1, quest.Int("position_id"));
        int count = Math.Max(1, quest.Int("max_sortie") / 2);
        return Enumerable.Range(0, count).Select(i =>
        {
            long key = kEnemyShipKey + i;
            SvUserHeroData hero = world.Roster.ForeignHero(key * 10 + 1, world.Catalog.EnemyHeroId, level * 2);
            hero.is_drop = 0;
            return world.Roster.ForeignShip(key, 1, level, hero, 1);
        }).ToArray();
    }

    static void ReadyQuestBattle(ApiCall call)
    {
        JsonNode quest = call.World.Master.Quest(Quest(call, call.Request.Int("quest_id")).quest_id);
        call.Set("enemy_ships", EnemyShips(call.World, quest));
        call.Set("enemy_pos_x", kEnemyPosX);
        call.Set("enemy_pos_y", kEnemyPosY);
        call.Set("enemy_dir", kEnemyDir);
        call.Set("helper_list", Helpers(call));
    }

    /// <summary>Starts a quest battle for its stamina; the helper named (helper_user_id) lends its leader hero.</summary>
    static void StartQuestBattle(ApiCall call)
    {
        World world = call.World;
        SvQuestAllData userQuest = Quest(call, call.Request.Int("quest_id"));
        JsonNode quest = world.Master.Quest(userQuest.quest_id);
        world.Wallet.SpendStamina(quest.Int("stamina_cost"));
        BattleState battle = StartBattle(call, userQuest.quest_id, false);

        call.Set("quest_battle_id", battle.QuestBattleId);
        call.Set("enemy_ships", EnemyShips(world, quest));
        call.Set("enemy_pos_x", kEnemyPosX);
        call.Set("enemy_pos_y", kEnemyPosY);
        call.Set("enemy_dir", kEnemyDir);
        call.Set("friend_hero", HelperTeam(call));
        call.Set("victory_conditions", Array.Empty<SvVictoryCondition>());
        call.Set("sp_ship_num", 0);
        call.Changes(UserSection.Param);
    }

    static BattleState StartBattle(ApiCall call, int questId, bool expedition)
    {
        BattleState battle = new BattleState
        {
            QuestBattleId = call.World.NewId(),
            QuestId = questId,
            Expedition = expedition,
            UserShipIds = call.Request.LongList(call.Request.First("user_ship_ids", "user_ship_id")),
        };
        call.State.Battle = battle;
        return battle;
    }

    static SvSoldierTeamObj HelperTeam(ApiCall call)
    {
        int helperId = call.Request.Int(call.Request.First("helper_user_id", "friend_user_id", "helper_id"));
        if (helperId == 0)
        {
            return new SvSoldierTeamObj();
        }
        return new SvSoldierTeamObj { hero = SocialApis.LeaderHero(call.World, SocialApis.FindPlayer(call, helperId)) };
    }

    static BattleState CurrentBattle(ApiCall call, bool expedition)
    {
        BattleState battle = call.State.Battle;
        if (battle == null || battle.QuestBattleId != call.Request.Long("quest_battle_id") || battle.Expedition != expedition)
        {
            throw ResCodes.Fail(ResCodes.QUEST_BATTLE_ALREADY_FINISHED, "no such battle going on");
        }
        return battle;
    }

    /// <summary>
    /// Ends the battle. A win clears the quest and gives its rewards (win_gold/food/gem, reward_list,
    /// win_ship_list ships) plus what was plundered (gold, food), player experience (the stamina spent times
    /// ten; the sortie's heroes get as much, times the observatory's level coefficient) and opens the quests
    /// that follow.
    /// </summary>
    static void EndQuestBattle(ApiCall call)
    {
        World world = call.World;
        BattleState battle = CurrentBattle(call, false);
        call.State.Battle = null;
        SvQuestResultData result = new SvQuestResultData();
        SvLevelupData levelup = world.Wallet.GainExp(0);
        if (call.Request.Int("is_success") != 0)
        {
            JsonNode quest = world.Master.Quest(battle.QuestId);
            result = GiveRewards(call, quest, call.Request.Int("gold"), call.Request.Int("food"));
            SvQuestAllData userQuest = Quest(call, battle.QuestId);
            userQuest.is_cleared = 1;
            userQuest.is_new = 0;
            userQuest.best_point = Math.Max(userQuest.best_point, call.Request.Int("point"));
            levelup = world.Wallet.GainExp(quest.Int("stamina_cost") * 10);
            int heroExp = (int)Math.Round(quest.Int("stamina_cost") * 10 * ObservatoryCoefficient(world));
            foreach (SvUserHeroData hero in call.State.Heroes.Where(h => battle.UserShipIds.Contains(h.user_ship_id)))
            {
                world.Roster.AddExp(hero, heroExp);
            }
            OfferOpenQuests(world);
        }
        call.Set("result", result);
        call.Set("levelup", levelup);
        call.Changes(UserSection.Param | UserSection.Cp | UserSection.Items | UserSection.Ships | UserSection.ShipObjs | UserSection.Soldiers | UserSection.Unlocks);
    }

    /// <summary>The observatory's (landmark 16) coefficient at its level; 1 without one.</summary>
    static float ObservatoryCoefficient(World world)
    {
        SvLandmarkAllData observatory = world.State.Landmarks.FirstOrDefault(l => l.landmark_id == kObservatory);
        JsonNode level = observatory == null ? null : world.Master.LandmarkLevel(kObservatory, observatory.level);
        return level == null ? 1f : level.Float("coefficient");
    }

    static SvQuestResultData GiveRewards(ApiCall call, JsonNode quest, int takenGold, int takenFood)
    {
        World world = call.World;
        SvItemData[] rewards = Json.To<SvItemData[]>(quest.Arr("reward_list"));
        int[] ships = Json.To<int[]>(quest.Arr("win_ship_list"));
        world.Wallet.GainGold(quest.Int("win_gold") + Math.Max(0, takenGold));
        world.Wallet.GainFood(quest.Int("win_food") + Math.Max(0, takenFood));
        world.Wallet.GainCp(quest.Int("win_gem"));
        foreach (SvItemData reward in rewards)
        {
            world.Wallet.GiveReward(reward);
        }
        foreach (int shipId in ships)
        {
            world.Roster.NewShip(shipId, 0, 0, 0, 0);
        }
        return new SvQuestResultData
        {
            win_gold = quest.Int("win_gold"),
            win_food = quest.Int("win_food"),
            win_cp = quest.Int("win_gem"),
            win_ship_list = ships,
            win_landmark = quest.Int("win_landmark"),
            take_gold = Math.Max(0, takenGold),
            take_food = Math.Max(0, takenFood),
            awakening_personal_id = Awaken(call, quest.Int("awaken_hero_personal_id")),
            reward_list = rewards,
        };
    }

    /// <summary>
    /// An awakening quest won: the player's heroes of that person awaken (awakening_type 2, their unlocks'
    /// param_0 "2") if one has reached the person's awaken_level and none is awake yet. Gives the person's
    /// id when they awoke, else 0.
    /// </summary>
    static int Awaken(ApiCall call, int personalId)
    {
        JsonNode personal = call.World.Master.Find("heroPersonalList", "id", personalId);
        List<SvUserHeroData> heroes = call.State.Heroes.Where(h => h.personal_id == personalId).ToList();
        if (personal == null || heroes.All(h => h.level < personal.Int("awaken_level")) || heroes.Any(h => h.awakening_type >= 2))
        {
            return 0;
        }
        foreach (SvUserHeroData hero in heroes)
        {
            hero.awakening_type = 2;
        }
        foreach (SvUnlockData unlock in call.State.Unlocks.Where(u => u.item_category == 6 && heroes.Any(h => h.hero_id == u.item_id)))
        {
            unlock.param_0 = "2";
        }
        return personalId;
    }

    /// <summary>Continuing (recovery_type 1) or recovering (2) in battle, for the quest's gems.</summary>
    static void NotifyBattleRecovery(ApiCall call)
    {
        BattleState battle = call.State.Battle ?? throw ResCodes.Fail(ResCodes.QUEST_BATTLE_ALREADY_FINISHED, "no battle going on");
        JsonNode quest = call.World.Master.Quest(battle.QuestId);
        bool recovery = call.Request.Int("recovery_type") == 2;
        call.World.Wallet.SpendCp(quest.Int(recovery ? "req_cp_recovery" : "req_cp_continue"));
        if (recovery)
        {
            battle.RecoveryNum++;
        }
        else
        {
            battle.ContinueNum++;
        }
        call.Set("continue_num", battle.ContinueNum);
        call.Set("recovery_num", battle.RecoveryNum);
        call.Changes(UserSection.Cp);
    }

    /// <summary>Opens an area with its first quests; on the first opening the hero the catalog names for it joins (hero_data, else empty).</summary>
    static void OpenArea(ApiCall call)
    {
        int areaId = call.Request.Int("area_id");
        if (!call.World.Master.List("mapList").Any(m => m.Int("area_id") == areaId))
        {
            throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "no area " + areaId);
        }
        SvUserHeroData hero = new SvUserHeroData();
        if (!call.State.Areas.Contains(areaId))
        {
            call.State.Areas.Add(areaId);
            if (call.World.Catalog.AreaHeroes.TryGetValue(areaId, out int heroId))
            {
                hero = call.World.Roster.NewHero(heroId);
            }
        }
        OfferOpenQuests(call.World);
        call.Set("hero_data", hero);
        call.Changes(UserSection.Areas | UserSection.Quests | UserSection.Soldiers | UserSection.Unlocks);
    }

    /// <summary>Offers the awakening quest of the hero's person (quest_id 0 when it has none).</summary>
    static void OpenAwakeningQuest(ApiCall call)
    {
        World world = call.World;
        int heroId = call.Request.Int("hero_id");
        int personalId = world.Master.Hero(heroId).Int("personal_id");
        JsonNode quest = world.Master.List("questList").FirstOrDefault(q => q.Int("awaken_hero_personal_id") == personalId);
        int questId = quest == null ? 0 : quest.Int("id");
        if (questId != 0)
        {
            OfferQuest(world, questId);
        }
        call.Set("quest_id", questId);
        call.Changes(UserSection.Quests | UserSection.Areas);
    }

    /// <summary>Offers a special quest's quests (questSpecialList); quest_id is the first of them.</summary>
    static void OpenSpecialQuest(ApiCall call)
    {
        World world = call.World;
        JsonNode special = world.Master.Find("questSpecialList", "id", call.Request.Int("special_quest_id"))
            ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "no special quest " + call.Request.Int("special_quest_id"));
        int[] questIds = Json.To<int[]>(special.Arr("quest_ids"));
        foreach (int questId in questIds)
        {
            OfferQuest(world, questId);
        }
        call.Set("quest_id", questIds.FirstOrDefault());
        call.Changes(UserSection.Quests | UserSection.Areas);
    }

    /// <summary>A cleared quest's treasure box: its reward_list once more.</summary>
    static void OpenTreasureBox(ApiCall call)
    {
        SvQuestAllData userQuest = Quest(call, call.Request.Int("quest_id"));
        if (userQuest.is_cleared == 0)
        {
            throw ResCodes.Fail(ResCodes.QUEST_NOT_OPEN, "the quest is not cleared");
        }
        SvItemData[] rewards = Json.To<SvItemData[]>(call.World.Master.Quest(userQuest.quest_id).Arr("reward_list"));
        foreach (SvItemData reward in rewards)
        {
            call.World.Wallet.GiveReward(reward);
        }
        call.Set("result", new SvQuestResultData { reward_list = rewards });
        call.Changes(UserSection.Items);
    }

    static void ReadyExpeditionBattle(ApiCall call)
    {
        JsonNode quest = call.World.Master.Quest(Quest(call, call.Request.Int("quest_id")).quest_id);
        call.Set("enemy_ships", EnemyShips(call.World, quest));
        call.Set("helper_list", Helpers(call));
        call.Set("save_data", call.State.ExpeditionSaves.TryGetValue(quest.Int("id"), out SvExpeditionSaveData save) ? save : new SvExpeditionSaveData());
    }

    static void StartExpeditionBattle(ApiCall call)
    {
        SvQuestAllData userQuest = Quest(call, call.Request.Int("quest_id"));
        BattleState battle = StartBattle(call, userQuest.quest_id, true);
        call.Set("quest_battle_id", battle.QuestBattleId);
        call.Set("enemy_ships", EnemyShips(call.World, call.World.Master.Quest(userQuest.quest_id)));
        call.Set("friend_hero", HelperTeam(call));
    }

    static void EndExpeditionBattle(ApiCall call)
    {
        BattleState battle = CurrentBattle(call, true);
        call.State.Battle = null;
        SvQuestResultData result = new SvQuestResultData();
        if (call.Request.Int("is_success") != 0)
        {
            JsonNode quest = call.World.Master.Quest(battle.QuestId);
            result = GiveRewards(call, quest, 0, 0);
            // The expedition's own prize (the item box names it as the way to get it).
            if (quest.Int("win_sp_item_kind") != 0)
            {
                call.World.Wallet.GiveReward(new SvItemData { category = quest.Int("win_sp_item_kind"), id = quest.Int("win_sp_item_id"), num = 1 });
            }
            SvQuestAllData userQuest = Quest(call, battle.QuestId);
            userQuest.is_cleared = 1;
            userQuest.is_new = 0;
            call.State.ExpeditionSaves.Remove(battle.QuestId);
            OfferOpenQuests(call.World);
        }
        else
        {
            // Both fleets as the battle left them ("key:hp,hp;key:hp" and "user_hero_id:hp,skill,skill_wait;..."): the next battle goes on from there.
            call.State.ExpeditionSaves[battle.QuestId] = new SvExpeditionSaveData
            {
                my_ships = SaveShips(call.Request.Str("my_ship_basic_facility_hp"), call.Request.Str("my_ship_add_facility_hp")),
                my_heroes = SaveHeroes(call.Request.Str("my_hero_data")),
                enemy_ships = SaveShips(call.Request.Str("enemy_ship_basic_facility_hp"), call.Request.Str("enemy_ship_add_facility_hp")),
                enemy_heroes = SaveHeroes(call.Request.Str("enemy_hero_data")),
            };
        }
        call.Set("result", result);
        call.Changes(UserSection.Param | UserSection.Cp | UserSection.Quests | UserSection.Areas | UserSection.Items | UserSection.Ships | UserSection.ShipObjs);
    }

    static SvExpeditionSaveShip[] SaveShips(string basic, string add)
    {
        Dictionary<long, int[]> adds = Entries(add).ToDictionary(e => e.Key, e => e.Value);
        return Entries(basic).Select(e => new SvExpeditionSaveShip
        {
            user_ship_id = e.Key,
            basic_facility_hp = e.Value,
            add_facility_hp = adds.TryGetValue(e.Key, out int[] hp) ? hp : [],
        }).ToArray();
    }

    static SvExpeditionSaveHero[] SaveHeroes(string data)
    {
        return Entries(data).Select(e => new SvExpeditionSaveHero
        {
            user_hero_id = e.Key,
            hp = e.Value.ElementAtOrDefault(0),
            skill = e.Value.ElementAtOrDefault(1),
            skill_wait = e.Value.ElementAtOrDefault(2),
        }).ToArray();
    }

    /// <summary>"id:n,n;id:n" as (id, numbers) pairs.</summary>
    static IEnumerable<KeyValuePair<long, int[]>> Entries(string text)
    {
        foreach (string entry in text.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split(':');
            int[] numbers = parts.Length < 2 ? [] : parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            yield return new KeyValuePair<long, int[]>(long.Parse(parts[0]), numbers);
        }
    }

    static void ResetUserExpedition(ApiCall call)
    {
        SvExpedition expedition = call.State.Expedition;
        if (expedition.available_reset_num <= 0)
        {
            throw ResCodes.Fail(ResCodes.PARAMETER, "no expedition resets left");
        }
        expedition.available_reset_num--;
        call.Changes(UserSection.Expedition);
    }
}
