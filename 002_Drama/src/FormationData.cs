/*
 * Turns formation and ship placement table rows into SvShipAllData records used to spawn ships,
 * and attaches soldier teams fetched from the server. Initialize must run as a coroutine to
 * completion first; it replaces the shared static holder, whose response fills a lookup by area
 * and placement id. ConvertShipAllData resolves a formation, counts its valid entries, and
 * converts each one through ConvertPlacementData. That method sizes an object array for the ship's
 * level objects plus any extra placed objects, then fills it in that order using a shared running
 * count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FormationData
{
    /// <summary>
    /// Multiplier from ship level to ship object level: a level 2 ship yields objects built at
    /// level 6.
    /// </summary>
    const int SHIPOBJ_LV_COEFFICIENT = 3;
    public static bool IsInitialized
    {
        get;
        private set;
    }

    /// <summary>
    /// API を呼び出し兵士編成を取得
    /// </summary>
    /// <returns></returns>
    public static IEnumerator Initialize()
    {
        // Reset first so callers polling IsInitialized wait for this fresh request; it becomes
        // true once any response arrives, successful or not, and success is recorded only on the
        // holder.
        IsInitialized = false;
        s_soldier_holder = new SvSoldierFormationHolder();
        s_soldier_holder.Get();

        // Yields once per frame until the request callback sets isDone.
        while (!s_soldier_holder.isDone)
            yield return null;

        IsInitialized = true;
    }

    /// <summary>
    /// 陣形IDから船生成情報に変換
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static SvShipAllData[] ConvertShipAllData(int id)
    {
        // The ref overload needs start values, but this overload discards them.
        Vector3 init_pos = Vector3.zero;
        float init_dir = 0f;
        return ConvertShipAllData(ref init_pos,ref init_dir,id);
    }

    public static SvShipAllData[] ConvertShipAllData(ref Vector3 init_pos, ref float init_dir, int id)
    {
        // Placeholders for the per-ship id arrays, which this overload discards.
        int[] d1 =null;
        int[] d2= null;
        BtlShipFormationData formation = DataTableManager.GetData<BtlShipFormationData>(id);
	return ConvertShipAllData(ref init_pos,ref init_dir,ref d1,ref d2,formation);
    }

	/// <summary>
	/// Outputs the formation's start position and heading, plus parallel arrays giving each
	/// returned ship's placement file id and placement id at the same index.
	/// </summary>
	public static SvShipAllData[] ConvertShipAllData(ref Vector3 init_pos, ref float init_dir, ref int[] placemnet_file_id, ref int [] placemnet_id,BtlShipFormationData formation){
        init_pos = Vector3.zero;
        init_pos.x = formation.init_x;
        init_pos.y = 0f;
        // The table's 2D y coordinate maps to world z; height stays 0.
        init_pos.z = formation.init_y;
        init_dir = formation.init_dir;

        // Uses the same skip rule as the loop below, so every slot of the three arrays gets
        // filled.
        var ship_count = GetShipCount(formation.ship_formation_one);

        var all_data = new SvShipAllData[ship_count];
        placemnet_file_id = new int[ship_count];
        placemnet_id = new int[ship_count];
        int count = 0;
        foreach (var one in formation.ship_formation_one)
        {
            // Entries with a negative file or placement id mark empty slots and produce no ship.
            if (one.file_id <= -1) continue;
            if (one.placement_id <= -1) continue;

            all_data[count] = ConvertPlacementData(one);
            placemnet_file_id[count] = one.file_id;
            placemnet_id[count] = one.placement_id;
            count++;
        }

        return all_data;
    }

    /// <summary>
    /// 船生成Placementのデータを動的AllDataに変換(陣より船へ移動)
    /// </summary>
    /// <param name="one"></param>
    /// <returns></returns>
    public static SvShipAllData ConvertPlacementData(BtlShipFormationOneData one)
    {
        // Placement rows are keyed by file id, then by placement id within that file.
        var placement = DataTableManager.GetLevelData<BtlShipPlacementData>(one.file_id,one.placement_id);
        var data = ConvertPlacementData(placement, one.x, one.y);
        // Needs Initialize to have finished; without a successful response the soldier lookup
        // table is not built and the ship gets no soldiers.
        data.soldiers = s_soldier_holder.GetSoldierTeamObj(one.file_id, one.placement_id);
        return data;
    }

    /// <summary>
    /// 船生成Placementのデータを動的AllDataに変換(陣より船へ移動)
    /// </summary>
    /// <param name="placement"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static SvShipAllData ConvertPlacementData(BtlShipPlacementData placement, float x, float y)
    {
        var data = new SvShipAllData();

        BtlShipPlacementExData ex = null;
        // A missing placement yields a new object with nothing set here, not null; the caller
        // still assigns soldiers to it.
        if (placement == null) return data;
        // An ex id of 0 or less means no extra ship objects; the extra row is looked up in the
        // same file as the placement.
        if (0 < placement.ex_id)
        {
            ex = DataTableManager.GetLevelData<BtlShipPlacementExData>(placement.key.id, placement.ex_id);
        }

        var ship_id = placement.ship_place_one.ship_id;
        var level = placement.ship_place_one.lv;

        data.ship_id = ship_id;
        data.level = level;
        data.pos_x = x;
        data.pos_y = y;
        data.is_building = 0;

        // 船オブジェナンバーを取得
        var obj_nums = GetShipObjectIDs(data.ship_id, data.level);

        // The size is exact: level object ids are never 0 or less, and GetShipObjectCount counts
        // only the extra entries that ConvertShipObjPlacementOneData will write.
        var shipobj_count = obj_nums.Length;
        if (ex != null) shipobj_count += GetShipObjectCount(ex.ship_obj_place_one);

        // オブジェの総数分メモリを確保
        data.objdata = new SvShipObjectOne[shipobj_count];

        int count = 0;
        ConvertShipObject(ref data, ref count, obj_nums, level * SHIPOBJ_LV_COEFFICIENT, 0);
        // Extra objects are written after the level objects, and their index numbering starts at
        // obj_nums.Length so it continues past them.
        if (ex != null) ConvertShipObjPlacementOneData(ref data, ref count, ex.ship_obj_place_one, obj_nums.Length);
        return data;
    }

    /// <summary>
    /// 船オブジェ配置の情報をデータにコンバート
    /// </summary>
    /// <param name="all"></param>
    /// <param name="count"></param>
    /// <param name="start_idx"></param>
    /// <param name="ship_obj_place_one"></param>
    static void ConvertShipObjPlacementOneData(ref SvShipAllData all, ref int count, BtlShipObjPlacementOneData[] ship_obj_place_one, int start_idx)
    {
        for (int i = 0; i < ship_obj_place_one.Length; i++)
        {
            if (ship_obj_place_one[i].ship_obj_id <= 0) continue;

            all.objdata[count] = new SvShipObjectOne();
            all.objdata[count].level = ship_obj_place_one[i].lv;
            all.objdata[count].obj_id = ship_obj_place_one[i].ship_obj_id;
            // Extra objects take their level from the placement row and get hp 0 and atk 100, with
            // no level table lookup as done for level objects.
            all.objdata[count].hp = 0;
            all.objdata[count].atk = 100;
            // i also advances over skipped entries, so indices can have gaps: with 3 level objects
            // and extra ids [5, 0, 7], the two written objects get index 3 and 5.
            all.objdata[count].index = start_idx + i;
            count++;
        }
    }

    /// <summary>
    /// 船オブジェの情報をデータにコンバート
    /// </summary>
    /// <param name="all"></param>
    /// <param name="count"></param>
    /// <param name="ship_obj_ids"></param>
    /// <param name="level"></param>
    static void ConvertShipObject(ref SvShipAllData all, ref int count, int[] ship_obj_ids, int level, int start_idx)
    {
        for (int i = 0; i < ship_obj_ids.Length; i++)
        {
            var obj_id = ship_obj_ids[i];
            if (obj_id <= 0) continue;
            // Stats come from the level table at the scaled object level passed in, not at the
            // ship level.
            var data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);

            all.objdata[count] = new SvShipObjectOne();
            all.objdata[count].level = level;
            all.objdata[count].obj_id = obj_id;
            all.objdata[count].hp = data.hp;
            all.objdata[count].atk = data.atk;
            all.objdata[count].index = start_idx + i;
            count++;
        }
    }
    static SvSoldierFormationHolder s_soldier_holder;

    public class SvSoldierFormationHolder
    {
        /// <summary>
        /// Soldier formations keyed by area id, then by ship placement id; null until a successful
        /// response arrives.
        /// </summary>
        Dictionary<int, Dictionary<int, SvSoldierFormation>> soldiers;


        ConnectBase m_Connector;
        System.Action<bool, ServerWebResponse> m_Callback;
        public SvSoldierFormationHolder(){
            m_Connector = new ConnectBase();
            isDone = false;
            isSuccess = false;
        }

        public bool isDone { get; private set; }
        public bool isSuccess { get; private set; }
        public SvSoldierTeamObj[] GetSoldierTeamObj(int area_id, int placement_id)
        {
            // No data, or an unknown area or placement, yields a new empty array rather than null.
            if (soldiers != null && soldiers.ContainsKey(area_id) && soldiers[area_id].ContainsKey(placement_id))
            {
                return soldiers[area_id][placement_id].soldiers;
            }
            return new SvSoldierTeamObj[0];
        }


        public void Get()
        {
            // Sends the team list request; Callback runs when it completes and marks the holder
            // done.
            m_Connector.Request(GameGetFormationTeamListRequest.Create(), Callback, false, false, null, null);
        }

        void Callback(bool success, ServerWebResponse response)
        {
            // On failure the dictionary stays unset, and a later GetSoldierTeamObj call returns
            // an empty team.
            if(success){
                soldiers = new Dictionary<int, Dictionary<int, SvSoldierFormation>>();
                var team = (GameGetFormationTeamListResponse)response;
                foreach(SvSoldierFormation f in team.teams){
                    int aid = f.area_id;
                    int pid = f.ship_placement_id;
                    // A later entry with the same area and placement id replaces an earlier one.
                    if(!soldiers.ContainsKey(aid)) soldiers[aid] = new Dictionary<int, SvSoldierFormation>();
                    soldiers[aid][pid] = f;
                }
            }
            isSuccess = success;
            // Set last, so a poller that sees isDone also sees the filled dictionary and
            // isSuccess.
            isDone = true;
        }
    }

    #region Count_private

    static int GetShipCount(BtlShipFormationOneData[] formations)
    {
        var count = 0;
        foreach (var one in formations)
        {
            if (one.file_id <= -1) continue;
            if (one.placement_id <= -1) continue;

            count++;

        }

        return count;
    }

    /// <summary>
    /// 船のIDとレベルから、生成するオブジェナンバーのリストを取得
    /// </summary>
    static int[] GetShipObjectIDs(int ship_id, int level)
    {
        var list = new List<int>();
        // Merges the object lists of every level from 1 up to the given level, keeping first-seen
        // order and dropping repeats and ids of 0 or less: level 1 [10, 11] and level 2 [11, 12,
        // 0] give [10, 11, 12]. Level 0 or below gives an empty array.
        for (int i = 1; i <= level; i++)
        {
            var data = BaseDataManager.GetSvShipLevelData(ship_id, i);

            foreach (var obj_id in data.obj_list)
            {
                if (obj_id <= 0) continue;
                if (list.Contains(obj_id)) continue;
                list.Add(obj_id);
            }
        }
        return list.ToArray();
    }

    static int GetShipObjectCount(BtlShipObjPlacementOneData[] objects)
    {
        var count = 0;
        foreach (var one in objects)
        {
            if (one.ship_obj_id <= 0) continue;

            count++;
        }

        return count;
    }

    static int GetUnitCount(int[] units)
    {
        var count = 0;
        foreach (var one in units)
        {
            if (one < 0) continue;
            count++;
        }

        return count;
    }

    static int GetFollowerCount(BtlUnitOneData[] followers)
    {
        var count = 0;
        foreach (var one in followers)
        {
            if (one.id <= 0) continue;
            count++;
        }

        return count;
    }

    #endregion
}
