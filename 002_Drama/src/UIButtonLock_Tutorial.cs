using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Locks a button until an in-game tutorial is done; it is open while that tutorial is playing,
/// since the tutorial leads the player to it.
/// </summary>
public class UIButtonLock_Tutorial : UIButtonLock
{
	/// <summary>解放条件のチュートリアル（None なら常に解放）</summary>
	public TutorialIngameDef unlockTrigger = TutorialIngameDef.None;

	//! 生存中のロック（ApplyAllLocks 用）
	private static readonly List<UIButtonLock_Tutorial> s_locks = new List<UIButtonLock_Tutorial>();

	protected override void Awake()
	{
		base.Awake();
		s_locks.Add(this);
	}

	protected override void OnDestroy()
	{
		s_locks.Remove(this);
		base.OnDestroy();
	}

	public override void Apply()
	{
		bool unlock = unlockTrigger == TutorialIngameDef.None
			|| TutorialManager.IsIngameTutorialDone(unlockTrigger)
			|| TutorialManager.IsIngameTutorialPlaying(unlockTrigger);

		ApplyButonState(unlock, string.Empty);
	}

	/// <summary>
	/// Re-applies every enabled lock, e.g. when a tutorial has just begun.
	/// </summary>
	public static void ApplyAllLocks()
	{
		foreach (UIButtonLock_Tutorial button_lock in s_locks.ToArray())
		{
			if (button_lock != null && button_lock.enabled)
			{
				button_lock.Apply();
			}
		}
	}

	#region as PrefabImpl
	void OnClick()
	{
		// Reached only while the button is locked, through the tap-detector collider.
		DialogMessage.Open(DIALOG_KIND.TUTORIAL_LOCK, null, null);
	}
	#endregion
}
