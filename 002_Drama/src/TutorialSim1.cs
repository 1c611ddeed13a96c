/*
 * Runs the first simulation-side tutorial. Touch is locked when the tutorial begins, and the
 * s0_unlock_touch command releases it. Each script command becomes a TutorialSimBase step that
 * Update advances every frame. IsTutorialCommandDone lets the script continue once the step
 * reports done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialSim1 : TutorialPhaseSequenceBase
{
	private TutorialSimBase m_current;

	private static Dictionary<string, int> s_commandIndex;

	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/intro/sim_01";
		}
	}

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Intro;
		}
	}

	public override int PhaseNumber
	{
		get
		{
			return 10;
		}
	}

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	public override void Begin(Action callbackDone)
	{
		// Touch is locked before the base Begin, so the player cannot act until the script unlocks
		// it.
		UIManager.LockTouch();
		base.Begin(callbackDone);
	}

	protected override void OnTutorialCommand(string param)
	{
		if (param != null)
		{
			if (s_commandIndex == null)
			{
				s_commandIndex = new Dictionary<string, int>(11)
				{
					{
						"s0_unlock_touch",
						0
					},
					{
						"s1",
						1
					},
					{
						"s2",
						2
					},
					{
						"s3",
						3
					},
					{
						"s4",
						4
					},
					{
						"s5",
						5
					},
					{
						"s5_wait_direction",
						6
					},
					{
						"s6_kill_touch",
						7
					},
					{
						"s11",
						8
					},
					{
						"s12",
						9
					},
					{
						"s16",
						10
					}
				};
			}
			int num = default(int);
			if (s_commandIndex.TryGetValue(param, out num))
			{
				switch (num)
				{
				case 0:
					// The unlock happens at once. The null step is set only so that the poll has
					// an object to check.
					UIManager.UnlockTouch();
					m_current = new TutorialSim1_Null();
					return;
				case 1:
					m_current = new TutorialSim1_BuildShip_1();
					return;
				case 2:
					m_current = new TutorialSim1_BuildShip_2();
					return;
				case 3:
					m_current = new TutorialSim1_BuildShip_3();
					return;
				case 4:
					m_current = new TutorialSim1_Pub_1();
					return;
				case 5:
					m_current = new TutorialSim1_Gacha_1();
					return;
				case 6:
					m_current = new TutorialSim1_Gacha_WaitDirection();
					return;
				case 7:
					m_current = new TutorialSim1_KillTouch();
					return;
				case 8:
					m_current = new TutorialSim1_UpgradeShip_1();
					return;
				case 9:
					m_current = new TutorialSim1_UpgradeShip_2();
					return;
				case 10:
					m_current = new TutorialSim1_MapButton_1();
					return;
				}
			}
		}
		// For an unknown or null command, a null step is still put in place before warning, so
		// m_current is never left at a stale value.
		m_current = new TutorialSim1_Null();
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		// With no current step, the script does not move on.
		if (m_current == null)
		{
			return false;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			m_current = null;
		}
		return result;
	}

	public override void Update()
	{
		if (m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}
}
