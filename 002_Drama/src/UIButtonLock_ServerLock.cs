/*
 * Locks or unlocks the button from GameFunction's enabled state for the configured type. A tap on
 * this object opens the server-lock dialog.
 */
using UnityEngine;

/// <summary>
/// サーバーロックを判定して, ボタン活性/非活性を行うスクリプト
/// </summary>
public class UIButtonLock_ServerLock : UIButtonLock
{
	public GameFunction.EnableType type;

	#region implements UIButtonLock
	public override void Apply()
	{
		bool enabled = GameFunction.IsEnabled(type);

		// The server-lock reason is written to the label whether the button ends up locked or
		// unlocked.
		string reason_text = Localization.Get("SERVER_LOCK");

		ApplyButonState(enabled, reason_text);
	}
	#endregion

	#region as Prefab Impl
	void OnClick()
	{
		DialogMessage.Open(DIALOG_KIND.SERVER_LOCK);
	}
	#endregion
}
