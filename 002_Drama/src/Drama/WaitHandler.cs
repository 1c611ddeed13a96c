/*
 * Waits for the command's millisec, converted to seconds, by polling a TimeCounter once per frame;
 * for example, 1500 gives 1.5 seconds. A skip returns true.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
    public class WaitHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			WaitCommand cmd = (WaitCommand)command;
			TimeCounter timer = new TimeCounter(cmd.millisec * 0.001f, true);
			while( !timer.IsReached )
			{
				yield return null;
			}
		}
		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
		#endregion
	}
}
