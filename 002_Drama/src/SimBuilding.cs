/*
 * Controls one landmark in the sim town. Tapping the building selects it through the shared
 * building-set UI. Tapping its icon opens a scene or window, or collects a resource. Each frame
 * Exec runs the build countdown and brings resource ships back. SimBuildingManager calls Load and
 * then SetTapEffect on each instance. Resource ships (types 5 and 6) hide through
 * ResourceShipLeave and reappear through ResourceShipArrive, which store their running animation
 * and enumerator in fields so OnEnable can resume them. An upgrade goes from StartUpgrade through
 * ExecLandmarkTime to CompleteUpgrade, which hands the model swap to SimBuildingManager.LevelUp.
 */
using Valletor.Scripts.Trackers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimBuilding : SimTapObject
{
    private const int BUILDING_EFFECT_NUM = 112;
    // The landmark types the code names; m_sim_building_type holds one of these numbers.
    public enum TYPE { TRAINING = 4 }

    /// <summary>
    /// Landmark type number set by Load. The switches below treat 1, 3, 4, 5, 6, 8 and 14 as
    /// separate kinds, and 5 and 6 play the resource-ship animations.
    /// </summary>
    public int m_sim_building_type;
    public SimIcon m_sim_icon;
    /// <summary>
    /// Non-null only while this building is the selected one in the shared building-set UI, so
    /// OnTapEvent uses it to toggle between select and cancel.
    /// </summary>
    private SimBuildingSetUI m_building_set_ui;
    private SimBuildingManager m_manager;
    /// <summary>
    /// Seconds left on the current build, and zero when no build is running. ExecLandmarkTime
    /// recomputes it each frame from m_last_build_end_time.
    /// </summary>
    public float m_build_time;
    /// <summary>
    /// Server timestamps, converted with TimeUtil.GetDateTime when the remaining time is computed.
    /// </summary>
    public long m_last_build_start_time;
    public long m_last_build_end_time;
    private Animation m_tap_animation;
    public ParticleManager m_tap_effect;
    private int m_landmark_id;
    public long m_landmark_user_id;
    /// <summary>
    /// True while an icon is shown or a ship arrival is under way. ExecResourceIcon checks it so
    /// that it never starts a second arrival or icon.
    /// </summary>
    private bool m_is_disp_icon;
    /// <summary>
    /// False while a resource ship is hidden. ExecLandmarkTime then skips build timing and clears
    /// any leftover build effect and gauge.
    /// </summary>
    private bool m_enable;
    /// <summary>
    /// Name and play position of the animation a ship coroutine is running, so OnEnable can restart
    /// it at the same point. The name is empty when nothing needs resuming.
    /// </summary>
    private string m_playing_animation;
    private float m_playing_animation_time;
    /// <summary>
    /// The ship coroutine in progress, or null. Unity stops coroutines when the object is
    /// deactivated, so OnEnable restarts this stored enumerator.
    /// </summary>
    private IEnumerator m_coroutine;
    /// <summary>
    /// Handle pair for the build effect from the effect manager. Both at -1 means no effect is
    /// running, and ExecLandmarkTime creates a new one only in that state.
    /// </summary>
    private int m_building_effect_index = -1;
    private int m_building_effect_uniq = -1;
    private ConnectBase m_connector = new ConnectBase();

    private void Awake()
    {
        base.gameObject.layer = 0x11;
    }

    private void OnEnable()
    {
        // Nothing is resumed while no SimMain exists.
        if (SimMain.GetSimMain() == null)
        {
            return;
        }
        // Puts the ship animation back at the time the coroutine last recorded.
        if (!string.IsNullOrEmpty(this.m_playing_animation))
        {
            base.animation.Play(this.m_playing_animation);
            base.animation[this.m_playing_animation].time = this.m_playing_animation_time;
        }
        if (this.m_coroutine != null)
        {
            // Passing the same enumerator makes the coroutine continue from its last yield rather
            // than from its start.
            base.StartCoroutine(this.m_coroutine);
        }
    }

    public override void OnTapEvent()
    {
        // The first tap asks the building-set UI to show this building's buttons; a tap while this
        // building is already selected cancels instead.
        if (this.m_building_set_ui == null)
        {
            this.m_building_set_ui = SimMain.GetSimMain().GetSimUI.m_building_set_ui;
            // The sound, the tutorial lock and the tap animation follow only when the UI accepts
            // this building.
            if (this.m_building_set_ui.SetActiveButtonObj(this, this.m_landmark_id, this.m_landmark_user_id))
            {
                UIButtonLock_Tutorial componentInChildren = this.m_building_set_ui.ActionButton.GetComponentInChildren<UIButtonLock_Tutorial>();
                if (componentInChildren != null)
                {
                    // The training building (TYPE.TRAINING) ties the action button's tutorial lock
                    // to the SIM_Training step, and any other type clears that lock.
                    if (this.m_sim_building_type == 4)
                    {
                        componentInChildren.unlockTrigger = TutorialIngameDef.SIM_Training;
                    }
                    else
                    {
                        componentInChildren.unlockTrigger = TutorialIngameDef.None;
                    }
                    componentInChildren.Apply();
                    // Makes the button run its OnEnable handlers again after the unlock trigger
                    // has changed.
                    this.m_building_set_ui.ActionButton.SendMessage("OnEnable");
                }
                SeManager.PlaySelect();
                this.m_tap_animation.Play();
            }
        }
        else
        {
            SeManager.PlayCancel();
            this.Cancel();
        }
    }

    public override void OnIconTapEvent()
    {
        // Type 1 goes to the gacha scene via ChangeScene, type 3 opens the hero list window and
        // type 4 opens the compose scene. Types 5, 6, 8 and 14 collect resource types 1, 2, 3 and
        // 4.
        switch (this.m_sim_building_type)
        {
            case 1:
                ButtonClickTextFinder.getClickInfo("LANDMARKTYPE_PUB");
                SeManager.PlaySelect();
                this.ChangeScene();
                break;

            case 3:
                ButtonClickTextFinder.getClickInfo("LANDMARKTYPE_INN");
                SimMain.GetSimMain().GetSimUI.m_hero_list_new.OpenWindow();
                break;

            case 4:
                ButtonClickTextFinder.getClickInfo("LANDMARKTYPE_TRAININGCAMP");
                SeManager.PlaySelect();
                SimMain.ChangeSceneFromSim("compose", SceneManager.Type.Object, false, false, false, true, true, true, ComposeAssets.GetPaths());
                break;

            case 5:
                ButtonClickTextFinder.getClickInfo("LANDMARKTYPE_GOLDSHIP");
                this.OnTapResourceShip(1);
                break;

            case 6:
                ButtonClickTextFinder.getClickInfo("LANDMARKTYPE_FOODSHIP");
                this.OnTapResourceShip(2);
                break;

            case 8:
                ButtonClickTextFinder.getClickInfo("LANDMARKTYPE_MARKET");
                this.OnTapResourceShip(3);
                break;

            case 14:
                ButtonClickTextFinder.getClickInfo("LANDMARKTYPE_JEWELRY_STORE");
                this.OnTapResourceShip(4);
                break;
        }
        // Every icon tap also drops this building's selection.
        this.Cancel();
    }

    private void OnTapResourceShip(int resource_type)
    {
        // bonus_rate stays 1 unless the ship-rate campaign is valid. In that case it is param1 of
        // campaign entry 6, and it is passed to CorrectUserResource.
        bool is_rate_campaign = CampaignUtil.IsCampaignValid(CampaignTypeDef.SIM_RESOURCE_SHIP_RATE);
        SvCampaignData data = null;
        int bonus_rate = 1;
        if (is_rate_campaign)
        {
            data = UserDataManager.Campaign[6];
            bonus_rate = data.param1;
        }
        // totalValue is the amount collected, and zero means there was nothing to collect.
        int totalValue = SimFunc.CorrectUserResource(resource_type, bonus_rate);
        int collected_total = totalValue;
        // With nothing collected, a message is shown for gold and food only, and the method
        // returns. While the MAP_EarnResource tutorial plays, a zero collection goes on to the
        // effect, which then lasts 0/per_hour + 0.3 = 0.3 s.
        if ((totalValue == 0) && !TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.MAP_EarnResource))
        {
            switch (resource_type)
            {
                case 1:
                    SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_GOLD"));
                    break;

                case 2:
                    SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_FOOD"));
                    break;
            }
            return;
        }
        int product_per_hour = UserDataManager.Products[resource_type].per_hour;
        // Only the effect length is capped at two hours' worth; the label and tracking still
        // report the full uncapped amount held in collected_total.
        if (totalValue > (product_per_hour * 2))
        {
            totalValue = product_per_hour * 2;
        }
        // Effect length is the collected amount in hours of production plus 0.3 s. At 100 per
        // hour, collecting 150 gives 1.8 s. Collecting 500 is capped at 200, giving 2.3 s.
        float duraration = (float)totalValue / product_per_hour + 0.3f;
        if (this.m_tap_effect != null)
        {
            this.m_tap_effect.StartWithDuraration(duraration, null);
        }
        // For a ship type, ResetIcon also starts the ship sailing away.
        this.ResetIcon();
        SingletonBase<UIPlayerParameter>.Instance.PlayResourceEffect(resource_type);
        // Resource types 3 and 4 both credit CP. Type 1 and any other value credit gold.
        RESOURCE_TYPE currency_type = RESOURCE_TYPE.GOLD;
        switch (resource_type)
        {
            case 2:
                currency_type = RESOURCE_TYPE.FOOD;
                break;

            case 3:
            case 4:
                currency_type = RESOURCE_TYPE.CP;
                break;

            default:
                currency_type = RESOURCE_TYPE.GOLD;
                break;
        }
        CollectResourceValueLabel.Create(currency_type, collected_total, base.gameObject, Vector3.zero, is_rate_campaign);
        ValletorTrackingController.Instance.trackCurrencyRecived("resource collected", currency_type, collected_total);
    }

    private void ChangeScene()
    {
        // Object management on the ground is released before leaving for the gacha scene.
        SimGround.UnmanageObject();
        SimMain.ChangeSceneFromSim("gacha", SceneManager.Type.Object, false, true, false, true, true, true, new KeyValuePair<string, object>[0]);
    }

    public override void Cancel()
    {
        // Clears the selection only when this building holds it, and tells the UI that no object
        // is selected.
        if (this.m_building_set_ui != null)
        {
            this.m_building_set_ui.SetActiveButtonObj(null, 0, 0L);
            this.m_building_set_ui = null;
        }
    }

    public override bool IsSetOK()
    {
        return true;
    }

    public void Load(int index, int type, int id, long user_id, SimBuildingManager manager)
    {
        // Every per-instance field is reset here because SimBuildingManager reloads existing
        // SimBuilding components in place.
        base.Load(TAP_OBJ_TYPE.OBJECT, 0);
        this.m_enable = true;
        this.m_landmark_id = id;
        this.m_landmark_user_id = user_id;
        this.m_index = index;
        this.m_manager = manager;
        this.m_sim_building_type = type;
        this.m_is_disp_icon = false;
        this.m_playing_animation = string.Empty;
        this.m_coroutine = null;
        // Stops any animation left from an earlier load before SetIcon chooses the idle state.
        if (base.animation)
        {
            base.animation.Stop();
        }
        this.SetIcon();
        this.m_building_effect_index = -1;
        this.m_building_effect_uniq = -1;
        this.m_build_time = 0f;
        this.m_last_build_start_time = 0L;
        this.m_last_build_end_time = 0L;
        // Only a landmark under construction gets build state. With FriendSimMain present, only
        // the build effect is placed. Otherwise the stored times are copied and the remaining time
        // is computed.
        SvLandmarkAllData data = UserDataManager.Landmarks[this.m_landmark_user_id];
        if (data.is_building == 1)
        {
            if (FriendSimMain.GetFriendSimMain != null)
            {
                FriendSimMain.GetFriendSimMain.GetEffectManager.SetEffect(ref this.m_building_effect_index, ref this.m_building_effect_uniq, 0x70, base.transform.position, 0f, true);
            }
            else
            {
                this.m_last_build_start_time = data.last_build_start_time;
                this.m_last_build_end_time = data.last_build_end_time;
                this.LoadBuildTime();
            }
        }
    }

    private void LoadBuildTime()
    {
        // An end time 90 s ahead gives m_build_time 90. An end time already passed sets it to 0,
        // and if the record still says building, the server is asked for the landmark and
        // CompleteUpgrade runs when the reply arrives.
        TimeSpan span = TimeUtil.GetDateTime(this.m_last_build_end_time) - TimeUtil.Now;
        if (span.TotalSeconds > 0.0)
        {
            this.m_build_time = (float)span.TotalSeconds;
        }
        else
        {
            this.m_build_time = 0f;
            SvLandmarkAllData data = UserDataManager.Landmarks[this.m_landmark_user_id];
            if (data.is_building == 1)
            {
                this.m_connector.Request(GameGetUserLandmarkRequest.Create(this.m_landmark_user_id), delegate (bool success, ServerWebResponse resp) {
                    this.CompleteUpgrade();
                }, false, true, null, null);
            }
        }
    }

    private void SetIcon()
    {
        // No icons are set in the sim_friend scene. Types 8 and 14 get their icons later from
        // ExecResourceIcon.
        if (SceneManager.CurrentScene.name != "sim_friend")
        {
            switch (this.m_sim_building_type)
            {
                case 1:
                    this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.PUB, base.gameObject);
                    this.m_is_disp_icon = true;
                    return;

                case 3:
                    this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.HERO_LIST, base.gameObject);
                    this.m_is_disp_icon = true;
                    return;

                case 4:
                    {
                        this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.TRAINING, base.gameObject);
                        UIButtonLock_Tutorial componentInChildren = this.m_sim_icon.gameObject.GetComponentInChildren<UIButtonLock_Tutorial>();
                        componentInChildren.unlockTrigger = TutorialIngameDef.SIM_Training;
                        componentInChildren.Apply();
                        this.m_is_disp_icon = true;
                        return;
                    }
                case 5:
                    // A ship with nothing to collect is hidden: collider and renderers off, name
                    // tag off, m_enable false. Otherwise it is shown idling with its resource icon
                    // and its collider on.
                    if (SimFunc.UpdateUserResource(1) <= 0)
                    {
                        this.m_enable = false;
                        base.collider.enabled = false;
                        foreach (MeshRenderer renderer2 in base.GetComponentsInChildren<MeshRenderer>())
                        {
                            renderer2.enabled = false;
                        }
                        SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(this.m_landmark_id, false);
                    }
                    else
                    {
                        this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GOLD, base.gameObject);
                        base.animation.Play("resourceship_idle");
                        this.m_playing_animation = "resourceship_idle";
                        this.m_is_disp_icon = true;
                        this.m_enable = true;
                        base.collider.enabled = true;
                        foreach (MeshRenderer renderer in base.GetComponentsInChildren<MeshRenderer>())
                        {
                            renderer.enabled = true;
                        }
                        SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(this.m_landmark_id, true);
                    }
                    return;

                case 6:
                    // Same hide-or-show rule as the gold ship, checked against resource 2.
                    if (SimFunc.UpdateUserResource(2) <= 0)
                    {
                        this.m_enable = false;
                        base.collider.enabled = false;
                        foreach (MeshRenderer renderer4 in base.GetComponentsInChildren<MeshRenderer>())
                        {
                            renderer4.enabled = false;
                        }
                        SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(this.m_landmark_id, false);
                    }
                    else
                    {
                        this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.FOOD, base.gameObject);
                        base.animation.Play("resourceship_idle");
                        this.m_playing_animation = "resourceship_idle";
                        this.m_is_disp_icon = true;
                        this.m_enable = true;
                        base.collider.enabled = true;
                        foreach (MeshRenderer renderer3 in base.GetComponentsInChildren<MeshRenderer>())
                        {
                            renderer3.enabled = true;
                        }
                        SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(this.m_landmark_id, true);
                    }
                    return;
            }
        }
    }

    public void SetTapEffect()
    {
        // Only the gold and food ships get a collect particle effect. Other types leave
        // m_tap_effect null, which OnTapResourceShip checks before starting it.
        switch (this.m_sim_building_type)
        {
            case 5:
                this.m_tap_effect = this.LoadEffect("eff_collect_coin_homeport");
                break;

            case 6:
                this.m_tap_effect = this.LoadEffect("eff_collect_food_homeport");
                break;

            default:
                this.m_tap_effect = null;
                break;
        }
        // The tap animation sits on the parent, the landmark root where SimBuildingManager adds
        // the "tapped" clip.
        this.m_tap_animation = base.transform.parent.gameObject.animation;
    }

    private ParticleManager LoadEffect(string effect_name)
    {
        // The effect is parented to the building with an identity local transform, so it plays at
        // the building's position.
        UnityEngine.Object source = ResourceLoader.Load("Assets/Download/Prefabs/Effects/" + effect_name + ".prefab");
        GameObject effect_obj = SceneManager.Instantiate(source) as GameObject;
        Transform transform = effect_obj.transform;
        transform.parent = base.gameObject.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        return effect_obj.GetComponent<ParticleManager>();
    }

    public void ResetIcon()
    {
        // Types 1, 3, 4, 8 and 14 only drop the icon. Ship types also sail away through
        // ResourceShipLeave, whose enumerator is stored for OnEnable. Any other type does nothing.
        switch (this.m_sim_building_type)
        {
            case 1:
            case 3:
            case 4:
            case 8:
            case 14:
                SimMain.GetSimMain().GetIconManager.ResetIcon(base.gameObject);
                this.m_sim_icon = null;
                this.m_is_disp_icon = false;
                break;

            case 5:
            case 6:
                SimMain.GetSimMain().GetIconManager.ResetIcon(base.gameObject);
                this.m_sim_icon = null;
                this.m_is_disp_icon = false;
                this.m_coroutine = this.ResourceShipLeave();
                base.StartCoroutine(this.m_coroutine);
                break;
        }
    }

    public void Init()
    {
    }

    public void Exec()
    {
        // Inactive buildings skip all per-frame work.
        if (base.gameObject.activeInHierarchy)
        {
            if (this.m_building_set_ui != null)
            {
                this.m_building_set_ui.ExecButtonObj();
            }
            this.ExecLandmarkTime();
            this.ExecResourceIcon();
        }
    }

    public void ExecResourceIcon()
    {
        // Polled every frame. Once a resource count turns positive with no icon shown, a ship
        // starts arriving, with the food ship waiting 0.5 s longer than the gold ship. Types 8 and
        // 14 just show the gem icon.
        switch (this.m_sim_building_type)
        {
            case 5:
                if (!this.m_is_disp_icon && (SimFunc.UpdateUserResource(1) > 0))
                {
                    // Set before the coroutine runs, so the next frame's poll does not start a
                    // second arrival.
                    this.m_is_disp_icon = true;
                    this.m_coroutine = this.ResourceShipArrive(SIM_RESOURCE_ICON_TYPE.GOLD, 0f);
                    base.StartCoroutine(this.m_coroutine);
                }
                break;

            case 6:
                if (!this.m_is_disp_icon && (SimFunc.UpdateUserResource(2) > 0))
                {
                    this.m_is_disp_icon = true;
                    this.m_coroutine = this.ResourceShipArrive(SIM_RESOURCE_ICON_TYPE.FOOD, 0.5f);
                    base.StartCoroutine(this.m_coroutine);
                }
                break;

            case 8:
                if (!this.m_is_disp_icon && (SimFunc.UpdateUserResource(3) > 0))
                {
                    this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GEM, base.gameObject);
                    this.m_is_disp_icon = true;
                }
                break;

            case 14:
                if (!this.m_is_disp_icon && (SimFunc.UpdateUserResource(4) > 0))
                {
                    this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GEM, base.gameObject);
                    this.m_is_disp_icon = true;
                }
                break;
        }
    }

    private System.Collections.IEnumerator ResourceShipArrive(SIM_RESOURCE_ICON_TYPE icon_type, float delay)
    {
        // The collider stays off until the arrive animation ends, so the ship cannot be tapped
        // mid-animation.
        base.collider.enabled = false;
        // Waits for any leave animation still running to finish before arriving.
        while (base.animation.IsPlaying("resourceship_move"))
        {
            yield return null;
        }
        yield return new WaitForSeconds(delay);
        this.m_enable = true;
        foreach (MeshRenderer renderer in base.GetComponentsInChildren<MeshRenderer>())
        {
            renderer.enabled = true;
        }
        base.animation.Play("resourceship_arrive");
        this.m_playing_animation = "resourceship_arrive";
        while (base.animation.isPlaying)
        {
            // Records the play position each frame so OnEnable can resume from it.
            this.m_playing_animation_time = base.animation[this.m_playing_animation].time;
            yield return null;
        }
        base.collider.enabled = true;
        base.animation.Play("resourceship_idle");
        this.m_playing_animation = "resourceship_idle";
        this.m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(icon_type, base.gameObject);
        SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(this.m_landmark_id, true);
        // Clearing the stored coroutine tells OnEnable there is nothing left to restart.
        this.m_coroutine = null;
        yield break;
    }

    private System.Collections.IEnumerator ResourceShipLeave()
    {
        base.collider.enabled = false;
        SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(this.m_landmark_id, false);
        base.animation.Play("resourceship_move");
        this.m_playing_animation = "resourceship_move";
        while (base.animation.isPlaying)
        {
            this.m_playing_animation_time = base.animation[this.m_playing_animation].time;
            yield return null;
        }
        // An empty name means no animation to resume. The ship stays hidden, with m_enable false,
        // until ExecResourceIcon sees resources again.
        this.m_playing_animation = string.Empty;
        foreach (MeshRenderer renderer in base.GetComponentsInChildren<MeshRenderer>())
        {
            renderer.enabled = false;
        }
        this.m_enable = false;
        this.m_coroutine = null;
        yield break;
    }

    public void StartUpgrade()
    {
        SeManager.PlaySE("SIM_03");
        // The build duration comes from base data for the current level, and the start and end
        // times come from the user record. ExecLandmarkTime then counts down from these.
        SvLandmarkData data = BaseDataManager.GetBaseData().landmarkList[this.m_landmark_id];
        SvLandmarkAllData user_landmark = UserDataManager.Landmarks[this.m_landmark_user_id];
        this.m_build_time = data.level[user_landmark.level].time;
        this.m_last_build_start_time = user_landmark.last_build_start_time;
        this.m_last_build_end_time = user_landmark.last_build_end_time;
    }

    private void ExecLandmarkTime()
    {
        // When enabled with a build running, this creates the build effect once, then updates the
        // gauge and effect position from the time left, or finishes the build at zero. When
        // disabled, any leftover effect and gauge are cleared.
        TimeSpan span = TimeUtil.GetDateTime(this.m_last_build_end_time) - TimeUtil.Now;
        if (this.m_enable)
        {
            if (this.m_build_time > 0f)
            {
                if ((this.m_building_effect_index == -1) && (this.m_building_effect_uniq == -1))
                {
                    SimMain.GetSimMain().GetEffectManager.SetEffect(ref this.m_building_effect_index, ref this.m_building_effect_uniq, 0x70, base.transform.position, 0f, true);
                }
                if (span.TotalSeconds > 0.0)
                {
                    this.m_build_time = (float)span.TotalSeconds;
                    SvLandmarkData data = BaseDataManager.GetBaseData().landmarkList[this.m_landmark_id];
                    // Skips this frame's gauge update if the user record is gone.
                    if (!UserDataManager.Landmarks.ContainsKey(this.m_landmark_user_id))
                    {
                        return;
                    }
                    SvLandmarkAllData user_landmark = UserDataManager.Landmarks[this.m_landmark_user_id];
                    SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(base.gameObject, data.level[user_landmark.level].time, this.m_build_time);
                    SimMain.GetSimMain().GetEffectManager.SetPos(0x70, this.m_building_effect_index, this.m_building_effect_uniq, base.transform.position);
                }
                else
                {
                    // Setting m_build_time to 0 first makes the next frame's check fail, so the
                    // completion request is sent once.
                    this.m_build_time = 0f;
                    SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(base.gameObject, 0f, 0f);
                    this.m_connector.Request(GameGetUserLandmarkRequest.Create(this.m_landmark_user_id), delegate (bool success, ServerWebResponse resp) {
                        this.CompleteUpgrade();
                    }, false, true, null, null);
                }
            }
        }
        else if ((this.m_building_effect_index != -1) && (this.m_building_effect_uniq != -1))
        {
            SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(base.gameObject, 0f, 0f);
            SimMain.GetSimMain().GetEffectManager.EndEffect(0x70, this.m_building_effect_index, this.m_building_effect_uniq, 0.2f);
            this.m_building_effect_index = -1;
            this.m_building_effect_uniq = -1;
        }
    }

    private void CompleteUpgrade()
    {
        // The collider goes off during the swap. The record is marked upgraded locally (level plus
        // one, not building) before LevelUp loads the model for the new level and replaces this
        // object.
        base.collider.enabled = false;
        SvLandmarkAllData data = UserDataManager.Landmarks[this.m_landmark_user_id];
        data.level++;
        data.is_building = 0;
        base.StartCoroutine(this.m_manager.LevelUp(this.m_index, this.m_landmark_user_id));
        SeManager.PlaySE("SIM_04");
        SeManager.PlayJingle("ME_03", false);
        SimMain.GetSimMain().GetEffectManager.EndEffect(0x70, this.m_building_effect_index, this.m_building_effect_uniq, 0.2f);
        this.m_building_effect_index = -1;
        this.m_building_effect_uniq = -1;
        SimMain.GetSimMain().GetEffectManager.SetEffectOneshot(0x31, base.transform.position, 0f);
        SimLevelUpAnimation.Create(base.transform.parent.gameObject, Vector3.zero);
        // Also drops the selection if this building was selected.
        if (this.m_building_set_ui != null)
        {
            this.m_building_set_ui.SetActiveButtonObj(null, 0, 0L);
            this.m_building_set_ui = null;
        }
    }

    public void CancelUpgrade()
    {
        // Acts only on YES and only while a build is still running. It cancels on the server,
        // stops the build effect, refunds half the level's gold with integer division (301 returns
        // 150) and clears the build state.
        DialogMessage.Open(DIALOG_KIND.UPGRADE_QUIET, null, delegate (WindowResponse.Reply rep) {
            if ((rep == WindowResponse.Reply.YES) && (this.m_build_time > 0f))
            {
                SimMain.GetSimMain().m_sim_com.CancelUserLandmark(this.m_landmark_user_id);
                SvLandmarkData data = BaseDataManager.GetBaseData().landmarkList[this.m_landmark_id];
                SvLandmarkAllData user_landmark = UserDataManager.Landmarks[this.m_landmark_user_id];
                SvLandmarkLevelData level_data = data.level[user_landmark.level];
                SimMain.GetSimMain().GetEffectManager.EndEffect(0x70, this.m_building_effect_index, this.m_building_effect_uniq, 0.2f);
                this.m_building_effect_index = -1;
                this.m_building_effect_uniq = -1;
                if (level_data != null)
                {
                    UserDataManager.Param.gold += level_data.gold / 2;
                    ValletorTrackingController.Instance.trackCurrencyRecived("construction_cancel", RESOURCE_TYPE.GOLD, level_data.gold / 2);
                }
                this.m_build_time = 0f;
                user_landmark.is_building = 0;
                SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(base.gameObject, 0f, 0f);
            }
        });
    }

    public void BuildImmediate()
    {
        // The gem cost of the remaining time comes from the TIME exchange. It is sent with the
        // immediate-build request, and CallbackImmediateBuild finishes the upgrade on success.
        int num = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, this.m_build_time);
        ResourceConsumeManager.Consume(ConsumeType.Time, (int)this.m_build_time, delegate (bool b) {
            if (b)
            {
            }
        }, true, GameImmediateBuildUserLandmarkRequest.Create(this.m_landmark_user_id, num), new System.Action<bool, ServerWebResponse>(this.CallbackImmediateBuild), null);
    }

    private void CallbackImmediateBuild(bool success, ServerWebResponse response)
    {
        if (success)
        {
            int num = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, this.m_build_time);
            ValletorTrackingController.Instance.trackSpendGems("construction_speed_up", num);
            this.m_build_time = 0f;
            SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(base.gameObject, 0f, 0f);
            this.CompleteUpgrade();
        }
    }
}
