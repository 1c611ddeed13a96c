/*
 * Unlocks the button once the user's quest data holds the trigger quest id. A tap on this object
 * opens the tutorial-lock dialog.
 */
using UnityEngine;

/// <summary>
/// クエストを進行状態に応じて, ボタン活性/非活性を行うスクリプト
/// </summary>
public class UIButtonLock_Quest : UIButtonLock
{
	public int unlockTriggerQuestId;

	#region public method
	public void SetUnlockTriggerQuestId(int quest_id)
	{
		unlockTriggerQuestId = quest_id;
	}
	#endregion
	
	public override void Apply()
	{
		// Apply runs from Start; after SetUnlockTriggerQuestId, Apply must be called again for the
		// new id to take effect.
		bool unlock = UserDataManager.Quests.ContainsKey(unlockTriggerQuestId);
		ApplyButonState(unlock, string.Empty);
	}

	#region as PrefabImpl
	void OnClick()
	{
		DialogMessage.Open(DIALOG_KIND.TUTORIAL_LOCK);
	}
	#endregion
}
