/*
 * Shows the hero join-in notice. It hides the buttons, closes every balloon and waits for the
 * current fade. When DramaDataManager reports a valid join-in, it opens a no-cancel dialog and
 * waits for its reply. The message is the localized join text formatted with the hero name, with
 * an emphasized mailbox notice appended when s_joinin_sent_inbox is set. A skip returns true
 * without a join-in; otherwise it starts a one-second fade to clear and returns false.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class HeroJoinInHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			m_prop.buttons.SetActive(false);

			// キャラを閉じる
			foreach( var element in m_prop.characters.Values )
			{
				element.CloseBalloon();
			}

			// フェードイン待ち。
			while( !m_prop.fade.IsDone )
			{
				yield return null;
			}

			// 加入メッセージ
			bool start_fadeout = true;
			if( DramaDataManager.IsJoinInValid )
			{
				start_fadeout=false;

				string name = HeroUtil.GetName(DramaDataManager.s_joinin_hero_id);
				string context = Localization.Get("JOIN_CONTEXT");
				// The hero name fills the format placeholder of the localized JOIN_CONTEXT text.
				context = string.Format(context, name);
				if( DramaDataManager.s_joinin_sent_inbox )
				{
					string over_str = Localization.Get("DIALOG_SENT_MAILBOX_CONTEXT");
					over_str = "<color=emph>" + over_str + "</color>";
					context = context+"\n\n"+over_str;
					// Resetting the flag shows the mailbox notice once for each time the flag is
					// set.
					DramaDataManager.s_joinin_sent_inbox = false;
				}

				UIDialogData data = new UIDialogData
				(
					Localization.Get("JOIN_TITLE"),
					context, DialogBase.Type.NoCancel,
					Localization.Get("JOIN_OK"), string.Empty
				);
				data.alignment = NGUIText.Alignment.Center ;
				// Any reply ends the wait below.
				DialogMessage.Open( data, null, (WindowResponse.Reply rep)=>{
					start_fadeout = true;
				}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DRAMA, true );
			}
			// 凸演出終了待ち
			while( !start_fadeout )
			{
				yield return null;
			}
		}
		public override bool ExecuteSkip(ICommand command)
		{
			if( !DramaDataManager.IsJoinInValid )
			{
				return true;
			}
			m_prop.fade.Begin( Color.clear, 1.0f, 0.0f );
			return false;
		}
		#endregion
	}
}
