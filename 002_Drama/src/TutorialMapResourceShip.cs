/*
 * Drives one in-game tutorial phase: when the drama script sends the command m111, it closes any
 * open ship-got window, highlights the map's sim button with a focus circle and an arrow, and
 * waits for that button to be tapped. The outer class owns the current step object, the map
 * reference and the two overlay objects, and the nested step reads and writes those fields
 * directly. Update ticks the step every frame, IsTutorialCommandDone reports completion once and
 * then clears the step, and End queues the resource-ship sim tutorial next.
 */
using UnityEngine;
using System;

public class TutorialMapResourceShip : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_22_map"; } 
	}

	public override int PhaseNumber
	{
		get { return 28; }
	}

	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//========================================
	TutorialMapResourceShipBase m_current;
	MapMain m_map_main;
	SimMain m_sim_main;

	FocusCircle m_focus;
	PointingArrow m_arrow;
	//========================================

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		// Other command strings are ignored here without a warning, and m_current is left
		// unchanged.
		switch (param)
		{
			case "m111":
				// The map instance has to be cached before the step is built, because the step's
				// constructor reads m_map_main.
				m_map_main = MapMain.Instance;
				m_current = new TutorialMapResourceShip1(this);
				break;

			default:
				break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
			return false;

		bool ret = m_current.IsTutorialCommandDone();
		// Clearing the step once it reports done makes later calls return false until another
		// command creates a new step.
		if (ret)
			m_current = null;

		return ret;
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

		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_ResourceShip);
	}
	//########################################

	abstract class TutorialMapResourceShipBase
	{
		protected bool m_done = false;
		protected Procedure m_proc = new Procedure();

		protected TutorialMapResourceShip m_tutorial;

		public TutorialMapResourceShipBase(TutorialMapResourceShip tutorial)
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

		public virtual bool DummyCommunication(Type type, Action<bool,ServerWebResponse> callback)
		{
			return false;
		}
	}
	//========================================

	class TutorialMapResourceShip1 : TutorialMapResourceShipBase
	{
		public TutorialMapResourceShip1(TutorialMapResourceShip tutorial)
			: base(tutorial)
		{
			MapShipGotWindow got_window = MapShipGotWindow.Instance;
			if(got_window != null) {
				got_window.m_window.Close();
			}

			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject target_obj = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite target_btn_sprite = target_obj.GetComponent<UISprite>();
			Bounds sprite_bounds = target_btn_sprite.CalculateBounds();
			// On tap, the handler removes both overlays, forwards the click to the button's own
			// listener so the normal sim action still runs, and then marks the step done.
			Action<GameObject> action = (GameObject obj) =>
			{
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);
				GameObject.Destroy(m_tutorial.m_focus.gameObject);

				UIEventListener.Get(target_obj).onClick(target_obj);

				m_done = true;
			};
			m_tutorial.m_arrow.SetTarget(target_btn_sprite, UIAnchor.Side.Top, Vector3.zero);
			// The focus area is twice the sprite bounds, truncated to int; for example, bounds of
			// 60.5x40 give 121x80.
			m_tutorial.m_focus.SetTarget(target_obj, (int)(sprite_bounds.size.x * 2), (int)(sprite_bounds.size.y * 2), Vector3.zero, action);
		}
	}
}
