/*
 * Destroys the assigned TutorialMonkey, then runs the base class's phase-end wait.
 */
using UnityEngine;
using System.Collections;
using Cutt52;

public class Mantis3471 : TutorialTestBase {

	public TutorialMonkey monkey;
	
	protected override IEnumerator WaitForPhaseEnd() {

		Destroy(monkey);
		return base.WaitForPhaseEnd();
	}
}
