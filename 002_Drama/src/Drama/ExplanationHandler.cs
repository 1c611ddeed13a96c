/*
 * Opens a PictureExplanation with the command's texture names and holds the script, with drama
 * touch disabled, until the window raises eventClosed. A skip starts a one-second fade to clear
 * and returns false.
 */
using System.Collections;
using UnityEngine;

namespace Drama
{
	public class ExplanationHandler : CommandHandler
	{
		private PictureExplanation instance;
		public System.Action<bool> 	eventEnableDramaTouch;

		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			// 一度出す。
			ExplanationCommand cmd = (ExplanationCommand)command;
			instance = PictureExplanation.Create();
			instance.SetPictures(cmd.TexNames);

			// 画像の説明表示中は閉じるまで待つ。
			bool closed = false;
			instance.eventClosed += ()=>{ closed = true; };

			// Touch is off only while the window is open; eventEnableDramaTouch must be assigned.
			eventEnableDramaTouch(false);
			while(!closed)
			{
				yield return null;
			}
			eventEnableDramaTouch(true);
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.fade.Begin( Color.clear, 1.0f, 0.0f );
			return false;
		}
		#endregion
	}
}
