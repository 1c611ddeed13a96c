using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the intro tutorial tests: a new account logs in with the tutorial on
/// (TestNetWorkAccessor_Tutorial), the test waits for a tutorial phase to begin and then for it to
/// end (WaitForPhaseEnd, which a test may extend), and passes. A phase that never ends fails the
/// test by its time-out.
/// </summary>
public class TutorialTestBase : MonoBehaviour
{
	protected virtual IEnumerator Start()
	{
		gameObject.AddComponent<TestNetWorkAccessor_Tutorial>();
		while (!TestNetWorkAccessor_Tutorial.ReadyToTest)
		{
			yield return null;
		}
		while (CurrentPhase() == null)
		{
			yield return null;
		}
		yield return StartCoroutine(WaitForPhaseEnd());
		IntegrationTest.Pass(gameObject);
	}

	/// <summary>
	/// Waits until the tutorial phase running now is over (another phase runs, or none).
	/// </summary>
	protected virtual IEnumerator WaitForPhaseEnd()
	{
		object phase = CurrentPhase();
		while (phase != null && ReferenceEquals(CurrentPhase(), phase))
		{
			yield return null;
		}
	}

	/// <summary>
	/// The tutorial phase running now, or null.
	/// </summary>
	protected static object CurrentPhase()
	{
		TutorialManager manager = SingletonBase<TutorialManager>.Instance;
		return manager == null ? null : TestUtil.GetValue<TutorialManager>(manager, "m_current_phase");
	}
}
