/*
 * Sim-scene phase for the map_02_sim drama. "m105" stores SimMain and pans the camera to the
 * building from GetSimBuilding(5), finishing at once. "m106" polls each frame until that building
 * has an icon, then puts a 3D-mode focus circle and arrow on it; a tap sends OnClick to the icon
 * and removes both. Either step finishes at once if the building is missing. m_sim_main is set
 * only on "m105", which "m106" relies on.
 */
using UnityEngine;

public class TutorialEarnResourceSim : TutorialPhaseSequenceBase
{
	private abstract class TutorialEarnResourceBase
	{
		protected bool m_done;

		protected TutorialEarnResourceSim m_tutorial;
		protected Procedure m_proc = new Procedure();

        protected TutorialEarnResourceBase(TutorialEarnResourceSim tutorial)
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

        public virtual bool DummyCommunication( System.Type type, System.Action<bool, ServerWebResponse> callback )
        {
            return false;
        }
	}

    //着いた時
    private class TutorialEarnResource2 : TutorialEarnResourceBase
    {
        private SimBuilding m_gold_ship = null;

        /// <summary>
        /// Completes within the constructor, so IsTutorialCommandDone is true on the first check.
        /// </summary>
        public TutorialEarnResource2(TutorialEarnResourceSim tutorial)
            : base(tutorial)
        {
            m_gold_ship = m_tutorial.m_sim_main.GetBuildingManager.GetSimBuilding(5);
            if (null == m_gold_ship)
            {
                m_done = true;
                return;
            }
            Vector3 pos = m_gold_ship.transform.position;

            // Moves toward the building keeping the current rotation and orthographic size, with
            // 0.2 as the last argument.
            m_tutorial.m_sim_main.GetCamera.MoveHorizontal(pos, m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation, m_tutorial.m_sim_main.GetCamera.camera.orthographicSize, 0.2f);

            // Done is set without waiting for the camera move to end.
            m_done = true;
        }

    };

    private class TutorialEarnResource3: TutorialEarnResourceBase
    {
        private SimBuilding m_gold_ship = null;

        public TutorialEarnResource3(TutorialEarnResourceSim tutorial)
            : base(tutorial)
        {
            m_proc.Func = WaitResourceIcon;
        }

        private void WaitResourceIcon()
        {
            // Looked up again on every poll.
            m_gold_ship = m_tutorial.m_sim_main.GetBuildingManager.GetSimBuilding(5);
            if (null == m_gold_ship)
            {
                m_done = true;
                m_proc.Func = null;
                return;
            }

            // Until the icon exists, the method returns and is polled again next frame.
            var main_ui_pane = (m_gold_ship.m_sim_icon != null) ? m_gold_ship.m_sim_icon.gameObject : null;

            if (main_ui_pane != null)
            {
                m_tutorial.m_focus = FocusCircle.Create();
                m_tutorial.m_arrow = PointingArrow.Create();

                var sprite	= main_ui_pane.transform.GetComponentInChildren<UISprite>();
                var col = main_ui_pane.GetComponent<BoxCollider>();

                // A square circle twice the sprite height (height 40 gives 80 x 80), raised 15
                // units in world space. The tap region is a square of the collider height.
                m_tutorial.m_focus.SetTarget_3D(main_ui_pane, sprite.height * 2, sprite.height * 2, new Vector3(0, 15, 0), (int)col.size.y, (int)col.size.y, WaitTapGoldShip);
                // The arrow points at the focus widget itself rather than the icon.
                m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus, UIAnchor.Side.Top);

                // Stops polling; completion now waits for the tap.
                m_proc.Func = null;
            }
        }

        private void WaitTapGoldShip(GameObject go)
        {
            // go is the bound target, the icon; SendMessage with default options logs an error if
            // no OnClick receiver exists.
            go.SendMessage("OnClick");
            
            UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
            UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            
            m_done = true;
        }
    }

	private SimMain m_sim_main;
	private MapMain m_map_main;
    private FocusCircle m_focus;
    private PointingArrow m_arrow;

	private TutorialEarnResourceBase m_current;

    protected override string DramaFilePath { get { return "Tutorial/ingame/map_02_sim"; } }
	public override int PhaseNumber { get { return (int)TutorialIngameCommonPhaseDef.EARN_RESOURCE_SIM; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
    }

	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
			case	"m105":
				// Both steps read m_sim_main, which is assigned only here.
				m_sim_main		= SimMain.GetSimMain();
				m_current		= new TutorialEarnResource2(this);
				break;
	
			case	"m106":
				m_current		= new TutorialEarnResource3(this);
				break;

			default:
				TutorialCommandWarning(param);	break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
			return	false;

		var	result		= m_current.IsTutorialCommandDone();
		if (result)
			m_current	= null;

		return	result;
	}

	public override void Update()
	{
		if (m_current != null)
			m_current.Update();

		base.Update();
	}
}
