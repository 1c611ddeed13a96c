/*
 * Holds the static array of SimBuilding components, one slot per user landmark, and builds them
 * from model prefab paths. Callers first make a path list: MakeAssetBundleLoadTargetPaths for the
 * own town, or the _Friend variant. LoadList returns the own-town list if it exists, otherwise the
 * friend list. LoadLandmark indexes both the array and that list in the order
 * UserDataManager.Landmarks.Values enumerates, so the list must come from the same landmark set.
 * Exec forwards the per-frame tick to each building, and LevelUp swaps a building's model after an
 * upgrade and updates its path entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimBuildingManager : SingletonBase<SimBuildingManager>
{
    [SerializeField]
    private AnimationClip m_tapped_animation;
    /// <summary>
    /// Indexed like the path list. Skipped resource ships leave null slots, which Exec, OnCancelAll
    /// and GetSimBuilding step over.
    /// </summary>
    public static SimBuilding[] m_sim_building;
    public static bool m_dont_destroy_object;
    private static List<string> m_asset_list;
    private static List<string> m_friend_asset_list;

    protected override void OnSingletonAwake()
    {
    }

    protected override void OnSingletonDestroy()
    {
        // With m_dont_destroy_object set, the buildings outlive the singleton and a later
        // LoadLandmark reloads them in place.
        if (!m_dont_destroy_object)
        {
            m_sim_building = null;
        }
    }

    public static void MakeAssetBundleLoadTargetPaths()
    {
        m_asset_list = new List<string>();
        RedistLandmark();
        m_asset_list.TrimExcess();
    }

    public static List<string> GetAssetBundleLoadTargetPaths()
    {
        return m_asset_list;
    }

    public static void DisposeAssetBundleLoadTargetPaths()
    {
        m_asset_list.Clear();
        m_asset_list = null;
    }

    public static void MakeAssetBundleLoadTargetPaths_Friend()
    {
        m_friend_asset_list = new List<string>();
        // Same path order as RedistLandmark, so indices match LoadLandmark's loop.
        foreach (SvLandmarkAllData data in UserDataManager.Landmarks.Values)
        {
            ClLandmarkLevelData levelData = DataTableManager.GetLevelData<ClLandmarkLevelData>(data.landmark_id, data.level);
            string item = CreateModelPath(levelData.model_name);
            m_friend_asset_list.Add(item);
        }
        m_friend_asset_list.TrimExcess();
    }

    public static List<string> GetAssetBundleLoadTargetPaths_Friend()
    {
        return m_friend_asset_list;
    }

    public static void DisposeAssetBundleLoadTargetPaths_Friend()
    {
        m_friend_asset_list.Clear();
        m_friend_asset_list = null;
    }

    private static List<string> LoadList()
    {
        if (m_asset_list != null)
        {
            return m_asset_list;
        }
        if (m_friend_asset_list != null)
        {
            return m_friend_asset_list;
        }
        return null;
    }

    public void Exec()
    {
        foreach (SimBuilding building in m_sim_building)
        {
            if (building != null)
            {
                building.Exec();
            }
        }
    }

    public void LoadBuilding()
    {
        this.LoadLandmark();
    }

    public static string CreateModelPath(string model_name)
    {
        return ("Assets/Download/Prefabs/Models/Sim/" + model_name + ".prefab");
    }

    private static void RedistLandmark()
    {
        foreach (SvLandmarkAllData data in UserDataManager.Landmarks.Values)
        {
            ClLandmarkLevelData levelData = DataTableManager.GetLevelData<ClLandmarkLevelData>(data.landmark_id, data.level);
            string item = CreateModelPath(levelData.model_name);
            m_asset_list.Add(item);
        }
    }

    private bool IsResourceShipSkip(SvLandmarkData landmark)
    {
        // Gold and food ships are not built when FriendSimMain exists. In the own town they are
        // not built until quest 0xca is present and cleared.
        if ((landmark.type == 5) || (landmark.type == 6))
        {
            if (FriendSimMain.GetFriendSimMain != null)
            {
                return true;
            }
            return (!UserDataManager.Quests.ContainsKey(0xca) || (UserDataManager.Quests[0xca].is_cleared <= 0));
        }
        return false;
    }

    private void LoadLandmark()
    {
        // index also advances for skipped landmarks, keeping array slot, path entry and landmark
        // aligned.
        int index = 0;
        if (m_sim_building == null)
        {
            m_sim_building = new SimBuilding[LoadList().Count];
            foreach (SvLandmarkAllData data in UserDataManager.Landmarks.Values)
            {
                ClLandmarkData landmarkData = DataTableManager.GetData<ClLandmarkData>(data.landmark_id);
                SvLandmarkData landmark = BaseDataManager.GetBaseData().landmarkList[data.landmark_id];
                if (this.IsResourceShipSkip(landmark))
                {
                    index++;
                }
                else
                {
                    UnityEngine.Object prefab = ResourceLoader.Load(LoadList()[index]);
                    this.LoadLandmarkOne(index, data, landmarkData, prefab);
                    index++;
                }
            }
        }
        else
        {
            // On reload the array only grows, to fit new landmarks. Filled slots are reloaded in
            // place, and empty ones are built fresh.
            if (m_sim_building.Length < LoadList().Count)
            {
                Array.Resize(ref m_sim_building, LoadList().Count);
            }
            foreach (SvLandmarkAllData data in UserDataManager.Landmarks.Values)
            {
                SvLandmarkData landmark = BaseDataManager.GetBaseData().landmarkList[data.landmark_id];
                if (this.IsResourceShipSkip(landmark))
                {
                    index++;
                }
                else if (m_sim_building[index] == null)
                {
                    ClLandmarkData landmarkData = DataTableManager.GetData<ClLandmarkData>(data.landmark_id);
                    UnityEngine.Object prefab = ResourceLoader.Load(LoadList()[index]);
                    this.LoadLandmarkOne(index, data, landmarkData, prefab);
                    index++;
                }
                else
                {
                    // The name tag is recreated before the existing building reloads its state.
                    SingletonBase<SimBuildingNameTagManager>.Instance.InstantiateName(m_sim_building[index].gameObject, data.landmark_id);
                    m_sim_building[index].Load(index, landmark.type, data.landmark_id, data.user_landmark_id, this);
                    index++;
                }
            }
        }
    }

    private void LoadLandmarkOne(int index, SvLandmarkAllData landmark, ClLandmarkData ld, UnityEngine.Object prefab)
    {
        SvLandmarkData data = BaseDataManager.GetBaseData().landmarkList[landmark.landmark_id];
        GameObject building_obj = SceneManager.Instantiate(prefab) as GameObject;
        if (SingletonBase<SimBuildingNameTagManager>.Instance != null)
        {
            SingletonBase<SimBuildingNameTagManager>.Instance.InstantiateName(building_obj, landmark.landmark_id);
        }
        // The building goes under the landmark-root child named by parent_object. That root
        // receives an Animation holding the "tapped" clip only once, which
        // SimBuilding.SetTapEffect later picks up.
        Transform root = SingletonBase<SimGround>.Instance.GetLandmarkRoot().Find(ld.parent_object);
        if (root.gameObject.animation == null)
        {
            Animation animation = root.gameObject.AddComponent<Animation>();
            animation.playAutomatically = false;
            animation.AddClip(this.m_tapped_animation, "tapped");
            animation.clip = this.m_tapped_animation;
        }
        Transform transform = building_obj.transform;
        // Keeps the prefab's own scale while position and rotation are reset to the root.
        Vector3 localScale = transform.localScale;
        transform.parent = root;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = localScale;
        m_sim_building[index] = building_obj.AddComponent<SimBuilding>();
        m_sim_building[index].Load(index, data.type, landmark.landmark_id, landmark.user_landmark_id, this);
        m_sim_building[index].SetTapEffect();
        // Hides the tree at the landmark site unless tree_object is "NONE".
        if (ld.tree_object != "NONE")
        {
            Transform tree_trans = SingletonBase<SimGround>.Instance.GetTreeRoot().Find(ld.tree_object);
            tree_trans.gameObject.SetActive(false);
        }
    }

    public IEnumerator LevelUp(int index, long landmark_user_id)
    {
        // Reads the level that CompleteUpgrade has already raised, so the new level's model is
        // loaded.
        SvLandmarkAllData ld_user = UserDataManager.Landmarks[landmark_user_id];
        ClLandmarkData ld = DataTableManager.GetData<ClLandmarkData>(ld_user.landmark_id);
        ClLandmarkLevelData lld = DataTableManager.GetLevelData<ClLandmarkLevelData>(ld_user.landmark_id, ld_user.level);
        // The old building is kept so it can be destroyed after its replacement fills the slot.
        SimBuilding landmark_backup = m_sim_building[index];
        string model_path = CreateModelPath(lld.model_name);
        IEnumerator<GameObject> itr = AssetBundleManager.LoadAsset<GameObject>(model_path, true);
        // Steps the asset load once per frame. A null result leaves the old building and its path
        // untouched.
        while (itr.MoveNext())
        {
            yield return null;
        }
        if (itr.Current != null)
        {
            this.LoadLandmarkOne(index, ld_user, ld, itr.Current);
            landmark_backup.ResetIcon();
            UnityEngine.Object.Destroy(landmark_backup.gameObject);
            // Frees the old model's bundle and cache, then records the new path at this index for
            // later loads.
            AssetBundleManager.UnloadFile(LoadList()[index]);
            AssetBundleData.PargeCache(ABD.GetDataFullPath(LoadList()[index]));
            LoadList()[index] = model_path;
        }
    }

    public void OnCancelAll(SimTapObject tap_obj)
    {
        foreach (SimBuilding building in m_sim_building)
        {
            // Cancels the selection on every building except the one passed in.
            if ((building != null) && (building != tap_obj))
            {
                building.Cancel();
            }
        }
    }

    public SimBuilding GetSimBuilding(int type)
    {
        // Returns the first building of the given type, or null.
        foreach (SimBuilding building in m_sim_building)
        {
            if ((building != null) && (building.m_sim_building_type == type))
            {
                return building;
            }
        }
        return null;
    }
}
