/*
 * Starts a tutorial step through eventExecTutorial with the command's param. If isFinished is set,
 * it waits until that returns true, then turns drama touch back on. With enable_touch, drama touch
 * is turned off after a 0.1-second delay. A skip starts a one-second fade to clear and returns
 * false.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Drama
{
	public class TutorialHandler : CommandHandler
	{
		public Action<string> 	eventExecTutorial;
		public Func<bool> 		isFinished;
		public Action<bool> 	eventEnableDramaTouch;

		public override bool NeedTapToFinishCommand { get{ return false; } }
		
		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			if( eventExecTutorial != null )
			{
				TutorialCommand cmd = (TutorialCommand)command;
				eventExecTutorial(cmd.param);
				if( cmd.enable_touch )
				{
					yield return new WaitForSeconds(0.1f);
					eventEnableDramaTouch(false);
				}
			}
			
			// チュートリアル中は待つ。
			if(isFinished != null)
			{
				while(!isFinished())
				{
					yield return null;
				}
				// eventEnableDramaTouch must be assigned whenever isFinished is set, because it is
				// called without a null check.
				eventEnableDramaTouch(true);
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.fade.Begin( Color.clear, 1.0f, 0.0f );
			return false;
		}
		#endregion
	}
}
