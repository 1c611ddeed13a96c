/*
 * Runs an in-game tutorial phase that, on the drama command s105, guides two taps on the map:
 * first the OK button of the ship-got window, then the sim button. The same focus circle and arrow
 * are re-targeted between the two taps rather than recreated, and they are destroyed only after
 * the second tap. The outer class holds the current step and the shared overlays. Update ticks the
 * step, IsTutorialCommandDone reports done once and then clears the step, and End queues the
 * SIM_Scout tutorial.
 */
using UnityEngine;
using System;

public class TutorialScoutMap : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_04_map"; } 
	}

	public override int PhaseNumber
	{
		get { return 32; }
	}

	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//========================================
	TutorialScoutMapBase m_current;
	MapMain m_map_main;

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
			case "s105":
				// The map must be cached first, because the step reads m_map_main when it moves to
				// the sim button.
				m_map_main = MapMain.Instance;
				m_current = new TutorialScoutMap1(this);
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

	public override void End()
	{
		base.End();

		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Scout);
	}
	//########################################

	abstract class TutorialScoutMapBase
	{
		protected bool m_done = false;
		protected Procedure m_proc = new Procedure();

		protected TutorialScoutMap m_tutorial;

		public TutorialScoutMapBase(TutorialScoutMap tutorial)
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

	class TutorialScoutMap1 : TutorialScoutMapBase
	{
		public TutorialScoutMap1(TutorialScoutMap tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject target_obj = MapShipGotWindow.GetOkButton();
			// The arrow aims at the sprite on the button's tweenTarget, while the focus circle is
			// tied to the button object itself and sized from that sprite; for example, a 100x40
			// sprite gives a 200x80 area.
			UISprite target_btn_sprite = target_obj.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();
			m_tutorial.m_arrow.SetTarget(target_btn_sprite, UIAnchor.Side.Bottom, new Vector3(0, 0, 0));
			m_tutorial.m_focus.SetTarget(target_obj, target_btn_sprite.width * 2, target_btn_sprite.height * 2, Vector3.zero, WaitTapShipGotWindow);
		}

		private void WaitTapShipGotWindow(GameObject go)
		{
			// Closes the window without its normal callback, then moves the existing overlays onto
			// the sim button, so the next tap reaches WaitTapSim.
			MapShipGotWindow.Instance.CloseWithoutCallback();

			GameObject target_obj = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite target_btn_sprite = target_obj.GetComponent<UISprite>();
			m_tutorial.m_arrow.SetTarget(target_btn_sprite, UIAnchor.Side.Bottom, new Vector3(0, 0, 0));
			m_tutorial.m_focus.SetTarget(target_obj, target_btn_sprite.width * 2, target_btn_sprite.height * 2, Vector3.zero, WaitTapSim);
		}

		private void WaitTapSim(GameObject go)
		{
			// Only plays the select sound and ends the step; unlike in other steps, the click is
			// not forwarded to the button.
			SeManager.PlaySelect();
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			
			m_done = true;		
		}
	}
}
