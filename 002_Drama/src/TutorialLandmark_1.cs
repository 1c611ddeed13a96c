/*
 * Runs guided tutorial steps that dim the screen around one target with a focus circle, point at
 * it with an arrow, and move on when the player taps it. Each step object keeps a Procedure whose
 * Func is the step to run on the next Update. Setting Func to null parks the step until a tap
 * callback assigns the next one. The phase classes build a step object when the drama sends a
 * matching command, call its Update each frame, and clear it once IsTutorialCommandDone reports
 * true. Overlays and timers live on the outer class, so successive step objects can share them.
 */
using UnityEngine;
using Drama.Command;
using Drama.Command.Application;
using System;
using System.Linq;

/// <summary>
/// Three-step market guide: find the market building, centre the camera on it, then point at the
/// building's info button. The owner polls IsTutorialCommandDone to learn when it has finished.
/// </summary>
public class TutorialLandmark_1
{
    /// <summary>
    /// Compared against the landmark_id in user data. The building's m_landmark_user_id is only the
    /// lookup key.
    /// </summary>
    public const int MARKET_ID = 11;    // マーケットのID
    private bool m_done = false;
    /// <summary>
    /// Holds the step run on each Update. A null Func means the guide is idle, waiting for a tap
    /// callback to set the next step.
    /// </summary>
    private Procedure m_proc = new Procedure();

    private SimMain m_sim_main;

    private FocusCircle m_focus;
    private PointingArrow m_arrow;

    private SimBuilding m_market;
    Drama.TimeCounter timer;
    /// <summary>
    /// Read by the focus circle's callback when a tap happens. It stays null until WaitMoveCamera
    /// assigns it, so taps during the camera move do nothing.
    /// </summary>
    private Action<GameObject> on_tap;
    public TutorialLandmark_1()
    {
        m_sim_main = SimMain.GetSimMain();

        // The focus circle is created here, but the arrow is only created later in WaitMoveCamera.
        m_proc.Func = TapMarket;

        // 画面を作る
        m_focus = FocusCircle.Create();
    }
    public bool IsTutorialCommandDone()
    {
        return m_done;
    }

    public void Update()
    {
        m_proc.Execute();
    }
    void TapMarket()
    {
        // このチュートリアルの開始時はマーケットが出現して無い可能性があるためここで探す
        m_market = null;
        // The first building that passes both checks wins. Null slots and buildings whose user id
        // is missing from Landmarks are skipped, so the dictionary indexer below never misses.
        foreach(SimBuilding sim_building in SimBuildingManager.m_sim_building)
        {
            if (sim_building == null)
                continue;

            if (!UserDataManager.Landmarks.ContainsKey(sim_building.m_landmark_user_id))
                continue;

            if(UserDataManager.Landmarks[sim_building.m_landmark_user_id].landmark_id == MARKET_ID)
            {
                m_market = sim_building;
                break;
            }
        }
        // With no market, the guide ends at once. At this point the arrow has not been created
        // yet, so only the focus circle is destroyed.
        if(m_market == null)
        {
            m_proc.Func = null;

            m_done = true;
            DestroyFocusArrow();
            return;
        }

        // The wrapper reads on_tap at tap time rather than now. This lets WaitMoveCamera arm the
        // tap later without calling SetTarget_3D again.
        var focus_callback = new Action<GameObject>((go) =>
        {
            if (on_tap != null)
                on_tap(go);
        });
        // 丸枠を作る
        m_focus.SetTarget_3D(m_market.gameObject, 300, 300, Vector3.up * 10, 300, 300, focus_callback);

        // The same 0.2 s drives the camera tween and the timer, so WaitMoveCamera continues only
        // once the move has finished.
        float time = 0.2f;
        m_sim_main.GetCamera.MoveHorizontal(m_market.transform.position, m_sim_main.GetCamera.transform.rotation, m_sim_main.GetCamera.transform.camera.orthographicSize, time, UITweener.Method.EaseInOut);
        timer = new Drama.TimeCounter(time);
        m_proc.Func = WaitMoveCamera;
    }


    void WaitMoveCamera()
    {
        // Polled every frame until the 0.2 s counter has run out.
        if (!timer.IsReached) return;

        // Tapping the market fires the building's own tap event, which the TapInfo step after it
        // relies on. It then schedules TapInfo for the next Execute.
        Action<GameObject> callback = (obj) =>
        {
            m_market.OnTapEvent();
            m_proc.Func = TapInfo;
        };
        on_tap = callback;
        // 矢印を作る
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40);
        // Stops polling. From here on, only the market tap can advance the guide.
        m_proc.Func = null;
    }
    void TapInfo()
    {
        // InfoButton1 is used unless no UISprite is found under it, in which case InfoButton2 is
        // used. The focus is a square of twice the sprite width, so a sprite 60 wide gives 120 by
        // 120.
        GameObject go = m_sim_main.GetSimUI.m_building_set_ui.InfoButton1;
        UISprite sprite = go.GetComponentInChildren<UISprite>();
        if (sprite == null)
        {
            go = m_sim_main.GetSimUI.m_building_set_ui.InfoButton2;
            sprite = go.GetComponentInChildren<UISprite>();
        }

        Action<GameObject> callback = (obj) =>
        {
            // チュートリアル用のボタンを押さされるとタップ判定が一つ上の親オブジェクトで行われ取れなくなるので、
            // 呼ぶにはUIEventListenerの方を呼ばなければならない
            UIEventListener.Get(go).onClick(go);

            // Runs after the click has been forwarded. Removing both overlays before raising
            // m_done leaves nothing behind for the owner.
            DestroyFocusArrow();

            m_done = true;
        };
        m_focus.SetTarget(go, sprite.width * 2, sprite.width * 2, Vector3.zero, callback);

        m_arrow.SetTarget(sprite);

        m_proc.Func = null;
    }

    /// <summary>
    /// The null checks let this run whether or not the arrow was ever created, as on the no-market
    /// path.
    /// </summary>
    void DestroyFocusArrow()
    {
        if (m_focus != null)
            GameObject.Destroy(m_focus.gameObject);
        if (m_arrow != null)
            GameObject.Destroy(m_arrow.gameObject);
    }
 }



/// <summary>
/// 資源船への誘導
/// </summary>
public class TutorialSimResourceShip : TutorialPhaseSequenceBase
{
    /// <summary>
    /// Active step object. It is created by OnTutorialCommand and reset to null by
    /// IsTutorialCommandDone once it reports completion.
    /// </summary>
    private TutorialSimResourceShip1Base m_current = null;
    private MapMain m_map_main;
    private SimMain m_sim_main;

    /// <summary>
    /// Kept on the outer class so the nested step can create them once and hide, show or destroy
    /// them across its stages.
    /// </summary>
    private FocusCircle m_focus;
    private PointingArrow m_arrow;

    /// <summary>
    /// Set by the tap callbacks and polled by WaitTabAnim and WaitCameraMove.
    /// </summary>
    private Drama.TimeCounter m_timer;

    protected override string DramaFilePath { get { return "Tutorial/ingame/map_22_sim_a"; } }
    public override int PhaseNumber { get { return 34; } }
    public override TutorialType TutorialType { get { return TutorialType.Ingame; } }


    protected override void OnTutorialCommand(string param)
    {
        switch (param)
        {
            // Only "m112" starts a step here. Other parameters are ignored without a warning.
            case "m112":
                m_sim_main = SimMain.GetSimMain();
                m_current = new TutorialSimResourceShip1_1(this);
                break;
        }
    }
    /// <summary>
    /// Returns true once per finished step, then drops it, so later calls return false until
    /// another command arrives.
    /// </summary>
    protected override bool IsTutorialCommandDone()
    {
        if (m_current == null)
            return false;

        bool done = m_current.IsTutorialCommandDone();
        if (done)
            m_current = null;
        return done;
    }
    
    /// <summary>
    /// The step is advanced before the base sequence update in the same frame.
    /// </summary>
    public override void Update()
    {
        if(m_current != null)
            m_current.Update();
        base.Update();
    }
    public override void End()
    {
        base.End();
        // After the base end, the follow-up ingame tutorial SIM_ResourceShip2 is requested.
        TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[]{ TutorialIngameDef.SIM_ResourceShip2 });
    }

    /// <summary>
    /// Common shell for this phase's steps. Update drives m_proc, and m_done is what the outer
    /// class polls. DummyCommunication returns false unless a step overrides it.
    /// </summary>
    abstract class TutorialSimResourceShip1Base
    {
        protected bool m_done = false;
        protected Procedure m_proc = new Procedure();
        protected TutorialSimResourceShip m_tutorial;

        protected TutorialSimResourceShip1Base(TutorialSimResourceShip tutorial)
        {
            m_tutorial = tutorial;
        }

        public bool IsTutorialCommandDone()
        {
            return m_done;
        }

        public void Update()
        {
            m_proc.Execute();
        }

        public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
        {
            return false;
        }
    }

    /// <summary>
    /// ゴールド製造機
    /// </summary>
    class TutorialSimResourceShip1_1 : TutorialSimResourceShip1Base
    {
        /// <summary>
        /// Guides the player through the build button, then the gold resource ship tile, then the
        /// upgrade button. It starts at TapBuild.
        /// </summary>
        public TutorialSimResourceShip1_1(TutorialSimResourceShip tutorial) : base(tutorial)
        {
            m_proc.Func = TapBuild;
        }

        /// <summary>
        /// Creates only the overlays that are still missing, so the same circle and arrow are
        /// reused across stages.
        /// </summary>
        private void CreateTutorial()
        {
            if (m_tutorial.m_focus == null)
                m_tutorial.m_focus = FocusCircle.Create();
            if (m_tutorial.m_arrow == null)
                m_tutorial.m_arrow = PointingArrow.Create();
        }
        private void TapBuild()
        {
            // If the tab menu is already open, the build button is skipped and TapGoldShip runs on
            // the next Execute.
            if (SelectTabMenu.s_select_tab_menu != null)
            {
                m_proc.Func = TapGoldShip;
                return;
            }

            CreateTutorial();

            GameObject go = m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
            UISprite sprite = go.GetComponentInChildren<UISprite>();

            // The focus is twice the sprite bounds and truncated to int, so 80 by 40 gives 160 by
            // 80.
            Bounds bounds = sprite.CalculateBounds();

            Action<GameObject> callback = (obj) =>
            {
                // The 0.5 s wait for the tab animation starts before the click is forwarded.
                m_tutorial.m_timer = new Drama.TimeCounter(0.5f);

                // グレイアウトしてる間は押せないのでEventListenerの下にあるUIButtonを押す
                UIEventListener.Get(go).onClick(go);

                // The overlays are hidden rather than destroyed so TapGoldShip can reuse them.
                // Touch stays locked until WaitTabAnim unlocks it.
                m_tutorial.m_arrow.gameObject.SetActive(false);
                m_tutorial.m_focus.gameObject.SetActive(false);
                m_proc.Func = WaitTabAnim;
                UIManager.LockTouch();
            };

            m_tutorial.m_arrow.SetTarget(sprite);
            m_tutorial.m_focus.SetTarget(go, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, callback);

            m_proc.Func = null;
        }
        private void WaitTabAnim()
        {
            if (!m_tutorial.m_timer.IsReached) return;

            // Besides the timer, the menu's item list must exist before the gold ship button can
            // be searched for.
            if (SelectTabMenu.s_select_tab_menu.m_list.m_items == null)
                return;
            // Touch is unlocked once the tab menu is ready, which balances the lock taken in the
            // build button callback.
            m_proc.FuncExec = TapGoldShip;
            UIManager.UnlockTouch();
        }
        private void TapGoldShip()
        {
            CreateTutorial();

            // If no gold resource ship is listed, both overlays are destroyed and the step
            // finishes without the confirm stage.
            SelectTabItemPart item_part = GetGoldShipButton();
            if (item_part == null)
            {
                GameObject.Destroy(m_tutorial.m_arrow.gameObject);
                GameObject.Destroy(m_tutorial.m_focus.gameObject);
                m_proc.Func = null;
                m_done = true;
                return;
            }

            UISprite sprite = item_part.BG;

            // This focus uses 2.5 times the bounds, larger than the 2 times used for plain
            // buttons.
            Bounds bounds = sprite.CalculateBounds();

            Action<GameObject> callback = (obj) =>
            {
                // Touch stays locked for the 0.2 s wait and is released at the start of
                // TapConfirm.
                UIManager.LockTouch();
                m_tutorial.m_timer = new Drama.TimeCounter(0.2f);

                // The listener is looked up under the item's own object, not through
                // UIEventListener.Get.
                UIEventListener listener = item_part.gameObject.GetComponentInChildren<UIEventListener>();

                // グレイアウトしてる間は押せないのでEventListenerの下にあるUIButtonを押す
                listener.onClick(item_part.gameObject);

                m_tutorial.m_arrow.gameObject.SetActive(false);
                m_tutorial.m_focus.gameObject.SetActive(false);
                m_proc.Func = WaitCameraMove;
            };

            // Shown again because the build-button callback hid both overlays.
            m_tutorial.m_arrow.gameObject.SetActive(true);
            m_tutorial.m_focus.gameObject.SetActive(true);
            m_tutorial.m_arrow.SetTarget(sprite);
            m_tutorial.m_focus.SetTarget(item_part.gameObject, (int)(bounds.size.x * 2.5f), (int)(bounds.size.y * 2.5f), Vector3.zero, callback);

            m_proc.Func = null;
        }

        /// <summary>
        /// Walks a snapshot of the list items in order. It returns the icon of the first item whose
        /// personal_id is a known ship and whose table data has type RESOURCE_GOLD, or null when
        /// none does.
        /// </summary>
        private SelectTabItemPart GetGoldShipButton()
        {
            var items = SelectTabMenu.s_select_tab_menu.m_list.m_items.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if(UserDataManager.Ships.ContainsKey(item.ItemData.personal_id))
                {
                    var sv_ship_data = UserDataManager.Ships[item.ItemData.personal_id];
                    ClShipData ship_data = DataTableManager.GetData<ClShipData>(sv_ship_data.ship_id);

                    if (ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
                        return item.icon;
                }
            }

            return null;
        }
        void WaitCameraMove()
        {
            if (!m_tutorial.m_timer.IsReached) return;

            // After the wait, control passes to TapConfirm.
            m_proc.FuncExec = TapConfirm;
        }

        private void TapConfirm()
        {
            // Releases the lock taken in the gold ship callback.
            UIManager.UnlockTouch();
            GameObject go = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;

            UISprite sprite = go.GetComponentInChildren<UISprite>();

            Bounds bounds = sprite.CalculateBounds();

            Action<GameObject> callback = (obj) =>
            {
                // グレイアウトしてる間は押せないのでEventListenerの下にあるUIButtonを押す
                UIEventListener.Get(go).onClick(go);

                // This is the last stage, so the overlays are destroyed instead of hidden before
                // m_done is raised.
                GameObject.Destroy(m_tutorial.m_arrow.gameObject);
                GameObject.Destroy(m_tutorial.m_focus.gameObject);

                m_done = true;
            };

            // Recreated if missing, otherwise shown again after being hidden in the gold ship
            // callback.
            if (m_tutorial.m_arrow == null)
                m_tutorial.m_arrow = PointingArrow.Create();
            else
                m_tutorial.m_arrow.gameObject.SetActive(true);

            if (m_tutorial.m_focus == null)
                m_tutorial.m_focus = FocusCircle.Create();
            else
                m_tutorial.m_focus.gameObject.SetActive(true);

            m_tutorial.m_arrow.SetTarget(sprite);
            m_tutorial.m_focus.SetTarget(go, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, callback);

            m_proc.Func = null;
        }
    }
}

/// <summary>
/// 資源船の強化への誘導
/// </summary>
public class TutorialSimResourceShip2 : TutorialPhaseSequenceBase
{
    /// <summary>
    /// Same layout as the first resource ship phase, but driven by two commands.
    /// </summary>
    private TutorialSimResourceShip2Base m_current = null;
    private MapMain m_map_main;
    private SimMain m_sim_main;

    private FocusCircle m_focus;
    private PointingArrow m_arrow;

    private Drama.TimeCounter m_timer;

    protected override string DramaFilePath { get { return "Tutorial/ingame/map_22_sim_b"; } }
    public override int PhaseNumber { get { return 38; } }
    public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    /// <summary>
    /// Only passes through to the base implementation.
    /// </summary>
    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
    }

    protected override void OnTutorialCommand(string param)
    {
        switch (param)
        {
            // "m113" starts the tap-ship-and-upgrade guide. "m114" creates a step that is already
            // done.
            case "m113":
                m_sim_main = SimMain.GetSimMain();
                m_current = new TutorialSimResourceShip2_1(this);
                break;

            case "m114":
                m_current = new TutorialSimResourceShip2_2(this);
                break;
        }
    }
    protected override bool IsTutorialCommandDone()
    {
        if (m_current == null)
            return false;

        bool done = m_current.IsTutorialCommandDone();
        if (done)
            m_current = null;
        return done;
    }
    
    public override void Update()
    {
        if(m_current != null)
            m_current.Update();
        base.Update();
    }

    abstract class TutorialSimResourceShip2Base
    {
        protected bool m_done = false;
        protected Procedure m_proc = new Procedure();
        protected TutorialSimResourceShip2 m_tutorial;

        protected TutorialSimResourceShip2Base(TutorialSimResourceShip2 tutorial)
        {
            m_tutorial = tutorial;
        }

        public bool IsTutorialCommandDone()
        {
            return m_done;
        }

        public void Update()
        {
            m_proc.Execute();
        }

        public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
        {
            return false;
        }
    }
    class TutorialSimResourceShip2_1 : TutorialSimResourceShip2Base
    {
        /// <summary>
        /// Unlike CreateTutorial in the first phase, this always creates new overlays.
        /// </summary>
        public TutorialSimResourceShip2_1(TutorialSimResourceShip2 tutorial) : base(tutorial)
        {
            // 矢印等を表示
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            m_proc.Func = TapShip;
        }

        void TapShip()
        {
            SimShip gold_ship = null;
            // Picks the first fleet ship of type RESOURCE_GOLD from a snapshot of the list.
            SimShip[] ships = m_tutorial.m_sim_main.GetFleetSetManager.m_ship_list.ToArray();
            foreach (var ship in ships)
            {
                if(ship.m_ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
                {
                    gold_ship = ship;
                    break;
                }
            }

            // The 0.1 s camera move is not waited on. The focus is armed in the same frame.
            m_tutorial.m_sim_main.GetCamera.MoveHorizontal(gold_ship.gameObject.transform.position, m_tutorial.m_sim_main.GetCamera.transform.localRotation, m_tutorial.m_sim_main.GetCamera.camera.orthographicSize, 0.1f, UITweener.Method.EaseInOut); ;

            // Tapping the ship fires its tap event, then schedules TapUpgrade for the next
            // Execute.
            var on_tap = new Action<GameObject>((obj) =>
            {
                gold_ship.OnTapEvent();
                m_proc.Func = TapUpgrade; ;
            });
            m_tutorial.m_focus.SetTarget_3D(gold_ship.gameObject, 300, 300, Vector3.up * 10, 300, 300, on_tap);
            m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40);
            m_proc.Func = null;
        }
        /// <summary>
        /// Points at the fleet panel's upgrade button. Its tap forwards the click and moves on to
        /// TapOK.
        /// </summary>
        void TapUpgrade()
        {
            GameObject upgrade_button = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
            UISprite sprite = upgrade_button.GetComponentInChildren<UISprite>();
            Bounds bounds = sprite.CalculateBounds();

            var action = new Action<GameObject>((go) =>
            {
                // グレイアウトしてる間は押せないのでEventListenerの下にあるUIButtonを押す
                UIEventListener.Get(upgrade_button).onClick(upgrade_button);

                m_proc.Func = TapOK;
            });

            m_tutorial.m_arrow.SetTarget(sprite);
            m_tutorial.m_focus.SetTarget(upgrade_button, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, action);

            m_proc.Func = null;
        }
        void TapOK()
        {
            // Runs on the Execute after the upgrade click, so it uses the window instance that
            // click is expected to open.
            ShipUpgradeInfoWindow window = ShipUpgradeInfoWindow.Instance;

            GameObject go = window.UpgradeButton;

            UISprite sprite = go.GetComponentInChildren<UISprite>();

            Bounds bounds = sprite.CalculateBounds();

            Action<GameObject> callback = (obj) =>
            {
                // グレイアウトしてる間は押せないのでEventListenerの下にあるUIButtonを押す
                UIEventListener.Get(go).onClick(go);

                // Final stage: the overlays are removed before the step is marked done.
                GameObject.Destroy(m_tutorial.m_arrow.gameObject);
                GameObject.Destroy(m_tutorial.m_focus.gameObject);

                m_done = true;
            };

            m_tutorial.m_arrow.SetTarget(sprite);
            m_tutorial.m_focus.SetTarget(go, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, callback);

            m_proc.Func = null;
        }
    }

    /// <summary>
    /// Completes on construction, so the "m114" command advances with no guidance shown.
    /// </summary>
    class TutorialSimResourceShip2_2 : TutorialSimResourceShip2Base
    {
        public TutorialSimResourceShip2_2(TutorialSimResourceShip2 tutorial) : base(tutorial)
        {
            m_done = true;
        }
    }
}





/// <summary>
/// パーツ設計図への誘導
/// </summary>
public class TutorialSimShipDesignDrawing : TutorialPhaseSequenceBase
{
    /// <summary>
    /// The phase runs two commands: "s107" shows the design drawing hint, and "s108" removes it.
    /// </summary>
    private TutorialSimShipDesignDrawingBase m_current = null;
    private MapMain m_map_main;
    private SimMain m_sim_main;

    private FocusCircle m_focus;
    private PointingArrow m_arrow;

    protected override string DramaFilePath { get { return "Tutorial/ingame/sim_12"; } }
    public override int PhaseNumber { get { return 29; } }
    public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    protected override void OnTutorialCommand(string param)
    {
        switch (param)
        {
            case "s107":
                m_sim_main = SimMain.GetSimMain();
                m_current = new TutorialSimShipDesignDrawing1(this);
                break;

            case "s108":
                m_current = new TutorialSimShipDesignDrawing2(this);
                break;

            // Unknown parameters are reported through TutorialCommandWarning instead of being
            // ignored.
            default:
                TutorialCommandWarning(param);
                break;
        }
    }
    protected override bool IsTutorialCommandDone()
    {
        if (m_current == null)
            return false;

        bool done = m_current.IsTutorialCommandDone();
        if (done)
            m_current = null;
        return done;
    }
    
    public override void Update()
    {
        if(m_current != null)
            m_current.Update();
        base.Update();
    }

    abstract class TutorialSimShipDesignDrawingBase
    {
        protected bool m_done = false;
        protected Procedure m_proc = new Procedure();
        protected TutorialSimShipDesignDrawing m_tutorial;

        protected TutorialSimShipDesignDrawingBase(TutorialSimShipDesignDrawing tutorial)
        {
            m_tutorial = tutorial;
        }

        public bool IsTutorialCommandDone()
        {
            return m_done;
        }

        public void Update()
        {
            m_proc.Execute();
        }

        public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
        {
            return false;
        }
    }
    class TutorialSimShipDesignDrawing1 : TutorialSimShipDesignDrawingBase
    {
        /// <summary>
        /// Creates the overlays, moves the camera over 0.2 s to the selected fleet ship, and points
        /// at the design drawing button. The focus has no tap callback and the step is done at
        /// once, so the overlays stay up until "s108".
        /// </summary>
        public TutorialSimShipDesignDrawing1(TutorialSimShipDesignDrawing tutorial) : base(tutorial)
        {
            // 矢印等を表示
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            // 船のいる位置にカメラを移動
            var ship_pos = tutorial.m_sim_main.GetFleetSetManager.m_selected_sim_ship.transform.position;
            var ship_rot = tutorial.m_sim_main.GetCamera.transform.rotation;
            var ship_size = tutorial.m_sim_main.GetCamera.camera.orthographicSize;
            tutorial.m_sim_main.GetCamera.MoveHorizontal(ship_pos, ship_rot, ship_size, 0.2f, UITweener.Method.EaseInOut);
           
            // ここでは何も出来ないので次へ進む
            var design_drawing_button = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.ShipDesignDrawing;
            // The sprite is read from the button object itself, not from its children.
            UISprite design_drawing_sprite = design_drawing_button.GetComponent<UISprite>();
            Bounds bounds = design_drawing_sprite.CalculateBounds();
            m_tutorial.m_arrow.SetTarget(design_drawing_sprite);
            // The focus is twice the sprite bounds. With a null callback, tapping it does not
            // advance this step.
            m_tutorial.m_focus.SetTarget(design_drawing_button, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, null);

            m_done = true;
        }
    }

    class TutorialSimShipDesignDrawing2 : TutorialSimShipDesignDrawingBase
    {
        /// <summary>
        /// Destroys the overlays stored on the phase by the "s107" step, so "s107" must have run
        /// first.
        /// </summary>
        public TutorialSimShipDesignDrawing2(TutorialSimShipDesignDrawing tutorial) : base(tutorial)
        {
            // 矢印等を消す
            GameObject.Destroy(m_tutorial.m_focus.gameObject);
            GameObject.Destroy(m_tutorial.m_arrow.gameObject);
            m_done = true;
        }
    }
}
