using System;

/// <summary>
/// First intro phase of a new account: asks whether the player brings data over from another
/// device. Yes opens the transfer window (a transfer that succeeds stores the account and downloads
/// again, so the intro is left); backing out of it asks again. No goes on with the intro. Only the
/// boot whose login has just made the account asks (LoginMain.isNewAccount); an account the device
/// already held (a later boot, a debug registration) goes on at once.
/// </summary>
public class TutorialDataTransfer : TutorialPhaseBase
{
	//! 破棄後に返ってきたダイアログの応答を無視するため
	private bool m_is_alive = false;

	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.DataTransfer; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }

	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);

		m_is_alive = true;
		if (!LoginMain.Instance.isNewAccount)
		{
			End();
			return;
		}
		OpenConfirm();
	}

	private void OpenConfirm()
	{
		DialogMessage.Open(DialogBase.Type.NoYes,
			Localization.Get("TUTORIAL_DATA_TRANSFER_CONFIRM"),
			Localization.Get("OPTION_TRANSFER"),
			Localization.Get("DIALOG_BUTTON_YES"),
			Localization.Get("DIALOG_BUTTON_NO"),
			null,
			OnConfirmClosed);
	}

	private void OnConfirmClosed(WindowResponse.Reply reply)
	{
		if (!m_is_alive)
		{
			return;
		}

		if (reply == WindowResponse.Reply.Accept)
		{
			DataTransferWindow.Open(OnTransferClosed);
		}
		else
		{
			End();
		}
	}

	private void OnTransferClosed(bool accepted)
	{
		if (m_is_alive && !accepted)
		{
			OpenConfirm();
		}
	}

	public override void OnDestroy()
	{
		m_is_alive = false;
		base.OnDestroy();
	}

	public override void OnReboot()
	{
		m_is_alive = false;
		base.OnReboot();
	}
}
