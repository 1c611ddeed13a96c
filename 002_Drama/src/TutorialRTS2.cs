/*
 * Runs the second battle tutorial, which has a single command. That command highlights the start
 * button, then stays active until the battle reaches NEXT_SCENE. At that point it sets m_end, so
 * the base class ends the tutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialRTS2 : TutorialRTSBase
{
	private class TutorialRTS2_BattleStart : TutorialRTSCommandBase
	{
		public TutorialRTS2_BattleStart(TutorialRTS2 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			// Positioning is deferred to the first m_proc step.
			m_proc.Func = SetBattleStartFocus;
		}

		private void SetBattleStartFocus()
		{
			GameObject gameObject = BtlUI.Instance.m_start_btn.gameObject;
			m_tutorial.m_arrow.SetTarget(gameObject.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, Vector3.zero);
			BoxCollider component = gameObject.GetComponent<BoxCollider>();
			m_tutorial.m_focus.SetTarget(gameObject, (int)(component.size.x * 2f), (int)(component.size.y * 2f), Vector3.zero, WaitBattleStart);
			m_proc.Func = null;
		}

		private void WaitBattleStart(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			// The command stays current after the tap and switches to polling for the scene
			// change, so the script waits through the whole battle.
			m_proc.Func = WaitResultEnd;
		}

		private void WaitResultEnd()
		{
			if (m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE)
			{
				m_proc.Func = null;
				m_done = true;
				// m_end makes TutorialRTSBase call End() on its next poll.
				m_end = true;
			}
		}
	}

	private static Dictionary<string, int> s_commandIndex;

	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/intro/rts_02";
		}
	}

	public override int PhaseNumber
	{
		get
		{
			return 7;
		}
	}

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Intro;
		}
	}

	protected override void OnTutorialCommand(string param)
	{
		// Unlike TutorialRTS1, there is no NEXT_SCENE early return here.
		if (param != null)
		{
			if (s_commandIndex == null)
			{
				s_commandIndex = new Dictionary<string, int>(1)
				{
					{
						"battle_start",
						0
					}
				};
			}
			int num = default(int);
			// Any other name, or a null one, produces a warning.
			if (s_commandIndex.TryGetValue(param, out num) && num == 0)
			{
				m_current = new TutorialRTS2_BattleStart(this);
				return;
			}
		}
		TutorialCommandWarning(param);
	}

	public override void Begin(Action callbackDone)
	{
		// These fields are set before base.Begin, for the same reason as in TutorialRTS1, but with
		// quest 102 and its own JSON names.
		m_quest_id = 102;
		m_battle_start_json = "RTS2_START";
		m_battle_end_json = "RTS2_END";
		m_battle_result_json = "RTS2_RESULT";
		base.Begin(callbackDone);
	}
}
