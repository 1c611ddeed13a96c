/*
 * Plays or stops a sound effect in a single step; a skip always stops effects and returns true.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class SeHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			SeCommand ccmd = (SeCommand)command;
			// The match is on exact text, so only the uppercase name NONE stops effects.
			if( ccmd.SeName == "NONE" )
			{
				SeManager.StopSE();
			}
			else
			{
				SeManager.PlaySE( ccmd.SeName );
			}
			yield break;
		}
		public override bool ExecuteSkip(ICommand command)
		{
			SeManager.StopSE();
			return true;
		}
		#endregion
	}
}
