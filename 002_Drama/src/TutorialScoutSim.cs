/*
 * Runs an in-game tutorial phase in the sim scene that, on the drama command s107, guides the
 * player through building a ship. The nested step is a chain of stages driven through a Procedure:
 * tap the build button, pick the first item in the tab list, wait for a camera pan, place a
 * temporary ship, then tap the upgrade button. Each stage creates fresh focus and arrow objects
 * and destroys them when its tap arrives. Tap handlers set m_proc.Func to start the next stage,
 * and a stage sets it to null while it waits for input. End queues the SIM_Scout2 tutorial.
 */
using UnityEngine;
using System;

public class TutorialScoutSim : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_04_sim"; } 
	}

	public override int PhaseNumber
	{
		get { return 6; }
	}

	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//========================================
	TutorialScoutSimBase m_current;
	SimMain m_sim_main;

	FocusCircle m_focus;
	PointingArrow m_arrow;
	//========================================

	public override void End()
	{
		base.End();

		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Scout2);
	}

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
			case "s107":
				// Other commands are dropped silently. The sim scene is fetched first because the
				// step's constructor reads m_sim_main.
				m_sim_main = SimMain.GetSimMain();
				m_current = new TutorialScoutSim1(this);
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

	abstract class TutorialScoutSimBase
	{
		protected bool m_done = false;
		protected Procedure m_proc = new Procedure();

		protected TutorialScoutSim m_tutorial;

		public TutorialScoutSimBase(TutorialScoutSim tutorial)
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

	class TutorialScoutSim1 : TutorialScoutSimBase
	{
		Drama.TimeCounter timer;
		SelectTabMenu tab;
		SvShipAllData ship_all_data;

		public TutorialScoutSim1(TutorialScoutSim tutorial)
			: base(tutorial)
		{
			GameObject target_obj = m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
			// If the build button is hidden, the step finishes at once without creating any
			// overlay, and none of the later stages run.
			if (!target_obj.activeSelf)
			{
				m_done = true;
				return;
			}

			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			
			BoxCollider target_box = target_obj.GetComponent<BoxCollider>();
			UISprite target_btn_sprite = target_obj.GetComponentInChildren<UISprite>();
			Action<GameObject> action = (GameObject obj) =>
			{
				obj.SendMessage("OnClick");
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);

				m_proc.Func = BuildShip;
			};
			// The focus size is twice the collider size, truncated to int before doubling, so a
			// collider 45.7 wide gives 90.
			m_tutorial.m_focus.SetTarget(target_obj, (int)target_box.size.x * 2, (int)target_box.size.y * 2, Vector3.zero, action);
			m_tutorial.m_arrow.SetTarget(target_btn_sprite, UIAnchor.Side.Top, Vector3.zero);

			// No stage runs until the build-button tap installs BuildShip.
			m_proc.Func = null;
		}

		private void BuildShip()
		{
			tab = SelectTabMenu.s_select_tab_menu;
			// Returns early while the list has no items; m_proc.Func still points here, so the
			// check repeats on later updates.
			if (tab.m_list.m_items == null)
				return;

			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject target_obj = tab.m_list.m_items[0].icon.gameObject;
			BoxCollider target_box = target_obj.GetComponentInChildren<BoxCollider>();
			UISprite target_btn_sprite = tab.m_list.m_items[0].icon.BG;
			// レベル0の船を探してくる
			ship_all_data = null;
			// The first level-0 ship in enumeration order is the one that WaitMoveCamera later
			// builds.
			foreach (var d in UserDataManager.Ships.Values)
			{
				if (d.level == 0)
				{
					ship_all_data = d;
					break;
				}
			}

			float move_time = 0.2f;
			Action<GameObject> action = (GameObject obj) =>
			{
				timer = new Drama.TimeCounter(move_time);

				Vector3 goal_pos = new Vector3(-30.0f, 0, -70);
				m_tutorial.m_sim_main.GetCamera.MoveHorizontal(goal_pos, m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation, m_tutorial.m_sim_main.GetCamera.camera.orthographicSize, move_time);

				m_proc.Func = WaitMoveCamera;
			};
			// This focus area is 2.5 times the collider, so an 80x80 collider gives 200x200. The
			// tap pans the camera to a fixed point over 0.2 seconds and starts a timer of the same
			// length.
			m_tutorial.m_focus.SetTarget(target_obj, (int)(target_box.size.x * 2.5f), (int)(target_box.size.y * 2.5f), Vector3.zero, action);
			m_tutorial.m_arrow.SetTarget(target_btn_sprite, UIAnchor.Side.Top, Vector3.zero);


			m_proc.Func = null;
		}

		private void WaitMoveCamera( )
		{
			// Polled on each update until the timer started with the pan has run its 0.2 seconds.
			if (!timer.IsReached)
				return;
			
			// Builds a temporary ship from the chosen ship's key, closes the tab menu, and removes
			// this stage's overlays before TapBuild creates new ones.
			m_tutorial.m_sim_main.GetFleetSetManager.BuildTempUserShip(ship_all_data.key);
			tab.CloseAndDestroy();

			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);

			
			m_proc.Func = TapBuild;
		}

		private void TapBuild()
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			
			GameObject target_obj = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
			UISprite target_btn_sprite = target_obj.GetComponentInChildren<UISprite>();
			// The tap sends OnClick to the upgrade button, removes the overlays and completes the
			// whole step.
			Action<GameObject> action = (GameObject obj) =>
			{
				obj.SendMessage("OnClick");
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);

				m_done = true;
			};
			// upgradeボタンに対してcollider設定されてない。。。
			m_tutorial.m_focus.SetTarget(target_obj, target_btn_sprite.width * 2, target_btn_sprite.width * 2, Vector3.zero, action);
			m_tutorial.m_arrow.SetTarget(target_btn_sprite, UIAnchor.Side.Top, Vector3.zero);

			m_proc.Func = null;
		}
	};
}
