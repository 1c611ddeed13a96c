/*
 * Builds, per hero, the list of lines and dramas that can be played for that hero or one of its
 * crew members, and hands filtered copies of it to callers. Initialize runs EvaluateHero over
 * every hero in UserDataManager.Heroes, which adds encounter and awakening dramas plus lines
 * driven by level, HP, attack and total crew level. It then picks random heroes whose soldier
 * teams have crews to speak player-level, landmark-level and random lines. Each TryAdd method
 * finds a candidate line, builds a UnitCommunicate and passes it to AddComunication, which stores
 * it in m_dramas and records the speaking crew in m_crew_list. All state is static and shared, and
 * Dispose empties it except for the cached random lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimUnitCommunicationManager
{
    /// <summary> 覚醒クエストID未存在 </summary>
    private const int BD_INVALID_AWAKEN_QUEST_ID = -1;

    /// <summary> 覚醒レベル未存在(対象IDなし) </summary>
    private const int BD_INVALID_AWAKEN_LEVEL = -1;

    /// <summary> RTSランダム発言最大個数 </summary>
    private const int RANDOM_MAX = 3;

    /// <summary>
    /// Heroes that already received an encounter drama, keyed by personal_id, so several user
    /// heroes sharing one personal id yield a single encounter.
    /// </summary>
    public static Dictionary<int, SvUserHeroData> m_new_heros = new Dictionary<int, SvUserHeroData>();
    /// <summary>
    /// Same guard for awakening dramas, also keyed by personal_id.
    /// </summary>
    public static Dictionary<int, SvUserHeroData> m_awakable_heros = new Dictionary<int, SvUserHeroData>();
    /// <summary>
    /// All queued entries per user_hero_id; entries with user_crew_id 0 belong to the hero itself,
    /// the others to one of its crew members.
    /// </summary>
    public static Dictionary<long, List<UnitCommunicate>> m_dramas = new Dictionary<long, List<UnitCommunicate>>();
    /// <summary>
    /// Random lines chosen after RTS, keyed by user_hero_id. Dispose leaves this intact, so the
    /// next Initialize replays the same lines instead of rolling new ones.
    /// </summary>
    public static Dictionary<long, UnitCommunicate> m_rts_random = new Dictionary<long, UnitCommunicate>(RANDOM_MAX);
    /// <summary>
    /// Distinct crew_id values (master ids, not user_crew_id) of crews that have at least one
    /// queued line.
    /// </summary>
    public static List<int> m_crew_list = new List<int>();

    /// <summary>
    /// Order matters: stat and drama entries are added first, so ChooseTalkerFrom sees the grown
    /// m_dramas count when deciding whether to pick among all crewed heroes or only those already
    /// holding lines.
    /// </summary>
    public static void Initialize() {

        m_crew_list.Clear();
        foreach (SvUserHeroData item in UserDataManager.Heroes.Values) {
            EvaluateHero( item );
        }

        List<SvUserHeroData> hero_list = new List<SvUserHeroData>();

        // Collects heroes whose soldier team has at least one crew member, skipping the entry
        // under key 0; only these heroes can voice the crew lines below.
        foreach (KeyValuePair<long, SvSoldierTeamObj> pair in UserDataManager.Soldiers) {
            if (pair.Key == 0) {
                continue;
            }
            if (0 < pair.Value.crew_list.Length) {
                hero_list.Add( pair.Value.hero );
            }
        }

        // Drops cached random lines of heroes no longer in a crewed team; removals are queued
        // because a dictionary cannot be changed while it is being enumerated.
        List<long> remove_queue = new List<long>();
        foreach (var item in m_rts_random) {
            if (!hero_list.Exists((i)=>i.user_hero_id == item.Key)) {
                remove_queue.Add( item.Key );
            }
        }

        // rts_random 
        foreach (var id in remove_queue) {
            m_rts_random.Remove( id );
        }
        
        if (0 < hero_list.Count) {
            SvUserHeroData talk_hero;

            // Each talk type draws its own talker, so the player-level and landmark-level lines
            // may land on the same hero or on different ones.
            talk_hero = ChooseTalkerFrom( hero_list );
            TryAdd_PlayerLevelTalk( talk_hero );

            talk_hero = ChooseTalkerFrom( hero_list );
            TryAdd_AgitoLevelTalk( talk_hero );

            // RTS 
            if (m_rts_random.Count == 0) {

                // Random.Range on ints excludes the upper bound, so 0, 1 or 2 attempts are made; a
                // null talker or one already cached is skipped, so fewer lines may be added.
                int rnd = UnityEngine.Random.Range( 0, RANDOM_MAX );
                for (int i=0; i<rnd; i++) {
                    talk_hero = ChooseTalkerFrom( hero_list );
                    if (talk_hero != null && !m_rts_random.ContainsKey( talk_hero.user_hero_id )) {
                        TryAdd_AfterRTSRandomTalk( talk_hero );
                    }
                }
            }
            else {

                // Replays the cached lines into m_dramas so the same random lines reappear.
                foreach (var item in m_rts_random) {
                    if (item.Value != null) {
                        AddComunication( item.Key, item.Value );
                    }
                }
            }
        }
    }

    /// <summary>
    /// param_0 of the unlock record is read as the awakening condition: -1
    /// (BD_INVALID_AWAKEN_LEVEL) leads to the encounter drama, 0 to the awakening check, and other
    /// values to neither. Without an unlock record both dramas are skipped, but the four stat lines
    /// are still tried, each drawing its own random crew member.
    /// </summary>
    public static void EvaluateHero( SvUserHeroData item ) {
        int hero_id = item.hero_id;
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        SvHeroPersonalData personal_data = BaseDataManager.GetBaseData().heroPersonalList[hero_data.personal_id];

        SvUnlockData unlock_data = UserDataManager.GetUnlockData( (int)KeyValue.TYPE.HERO, hero_id );
        if (unlock_data != null) {
            // int.Parse throws if param_0 is not an integer string.
            int aw_condition = int.Parse( unlock_data.param_0 );
            TryAdd_NewHeroDrama( item, aw_condition, personal_data );

            TryAdd_AwakeningDrama( item, aw_condition, personal_data );
        }
        
        TryAdd_HeroLevelTalk( hero_data, item );
        TryAdd_HeroHpTalk( hero_data, item );
        TryAdd_HeroAtkTalk( hero_data, item );
        TryAdd_CrewLevelTalk( hero_data, item );
    }

    /// <summary>
    /// Forgets the queued and cached random lines of one hero; m_crew_list and the personal_id
    /// guards are left as they are.
    /// </summary>
    public static void RemoveHero( SvUserHeroData user_hero_data ) {
        m_dramas.Remove( user_hero_data.user_hero_id );
        m_rts_random.Remove( user_hero_data.user_hero_id );
    }

    /// <summary>
    /// With 13 or fewer heroes holding lines (13 + 1 &lt; 15), a random hero from the given list is
    /// returned. At 14 or more, the pick is among heroes already in m_dramas, looked up in
    /// UserDataManager.Heroes, so no new hero gains lines through this path. An empty collection
    /// gives null.
    /// </summary>
    private static SvUserHeroData ChooseTalkerFrom( List<SvUserHeroData> heroes ) {

        if (m_dramas.Count + 1 < 15)
        {
            int rnd = UnityEngine.Random.Range( 0, heroes.Count );
            int cnt = 0;
            foreach (var h in heroes) {
                if (cnt == rnd) {
                    return h;
                }
                cnt++;
            }
        }
        else
        {
            int rnd = UnityEngine.Random.Range( 0, m_dramas.Count );
            int cnt = 0;
            foreach (var i in m_dramas) {
                if (cnt == rnd) {
                    return UserDataManager.Heroes[i.Key];
                }
                cnt++;
            }
        }
        return null;
    }

    public static string GetPlayerPrefsKey( UNIT_COMMU_TYPE type ) {
        // Formatting an enum gives its member name, so PLAYER_LEVEL yields "Commu_PLAYER_LEVEL";
        // the PlayerPrefs value under that key is read as the last progress step already reached.
        return string.Format( "Commu_{0}", type );
    }

    /// <summary>
    /// Must run before Initialize is called again, because Initialize appends to m_dramas and the
    /// personal_id guards would otherwise block the dramas from being added again.
    /// </summary>
    public static void Dispose() {
        m_new_heros.Clear();
        m_awakable_heros.Clear();
        m_dramas.Clear();
        m_crew_list.Clear();
    }

    /// <summary>
    /// Returns a copy holding only the hero's own entries (user_crew_id 0), so callers can change
    /// it without touching m_dramas; returns null when the hero has nothing queued.
    /// </summary>
    public static List<UnitCommunicate> GetHeroTalk( long user_hero_id ) {
        if( m_dramas.ContainsKey( user_hero_id ) ) {
            List<UnitCommunicate> list = new List<UnitCommunicate>( m_dramas[user_hero_id] );
            list.RemoveAll( (i)=>i.user_crew_id != 0 );
            return list;
        }
        return null;
    }

    /// <summary> with user_crew_id </summary>
    public static List<UnitCommunicate> GetCrewTalk(SvUserCrewData user_data) {
        // Same copy-and-filter, keeping only the entries spoken by this crew member; the result is
        // empty, not null, when the hero has lines but this crew member has none.
        if (m_dramas.ContainsKey( user_data.user_hero_id )) {
            List<UnitCommunicate> list = new List<UnitCommunicate>( m_dramas[user_data.user_hero_id] );
            list.RemoveAll( (i)=>i.user_crew_id != user_data.user_crew_id );
            return list;
        }
        return null;
    }

    /// <summary> 兵のキャラクター用のセリフデータを存在するかチェック </summary>
    public static UnitCommuDataList GetSerif( int crew_type, int visual_id, UNIT_COMMU_TYPE type )
    {
        // Two lookups: the crew visual record gives the serif set id, which then selects the lines
        // of the given type; null from either lookup means there are no lines.
        CrewVisualData cv = DataTableManager.GetData<CrewVisualData>( crew_type, visual_id );
        if( cv == null ) {
            return null;
        }
        UnitCommuDataList dl 
            = BaseDataManager.GetUnitCommunicationData( cv.serif_set_id, type);
        if( dl == null ){
            return null;
        }
        return dl;
    }

    /// <summary> 指定したセットに対するデータが存在すれば、そのデータを返却する。 </summary>
    public static SvUnitCommuData GetSerifProgress(
        int crew_type, int visual_id, UNIT_COMMU_TYPE type, int progress )
    {
        var dl =  GetSerif( crew_type,  visual_id,  type);
        SvUnitCommuData dt = null;
        if( dl == null ) {
            return dt;
        }

        // Returns the first entry whose progress is at least the requested value. With progress
        // values 1, 3, 5, a request of 2 picks the entry at 3, and a request of 6 gives null.
        for( int i = 0; i < dl.datas.Count; i++ ) {
            if( dl.datas[i].progress < progress ) {
                continue;
            }
            dt = dl.datas[i];
            break;
        }
        
        return dt;
    }

    private static SvUnitCommuData GetRandomCrewSerifDataByProgress(
            UNIT_COMMU_TYPE type, int progress, int threshold, long user_hero_id,
            out SvUserCrewData user_crew_data )
    {
        SvUserCrewData ucd = GetRandomCrew( user_hero_id );
        user_crew_data = ucd;
        if (ucd == null) {
            return null;
        }

        SvCrewData cd = BaseDataManager.GetBaseData().crewList[ucd.crew_id];
        SvUnitCommuData data = GetSerifProgress( cd.crew_type_id, ucd.visual_id, type, progress );
        // threshold is the current stat value, and the line is rejected until that value reaches
        // the entry's own threshold; for example, hero level 20 against a threshold of 25 gives
        // null. The chosen crew member is reported through the out parameter even when no line is
        // returned.
        if (data == null || threshold < data.threshold) {
            return null;
        }
        else {
            return data;
        }
    }

    private static SvUserCrewData GetRandomCrew( long user_hero_id ) {

        SvSoldierTeamObj soldiers = UserDataManager.Soldiers[user_hero_id];
        SvUserCrewData[] crews = soldiers.crew_list;
        if (crews == null || crews.Length == 0) {
            return null;
        }

        // One crew member is drawn uniformly on every call, so each talk type may pick a different
        // member.
        int idx_crew = UnityEngine.Random.Range( 0, crews.Length );

        SvUserCrewData ucd = crews[idx_crew];
        return ucd;
    }

    private static SvUnitCommuData GetRandomCrewSerif(
            UNIT_COMMU_TYPE type, long user_hero_id,
            out SvUserCrewData user_crew_data )
    {
        SvUserCrewData ucd = GetRandomCrew( user_hero_id );
        user_crew_data = ucd;
        if (ucd == null) {
            return null;
        }

        SvCrewData cd = BaseDataManager.GetBaseData().crewList[ucd.crew_id];
        UnitCommuDataList dl = GetSerif( cd.crew_type_id, ucd.visual_id, type );
        if (dl == null) {
            return null;
        }

        // Picks any pattern in the set, ignoring progress and threshold.
        int idx_pattern = UnityEngine.Random.Range( 0, dl.datas.Count );
        return dl.datas[idx_pattern];
    }
    
    /// <summary> 
    /// 会話設定 
    /// </summary>
    private static void AddComunication( long user_hero_id, UnitCommunicate uc ) 
    {
        List<UnitCommunicate> uc_list;

        // A hero's list is created on first use, and entries keep the order in which they were
        // added.
        if (!m_dramas.ContainsKey( user_hero_id )) {
            uc_list = new List<UnitCommunicate>();
            m_dramas[user_hero_id] = uc_list;
        }
        else {
            uc_list = m_dramas[user_hero_id];
        }

        uc_list.Add( uc );

        // Crew entries also register the crew's master id once in m_crew_list; hero entries
        // (user_crew_id 0) do not.
        if (uc.user_crew_id != 0) {
            SvUserCrewData ucd = UserDataManager.Crews[uc.user_crew_id];
            if (ucd != null && !m_crew_list.Contains( ucd.crew_id )) {
                m_crew_list.Add( ucd.crew_id );
            }
        }
    }

    /// <summary>
    /// Accepts only heroes whose condition is -1. Returns true whenever the hero qualifies, even
    /// when the personal_id guard blocks a second entry; crnt_progress keeps the value -1.
    /// </summary>
    private static bool TryAdd_NewHeroDrama( SvUserHeroData user_hero_data, int aw_condition, SvHeroPersonalData personal_data ) {

        if (aw_condition != SimUnitCommunicationManager.BD_INVALID_AWAKEN_LEVEL) {
            return false;
        }

        // A drama name of "NONE" means no encounter drama is defined.
        if (personal_data.encount_drama == "NONE") {
            return false;
        }

        int pid = user_hero_data.personal_id;
        if (!m_new_heros.ContainsKey( pid )) {

            m_new_heros.Add( pid, user_hero_data );

            UnitCommunicate uc         = new UnitCommunicate();
            uc.type                    = UNIT_COMMU_TYPE.ENCOUNTER;
            uc.quest_id                = null;
            uc.user_hero_id            = user_hero_data.user_hero_id;
            uc.user_crew_id            = 0;
            uc.hero_id                 = user_hero_data.hero_id;
            uc.crnt_progress           = aw_condition;
            uc.drama_name              = personal_data.encount_drama;

            AddComunication( user_hero_data.user_hero_id, uc );
        }
        
        return true;
    }

    private static bool TryAdd_HeroLevelTalk( SvHeroData hero_data, SvUserHeroData user_hero_data ) {

        // progress is the step after the one already achieved. For example, hero_level_achieve 2
        // asks for the first line at step 3 or later, shown only once the hero's level meets that
        // line's threshold.
        int progress = user_hero_data.hero_level_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData serif 
            = GetRandomCrewSerifDataByProgress( 
                UNIT_COMMU_TYPE.HERO_LEVEL, 
                progress,
                user_hero_data.level, 
                user_hero_data.user_hero_id, out user_crew_data );
        if (serif == null) {
            return false;
        }

        UnitCommunicate uc         = new UnitCommunicate();
        uc.type                    = UNIT_COMMU_TYPE.HERO_LEVEL;
        uc.quest_id                = null;                                    // not need
        uc.user_hero_id            = user_hero_data.user_hero_id;
        uc.user_crew_id            = user_crew_data.user_crew_id;
        uc.hero_id                 = user_hero_data.hero_id;
        uc.crnt_progress           = progress;
        uc.serif                   = serif;

        AddComunication( user_hero_data.user_hero_id, uc );

        return true;
    }

    private static bool TryAdd_HeroAtkTalk( SvHeroData hero_data, SvUserHeroData user_hero_data ) {

        // Same scheme as the level line, with attack as the threshold value.
        int progress = user_hero_data.hero_atk_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData data 
            = GetRandomCrewSerifDataByProgress( 
                UNIT_COMMU_TYPE.HERO_ATK, 
                progress, 
                user_hero_data.atk, 
                user_hero_data.user_hero_id, out user_crew_data );
        if (data == null) {
            return false;
        }
        
        UnitCommunicate uc         = new UnitCommunicate();
        uc.type                    = UNIT_COMMU_TYPE.HERO_ATK;
        uc.quest_id                = null;                                    // not need
        uc.user_hero_id            = user_hero_data.user_hero_id;
        uc.user_crew_id            = user_crew_data.user_crew_id;
        uc.hero_id                 = user_hero_data.hero_id;
        uc.crnt_progress           = progress;
        uc.serif                   = data;

        AddComunication( user_hero_data.user_hero_id, uc );

        return true;
    }

    private static bool TryAdd_HeroHpTalk( SvHeroData hero_data, SvUserHeroData user_hero_data ) {
        // Same scheme as the level line, with HP as the threshold value.
        int progress = user_hero_data.hero_hp_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData data 
            = GetRandomCrewSerifDataByProgress( 
                UNIT_COMMU_TYPE.HERO_HP, 
                progress,
                user_hero_data.hp, 
                user_hero_data.user_hero_id, out user_crew_data );
        if (data == null) {
            return false;
        }
        
        UnitCommunicate uc         = new UnitCommunicate();
        uc.type                    = UNIT_COMMU_TYPE.HERO_HP;
        uc.quest_id                = null;                                    // not need
        uc.user_hero_id            = user_hero_data.user_hero_id;
        uc.user_crew_id            = user_crew_data.user_crew_id;
        uc.hero_id                 = user_hero_data.hero_id;
        uc.crnt_progress           = progress;
        uc.serif                   = data;

        AddComunication( user_hero_data.user_hero_id, uc );

        return true;
    }

    private static bool TryAdd_CrewLevelTalk( SvHeroData hero_data, SvUserHeroData user_hero_data ) {

        // Heroes without a soldier team, or with an empty crew, get no line.
        if (!UserDataManager.Soldiers.ContainsKey( user_hero_data.user_hero_id )) {
            return false;
        }

        SvUserCrewData[] crewlist = UserDataManager.Soldiers[user_hero_data.user_hero_id].crew_list;
        if (crewlist == null || crewlist.Length == 0) {
            return false;
        }

        // The threshold value is the sum of all crew levels; crews at levels 3, 4 and 5 give 12.
        int total_level = 0;
        foreach(SvUserCrewData crew_data in crewlist) {
            total_level += crew_data.level;
        }

        int progress = user_hero_data.crew_level_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData data 
            = GetRandomCrewSerifDataByProgress( 
                UNIT_COMMU_TYPE.CREW_TOTAL_LEVEL,
                progress,
                total_level, 
                user_hero_data.user_hero_id, out user_crew_data );
        if (data == null) {
            return false;
        }
        
        UnitCommunicate uc         = new UnitCommunicate();
        uc.type                    = UNIT_COMMU_TYPE.CREW_TOTAL_LEVEL;
        uc.quest_id                = null;                                // not need
        uc.hero_id                 = user_hero_data.hero_id;
        uc.user_hero_id            = user_hero_data.user_hero_id;
        uc.user_crew_id            = user_crew_data.user_crew_id;
        uc.crnt_progress           = progress;
        uc.serif                   = data;

        AddComunication( user_hero_data.user_hero_id, uc );

        return true;
    }

    /// <summary>
    /// Each entry is stored twice: in m_dramas for display and in m_rts_random for replay.
    /// Dictionary.Add throws on a key already present, so callers must check m_rts_random first, as
    /// Initialize does.
    /// </summary>
    private static bool TryAdd_AfterRTSRandomTalk( SvUserHeroData user_hero_data ) {

        SvUserCrewData user_crew_data;
        SvUnitCommuData data = 
            GetRandomCrewSerif( UNIT_COMMU_TYPE.RTS_RANDOM, user_hero_data.user_hero_id, out user_crew_data );
        if (data == null) {
            return false;
        }

        UnitCommunicate uc         = new UnitCommunicate();
        uc.type                    = UNIT_COMMU_TYPE.RTS_RANDOM;
        uc.quest_id                = null;                                // not need
        uc.hero_id                 = user_hero_data.hero_id;
        uc.user_hero_id            = user_hero_data.user_hero_id;
        uc.user_crew_id            = user_crew_data.user_crew_id;
        uc.crnt_progress           = 0;    // not need
        uc.serif                   = data; 

        AddComunication( user_hero_data.user_hero_id, uc );

        m_rts_random.Add( user_hero_data.user_hero_id, uc );
        
        return true;
    }

    private static bool TryAdd_PlayerLevelTalk( SvUserHeroData user_hero_data ) {
        string key = GetPlayerPrefsKey( UNIT_COMMU_TYPE.PLAYER_LEVEL );

        // progress is the stored step plus one, and the threshold value is the player's level; a
        // null talker from ChooseTalkerFrom returns false.
        int progress = PlayerPrefs.GetInt( key, 0 ) + 1;

        if (user_hero_data == null) {
            return false;
        }
        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = 
            GetRandomCrewSerifDataByProgress( 
                UNIT_COMMU_TYPE.PLAYER_LEVEL,
                progress,
                UserDataManager.Param.level,
                user_hero_data.user_hero_id, 
                out user_crew_data );
        if (serif == null) {
            return false;
        }

        UnitCommunicate uc         = new UnitCommunicate();
        uc.type                    = UNIT_COMMU_TYPE.PLAYER_LEVEL;
        uc.quest_id                = null;
        uc.hero_id                 = user_hero_data.hero_id;
        uc.user_hero_id            = user_hero_data.user_hero_id;
        uc.user_crew_id            = user_crew_data.user_crew_id;
        uc.crnt_progress           = progress;
        uc.serif                   = serif;
        
        AddComunication( user_hero_data.user_hero_id, uc );
        
        return true;
    }

    private static bool TryAdd_AgitoLevelTalk( SvUserHeroData user_hero_data ) {
        string key = GetPlayerPrefsKey( UNIT_COMMU_TYPE.AGITO_LEVEL );

        int progress = PlayerPrefs.GetInt( key, 0 ) + 1;

        // The threshold value is the sum of all landmark levels.
        int sum = 0;
        foreach (var item in UserDataManager.Landmarks) {
            sum += item.Value.level;
        }

        if (user_hero_data == null) {
            return false;
        }
        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = 
            GetRandomCrewSerifDataByProgress( 
                UNIT_COMMU_TYPE.AGITO_LEVEL,
                progress,
                sum,
                user_hero_data.user_hero_id, 
                out user_crew_data );
        if (serif == null) {
            return false;
        }

        UnitCommunicate uc         = new UnitCommunicate();
        uc.type                    = UNIT_COMMU_TYPE.AGITO_LEVEL;
        uc.quest_id                = null;
        uc.hero_id                 = user_hero_data.hero_id;
        uc.user_hero_id            = user_hero_data.user_hero_id;
        uc.user_crew_id            = user_crew_data.user_crew_id;
        uc.crnt_progress           = progress;
        uc.serif                   = serif;
        
        AddComunication( user_hero_data.user_hero_id, uc );
        
        return true;
    }

    /// <summary>
    /// True when any awakening quest of this personal data already exists in the user's quest data;
    /// a missing quest list gives false.
    /// </summary>
    private static bool IsAwakeningQuestExists( SvHeroPersonalData personal_data ) {

        // 覚醒クエスト検索
        HeroPersonalData personal_data2 = BaseDataManager.GetHeroPersonalData( personal_data.id );
        if (personal_data2.m_awakening_quests == null) {
            return false;
        }
        foreach (var item in personal_data2.m_awakening_quests) {
            if (UserDataManager.Quests.ContainsKey( item.id )) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs only for condition 0 and a positive awaken_level. A hero with evolve_count above 0,
    /// whose awaken_level fits within the level cap of the rarity one below its own, skips the
    /// level requirement; otherwise its level must reach awaken_level. For example, with
    /// awaken_level 60, level 55, evolve_count 1 and a cap of 60, the level check is skipped. The
    /// entry is added once per personal_id and carries the start quest id.
    /// </summary>
    private static bool TryAdd_AwakeningDrama( SvUserHeroData user_hero_data, int aw_condition, SvHeroPersonalData sv_data ) {

        // [PRJ_005_DATA-48] 制限レベル未解放および制限解放可能な場合は、覚醒クエストのチェックを行う
        if (aw_condition != 0) {
            return false;
        }

        if (sv_data.awaken_level <= 0) {
            return false;
        }

        bool is_release_evolution = false;
        // 制限解放可能
        if (0 < user_hero_data.evolve_count )
        {
            // 制限未解放
            if(BaseDataManager.GetBaseData().heroRarityList.ContainsKey(user_hero_data.rarity-1))
            {
                var rar_data = BaseDataManager.GetBaseData().heroRarityList[user_hero_data.rarity-1];
                is_release_evolution = ( sv_data.awaken_level <= rar_data.levelcap );
            }
        }

        if (!is_release_evolution)
        {
            if (user_hero_data.level < sv_data.awaken_level) {
                return false;
            }
        }

        if (IsAwakeningQuestExists( sv_data )) {
            return false;
        }

        if (sv_data.awaken_drama == "NONE") {
            return false;
        }

        // The hub check uses personal data looked up again by the user hero's personal_id, while
        // the quest id stored below comes from sv_data.
        SvHeroPersonalData personal_data = BaseDataManager.GetBaseData().heroPersonalList[user_hero_data.personal_id];
        if (!QuestUtil.IsHubOpened( personal_data.awaken_start_quest_id )) {
            return false;
        }

        int pid = user_hero_data.personal_id;
        if (!m_awakable_heros.ContainsKey( pid )) {

            m_awakable_heros.Add( pid, user_hero_data );

            UnitCommunicate uc         = new UnitCommunicate();
            uc.type                    = UNIT_COMMU_TYPE.AWAKENING;
            uc.quest_id                = sv_data.awaken_start_quest_id;
            uc.user_hero_id            = user_hero_data.user_hero_id;
            uc.user_crew_id            = 0;
            uc.hero_id                 = user_hero_data.hero_id;
            uc.crnt_progress           = aw_condition;
            uc.drama_name              = sv_data.awaken_drama;

            AddComunication( user_hero_data.user_hero_id, uc );
        }
        
        return true;
    }
}
