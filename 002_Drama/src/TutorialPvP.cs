/*
 * Runs an in-game tutorial phase that, on the drama command m102, points a focus circle and an
 * arrow at the map's PvP button and waits for the player to tap it. The outer class holds the step
 * object, the map reference and both overlays, and the nested step writes the overlays into those
 * fields. Update ticks the step every frame, and IsTutorialCommandDone returns true once after the
 * tap and then clears the step. Unknown commands go to TutorialCommandWarning.
 */
using UnityEngine;
using System;

public class TutorialPvP : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_03"; } 
	}
	
	public override int PhaseNumber
	{
		get { return 18; }
	}
	
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//========================================
	TutorialPvPBase m_current;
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
		switch (param)
		{
		case "m102":
			// Set before constructing TutorialPvP1, because its constructor reads m_map_main to
			// find the PvP button.
			m_map_main = MapMain.Instance;
			m_current = new TutorialPvP1(this);
			break;
			
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
			return false;
		
		bool ret = m_current.IsTutorialCommandDone();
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
	//########################################
	
	abstract class TutorialPvPBase
	{
		protected bool m_done = false;
		protected Procedure m_proc = new Procedure();
		
		protected TutorialPvP m_tutorial;
		
		public TutorialPvPBase(TutorialPvP tutorial)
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
	
	class TutorialPvP1 : TutorialPvPBase
	{
		public TutorialPvP1(TutorialPvP tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject go = m_tutorial.m_map_main.m_map_ui.m_obj_pvp_button.m_pvp_button.gameObject;
			UISprite target_btn_sprite = go.GetComponent<UISprite>();
			Bounds sprite_bounds = target_btn_sprite.CalculateBounds();

			m_tutorial.m_arrow.SetTarget(target_btn_sprite, UIAnchor.Side.Bottom, new Vector3(0, 0, 0));
			// The focus size is double the sprite bounds, so bounds of 100x50 give a 200x100 area;
			// the int casts drop any fractions.
			m_tutorial.m_focus.SetTarget(go, (int)(sprite_bounds.size.x * 2), (int)(sprite_bounds.size.y * 2), Vector3.zero, WaitTapSim);
		}

		private void WaitTapSim(GameObject go)
		{
			// Forwards the tap to the button's own click handler so the normal PvP action still
			// runs, then removes both overlays and ends the step.
			UIEventListener.Get(go).onClick(go);
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			
			m_done = true;		
		}
	}
}
