/*
 * Map-scene phase for the map_02_map drama. Command "m109" stores the MapMain singleton and starts
 * a step that points the arrow and focus circle at the simulation button. Tapping it plays the
 * select sound, destroys both objects and marks the step done. End then queues the
 * SIM_EarnResource ingame tutorial.
 */
using UnityEngine;

public class TutorialEarnResourceMap : TutorialPhaseSequenceBase
{
	/// <summary>
	/// Step base nested in the phase, so steps can reach its private fields through m_tutorial.
	/// </summary>
	private abstract class TutorialEarnResourceBase
	{
		protected bool m_done;

		protected TutorialEarnResourceMap m_tutorial;
		protected Procedure m_proc = new Procedure();

        protected TutorialEarnResourceBase(TutorialEarnResourceMap tutorial)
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

		/// <summary>
		/// Returns false by default; the step here does not override it.
		/// </summary>
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}

	private class TutorialEarnResource1 : TutorialEarnResourceBase
	{
		public TutorialEarnResource1(TutorialEarnResourceMap tutorial)
			: base(tutorial)
		{
            // Created in the constructor, so both exist as soon as "m109" arrives.
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            var simulation_button = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
            var spr = simulation_button.GetComponent<UISprite>();
            var size = spr.CalculateBounds();

            m_tutorial.m_arrow.SetTarget(spr, UIAnchor.Side.Bottom, new Vector3(0.0f, 0.0f, 0.0f));

			// The size is doubled before truncating: bounds of 80.4 x 30 give 160 x 60. The
			// callback does not invoke the button's own click handler.
			m_tutorial.m_focus.SetTarget(simulation_button, (int)(size.size.x * 2), (int)(size.size.y * 2), Vector3.zero, WaitTapSim);
		}

		private void WaitTapSim(GameObject go)
		{
			SeManager.PlaySelect();

			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);

			m_done = true;
		}
	}

    private MapMain m_map_main;
    private SimMain m_sim_main;
    private FocusCircle m_focus;
    private PointingArrow m_arrow;
	private TutorialEarnResourceBase m_current;

    protected override string DramaFilePath { get { return "Tutorial/ingame/map_02_map"; } }
	public override int PhaseNumber { get { return (int)TutorialIngameCommonPhaseDef.EARN_RESOURCE_MAP; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
    }

	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
			case	"m109":
                // Must be set before the step is built, because its constructor reads m_map_main.
                m_map_main = SingletonBase<MapMain>.Instance;
				m_current	= new TutorialEarnResource1(this);
				break;
			default:
				TutorialCommandWarning(param);
				break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// Returns false until a step exists and finishes; the finished step is then cleared.
		if (m_current == null)
			return false;

		var result = m_current.IsTutorialCommandDone();

		if (result)
			m_current = null;

		return result;
	}

	public override void Update()
	{
		if (m_current != null)
			m_current.Update();
		
		base.Update();
	}

    public override void End()
    {
        base.End();

        // Runs after the base End.
        TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.SIM_EarnResource });
    }
}
