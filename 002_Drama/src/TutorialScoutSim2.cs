/*
 * Runs a later in-game tutorial phase in which the drama command picks one of two steps. The
 * command s108 moves the sim camera to the first visible pub icon and waits for a tap on it, and
 * s104 highlights the scout button in the gacha scene. Each step is a nested class that shares the
 * outer focus circle and arrow fields and signals completion through m_done. Update ticks the
 * current step, IsTutorialCommandDone returns true once per step and then clears it, and unknown
 * commands go to TutorialCommandWarning.
 */
using UnityEngine;
using System;

public class TutorialScoutSim2 : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_04_sim_02"; } 
	}

	public override int PhaseNumber
	{
		get { return 36; }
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

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
			case "s108":
				// Only s108 fetches the sim scene, since TutorialScoutSim2_2 reads m_sim_main and
				// TutorialScoutSim2_3 does not.
				m_sim_main = SimMain.GetSimMain();
				m_current = new TutorialScoutSim2_2(this);
				break;
				
			case "s104":
				m_current = new TutorialScoutSim2_3(this);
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

	abstract class TutorialScoutSimBase
	{
		protected bool m_done = false;
		protected Procedure m_proc = new Procedure();

		protected TutorialScoutSim2 m_tutorial;

		public TutorialScoutSimBase(TutorialScoutSim2 tutorial)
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

	class TutorialScoutSim2_2 : TutorialScoutSimBase
	{
		Drama.TimeCounter timer = null;
		SimIcon m_target_icon;

		public TutorialScoutSim2_2(TutorialScoutSim2 tutorial)
			: base(tutorial)
		{
			// The work starts on the first update rather than in the constructor; TapPubIcon runs
			// once and then hands over to WaitMoveCamera.
			m_proc.Func = TapPubIcon;
		}

		private void TapPubIcon()
		{
			// publicで最初に見つけたやつに決め打ち
			m_target_icon = null;
			foreach (var simicon in m_tutorial.m_sim_main.GetIconManager.m_sim_icon_)
			{
				// Only active icons of type PUB qualify, and the first one in the icon manager's
				// list is chosen.
				if (simicon.gameObject.activeSelf && simicon.m_icon_type == SIM_ICON_TYPE.PUB)
				{
					m_target_icon = simicon;
					break;
				}
			}

			// カメラを近づける
			{
				float move_time = 0.2f;
				Vector3 goal_pos = m_target_icon.m_target_obj.transform.position;
				m_tutorial.m_sim_main.GetCamera.MoveHorizontal(goal_pos, m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation, m_tutorial.m_sim_main.GetCamera.camera.orthographicSize, move_time);
				// The timer uses the same 0.2 seconds as the pan, so WaitMoveCamera places the
				// overlays once that time has passed.
				timer = new Drama.TimeCounter(move_time);
				m_proc.Func = WaitMoveCamera;
			}

		}


		private void WaitMoveCamera()
		{
			if (!timer.IsReached)
				return;

			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			{
				Action<GameObject> action = (GameObject obj) =>
				{
					// iconを外す
					SimGround.UnmanageObject();

					GameObject.Destroy(m_tutorial.m_focus.gameObject);
					GameObject.Destroy(m_tutorial.m_arrow.gameObject);

					m_done = true;
				};
				
				BoxCollider target_box = m_target_icon.gameObject.GetComponent<BoxCollider>();
				// This is a 3D-target focus: the first size pair is 2.5 times the icon collider,
				// the offset lifts it 15 units, and the last pair is twice the collider. For
				// example, a 20x20 collider gives 50 and 40.
				m_tutorial.m_focus.SetTarget_3D(m_target_icon.gameObject, (int)(target_box.size.x * 2.5f), (int)(target_box.size.y * 2.5f), Vector3.up * 15, (int)target_box.size.x * 2, (int)target_box.size.y * 2, action);
				// The arrow targets the focus circle's own sprite, 40 units higher, rather than
				// the icon.
				m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Bottom, Vector3.up * 40);
				// Clearing Func stops further polling, so the step now ends only through the tap
				// action.
				m_proc.Func = null;
			}
		}
	};

	class TutorialScoutSim2_3 : TutorialScoutSimBase
	{
		GachaMain m_gacha_main;

		public TutorialScoutSim2_3(TutorialScoutSim2 tutorial)
			: base(tutorial)
		{
			// Casts the current scene object to GachaMain, so this step expects the gacha scene to
			// be active when s104 arrives.
			m_gacha_main = (GachaMain)SingletonBase<SceneObject>.Instance;

			// もう一回引く(1枚のほう)にFocusCircle!!
			GameObject target_obj = m_gacha_main.m_ui_main.m_btn_scout.gameObject;

			m_tutorial.m_focus = FocusCircle.Create();
			// The focus area is a fixed 880x204 and is not derived from the button's size.
			m_tutorial.m_focus.SetTarget(target_obj, (int)(880), (int)(204), Vector3.zero, OnCircleTap);

			m_tutorial.m_arrow = PointingArrow.Create();
			m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Top, Vector3.zero);
		}

		private void OnCircleTap(GameObject go)
		{
			go.SendMessage("OnClick");
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);

			m_done = true;		
		}	
	};
}
